// Stand-in for NGUI's UITexture: a full-screen picture's size and colour. Nothing is drawn.
public class UITexture : UIWidget
{
}
