// Stand-in for NGUI's UIDragDropItem: a cell that can be dragged within its grid. Starting a drag
// lifts it out of the grid, which then lays the others out again (ProgramManager calls it before
// deleting a cell).
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    public void OnDragDropStart()
    {
        UIGrid grid = transform.parent == null ? null : transform.parent.GetComponent<UIGrid>();
        transform.parent = null;
        if (grid != null) grid.repositionNow = true;
    }
}
