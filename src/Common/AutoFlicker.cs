/*
 * Pulses the sprite's alpha as |sin| of a growing angle; at speed 5 one pulse lasts about 0.63
 * seconds.
 */
using UnityEngine;

public class AutoFlicker : MonoBehaviour
{
    public UISprite _spr;
    public float _fRadian = 0;
    public float _fSpeed = 5f;

    void Update()
    {
        _fRadian += Time.deltaTime * _fSpeed;
        _spr.alpha = Mathf.Abs(Mathf.Sin(_fRadian));
    }
}
