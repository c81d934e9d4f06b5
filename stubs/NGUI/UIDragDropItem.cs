// Stand-in for NGUI's UIDragDropItem: a cell that can be dragged within its grid. Starting a drag
// lifts it out of the grid's order (ProgramManager calls it before deleting a cell).
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    public void OnDragDropStart()
    {
        transform.parent = null;
    }
}
