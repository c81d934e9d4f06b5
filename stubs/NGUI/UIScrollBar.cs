// Stand-in for NGUI's UIScrollBar: its position from 0 to 1. A new value calls the onChange
// handlers, as NGUI's On Value Change does, also when code sets it. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public List<Action> onChange = new List<Action>();
    float _fValue;

    public float value
    {
        get { return _fValue; }
        set
        {
            value = Mathf.Clamp(value, 0, 1);
            if (_fValue == value) return;
            _fValue = value;
            foreach (Action handler in onChange) handler();
        }
    }
}
