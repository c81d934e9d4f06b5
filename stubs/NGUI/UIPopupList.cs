// Stand-in for NGUI's UIPopupList: its items and chosen value. Choosing a new value calls the
// onChange handlers, and on Start an empty list value takes the first item, as NGUI does.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public List<Action> onChange = new List<Action>();
    string _strValue;

    public string value
    {
        get { return _strValue; }
        set
        {
            if (_strValue == value) return;
            _strValue = value;
            foreach (Action handler in onChange) handler();
        }
    }

    void Start()
    {
        if (string.IsNullOrEmpty(_strValue) && items.Count > 0) value = items[0];
    }
}
