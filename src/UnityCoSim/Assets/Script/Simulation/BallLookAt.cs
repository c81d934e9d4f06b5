/*
 * Gives _trAutoPositionBall a new random local position on each ChangePosition call; SceneBuilder
 * assigns that transform.
 */
using UnityEngine;

public class BallLookAt : MonoBehaviour
{
    public Transform _trAutoPositionBall;

    public void ChangePosition()
    {
        // X -400 ~ 400
        // Y 100 ~ 900
        // Z 100 ~ 900
        _trAutoPositionBall.localPosition = new Vector3(Random.Range(-400f, 400f), Random.Range(100f, 900f), Random.Range(100f, 900f));
    }
}
