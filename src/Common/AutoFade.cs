/*
 * Fades its sprite in as soon as it awakes; FadeOut fades it away again.
 */
using UnityEngine;

public class AutoFade : AutoAlpha
{
    void Awake()
    {
        FadeIn();
    }

    public void FadeIn()
    {
        ShowIMG();
    }

    public void FadeOut()
    {
        HideIMG();
    }
}
