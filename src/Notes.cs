using UnityEngine;

public class Notes : MonoBehaviour
{
    private float HiSpeed;

    private void Update()
    {
        // 経過時間(s) * speed の距離だけノーツを移動させ、画面外に出たら非表示にする
        transform.position += new Vector3(0, HiSpeed, 0) * Time.deltaTime;
        // Hides once the note's nearer edge is farther than about half a screen from the origin,
        // in either direction, so reverse is covered too.
        if (Mathf.Abs(transform.position.y) - transform.localScale.y / 2 > Screen.height / 1.9)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// i selects lane 0..5, with 5 the open note; isDown picks the colour set.
    /// </summary>
    public void Initialize(bool isDown, int i)
    {
        bool isOpen = i == 5;

        var color = isDown ? Properties.NotesColorDown : Properties.NotesColorUp;
        // Negative speed in reverse makes notes rise instead of fall.
        HiSpeed = Objects.Reverse.isOn ? -Properties.HiSpeed : Properties.HiSpeed;
        GetComponent<SpriteRenderer>().color = color[i];
        transform.localScale = new Vector3(isOpen ? Properties.NotesBoldOpen : Properties.NotesBold, Properties.NotesThick, 1f);
        transform.position = new Vector3(Properties.PositionX[i], Properties.YStart, 0f);
        gameObject.SetActive(true);
    }
}
