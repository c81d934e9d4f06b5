// Stand-in for NGUI's UISprite: the sprite it shows and how much of it is filled. Nothing is drawn.
public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1;
}
