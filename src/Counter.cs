/*
 * Flashes a counter background brighter for about 0.02 seconds each time Blink is called, then
 * Update restores the colour captured at Start.
 */
using UnityEngine;

public class Counter : MonoBehaviour
{
    private Color _defaultColor;
    private Color _blinkColor;

    private void Start()
    {
        _defaultColor = GetComponent<SpriteRenderer>().color;
        _blinkColor = _defaultColor + new Color(0.3f, 0.3f, 0.3f);
    }

    private bool _blink = false;
    private float _blinkStartTime;

    void Update()
    {
        if (_blink)
        {
            // 点滅開始
            _blinkStartTime = Time.time;
            GetComponent<SpriteRenderer>().color = _blinkColor;
            _blink = false;
        }

        // The flag is consumed on the next frame, so several Blink calls in one frame give a
        // single flash. The restore check runs every frame after that.
        if (Time.time - _blinkStartTime > 0.02)
        {
            // 点滅終了
            GetComponent<SpriteRenderer>().color = _defaultColor;
        }
    }

    public void Blink()
    {
        // 点滅フラグを立てる
        _blink = true;
    }
}
