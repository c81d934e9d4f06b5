using UnityEngine;

public class AutoFade : MonoBehaviour
{
    public UIWidget _widget;
    public float _fSpeed = 2f;
    private float _fTargetAlpha = 1;

    public void FadeIn()
    {
        _fTargetAlpha = 1;
    }

    public void FadeOut()
    {
        _fTargetAlpha = 0;
    }

    void Update()
    {
        if (_widget.alpha < _fTargetAlpha)
        {
            _widget.alpha = Mathf.Clamp(_widget.alpha + Time.deltaTime * _fSpeed, 0, _fTargetAlpha);
        }
        else if (_widget.alpha > _fTargetAlpha)
        {
            _widget.alpha = Mathf.Clamp(_widget.alpha - Time.deltaTime * _fSpeed, _fTargetAlpha, 1);
        }
    }
}
