/*
 * Lights or dims a fret button sprite by adding or subtracting 168 on its colour's alpha.
 */
using UnityEngine;

public class GuitarButtonImage : MonoBehaviour
{
    public void ButtonOFF()
    {
        GetComponent<SpriteRenderer>().color += new Color(0f, 0f, 0f, -168f);
    }

    public void ButtonON()
    {
        GetComponent<SpriteRenderer>().color += new Color(0f, 0f, 0f, 168f);
    }
}
