// Stand-in for NGUI's UILabel (also the text of an input box): the text it shows. Nothing is drawn.
public class UILabel : UIWidget
{
    public string text = "";
}
