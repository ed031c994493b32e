using UnityEngine;

public class Line : MonoBehaviour
{
    private float HiSpeed;

    private bool isPushing;

    private void Update()
    {
        if (isPushing)
        {
            // 押してるなら
            transform.position += new Vector3(0, HiSpeed, 0) * Time.deltaTime / 2;
            transform.localScale += new Vector3(0, HiSpeed, 0) * Time.deltaTime;
        }
        else
        {
            // 離されているor離されて中間が消えつつある最中なら
            transform.position += new Vector3(0, HiSpeed, 0) * Time.deltaTime;
        }
        // Deactivates once the bar's trailing edge is farther than about half a screen from the
        // centre, just off either screen edge (the scale is negative in reverse).
        if (Mathf.Abs(transform.position.y - (transform.localScale.y / 2)) > Screen.height / 1.9)
        {
            // 画面端に行ったら非表示に戻る
            gameObject.SetActive(false);
        }
    }

    public void Initialize(int i)
    {
        // Reverse mode scrolls downward from the top spawn point.
        HiSpeed = Objects.Reverse.isOn ? -Properties.HiSpeed : Properties.HiSpeed;
        GetComponent<SpriteRenderer>().color = Properties.LineColor[i];
        transform.localScale = new Vector3(Properties.LineBold, 1, 1);
        transform.position = new Vector3(Properties.PositionX[i], Properties.YStart, 0f);
        isPushing = true;
        gameObject.SetActive(true);
    }

    public void Release()
    {
        isPushing = false;
    }
}
