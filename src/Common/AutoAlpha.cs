/*
 * Each frame, moves a sprite's alpha toward a target by _fSpeed per second, clamped so it stops
 * exactly on the target. ShowIMG and HideIMG aim for 1 or 0. FlashIcon starts from 0, rises to 1
 * and then falls back. FlashIcon2 jumps to 1 and fades out.
 */
using UnityEngine;

public class AutoAlpha : MonoBehaviour
{
    public UISprite _spr;
    public float _fSpeed = 2f;
    private float _fTargetAlpha = 0;
    private bool _bIsFlash = false;

    public void ShowIMG()
    {
        _bIsFlash = false;
        _fTargetAlpha = 1;
    }

    public void HideIMG()
    {
        _bIsFlash = false;
        _fTargetAlpha = 0;
    }

    public void FlashIcon()
    {
        _spr.alpha = 0;
        _bIsFlash = true;
        _fTargetAlpha = 1;
    }

    public void FlashIcon2()
    {
        _spr.alpha = 1;
        _bIsFlash = false;
        _fTargetAlpha = 0;
    }

    void Update()
    {
        if (_spr.alpha < _fTargetAlpha)
        {
            // At the default speed of 2, a full fade from 0 to 1 takes half a second.
            _spr.alpha = Mathf.Clamp(_spr.alpha + Time.deltaTime * _fSpeed, 0, _fTargetAlpha);
        }
        else if (_spr.alpha > _fTargetAlpha)
        {
            _spr.alpha = Mathf.Clamp(_spr.alpha - Time.deltaTime * _fSpeed, _fTargetAlpha, 1);
        }

        if (_bIsFlash == true && _spr.alpha >= 1)
        {
            _bIsFlash = false;
            _fTargetAlpha = 0;
        }
    }
}
