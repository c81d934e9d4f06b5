// Stand-in for NGUI's widget base (UIWidget): the size, depth, colour and alpha a widget holds.
// Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = Mathf.Clamp(value, 0, 1); }
    }
}
