/*
 * Animates the pick sprite after each picking motion. Down or Up first restores the colour,
 * position and scale captured in Start. Then each frame the sprite widens, fades and slides
 * diagonally. Once the width has grown more than _xLimit beyond its start, it snaps back and stops
 * until the next pick.
 */
using UnityEngine;

public class GuitarPickImage : MonoBehaviour
{
    private Color _defaultColor = new Color(0f, 0f, 0f, 0f);
    private Vector3 _defaultPosition = new Vector3(0f, 0f, 0f);
    private Vector3 _defaultScale = new Vector3(0f, 0f, 0f);

    private float _xLimit = 30f;

    private bool _down = false;
    private bool _up = false;
    private SpriteRenderer sr;

    private float moveBase;

    private void Start()
    {
        _defaultColor = GetComponent<SpriteRenderer>().color;
        _defaultPosition = transform.position;
        _defaultScale = transform.localScale;

        Init();
    }

    private void Init()
    {
        // The step comes from the frame time when Init runs, so it stays fixed for the whole
        // animation.
        moveBase = Time.deltaTime * 200f;
        GetComponent<SpriteRenderer>().color = _defaultColor;
        transform.position = _defaultPosition;
        transform.localScale = _defaultScale;
    }

    private void Update()
    {
        if (_down || _up)
        {
            sr = GetComponent<SpriteRenderer>();
            transform.localScale += new Vector3(moveBase, 0f, 0f);
            // Alpha is 1 at the default width and falls linearly, reaching 0 when the width equals
            // _xLimit.
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, (_xLimit - transform.localScale.x) / (_xLimit - _defaultScale.x));
            // The move is 40% of the step sideways and 60% downward. Down moves right and down,
            // and Up moves the opposite way.
            Vector3 moveVector = new Vector3(moveBase * 4f / 10f, -moveBase * 6f / 10f, 0f);
            if (_down)
            {
                transform.position += moveVector;
            }
            if (_up)
            {
                transform.position -= moveVector;
            }
        }

        // Checked every frame, so the sprite returns to its defaults even if neither flag is set.
        if (Mathf.Abs(transform.localScale.x - _defaultScale.x) > _xLimit)
        {
            Init();
            Reset();
        }
    }

    public void Down()
    {
        Init();
        Reset();
        _down = true;
    }

    public void Up()
    {
        Init();
        Reset();
        _up = true;
    }

    private void Reset()
    {
        _down = false;
        _up = false;
    }
}
