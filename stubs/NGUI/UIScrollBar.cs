// Stand-in for NGUI's UIScrollBar: its position from 0 to 1. Nothing is drawn.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public float value;
}
