// Stand-in for NGUI's UIGrid, as the program's cell grid uses it: one column of its children in
// their order, cellHeight apart, laid out again on its next update once asked (repositionNow).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellHeight;
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        int row = 0;
        foreach (Transform child in transform.Children) child.localPosition = new Vector3(0, -cellHeight * row++, child.localPosition.z);
    }
}
