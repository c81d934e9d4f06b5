// Stand-in for NGUI's UISlider: its position from 0 to 1. Nothing is drawn.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public float value;
}
