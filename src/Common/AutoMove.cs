/*
 * After StartMove, eases the local position toward _v3Destination, covering a _fSpeed × deltaTime
 * share of the remaining gap each frame. It snaps onto the destination once closer than 0.5 units.
 */
using UnityEngine;

public class AutoMove : MonoBehaviour
{
    public Vector3 _v3Destination;
    public float _fSpeed = 10f;
    private bool _bIsMove = false;

    public void StartMove()
    {
        _bIsMove = true;
    }

    void Update()
    {
        if (_bIsMove == false)
        {
            return;
        }

        transform.localPosition = transform.localPosition + (_v3Destination - transform.localPosition) * Time.deltaTime * _fSpeed;

        if (Vector3.Distance(transform.localPosition, _v3Destination) < 0.5f)
        {
            transform.localPosition = _v3Destination;
            _bIsMove = false;
        }
    }
}
