// Stand-in for the NGUI UI kit's UI2DSprite: an image widget showing an engine sprite. The views
// only size and show it.
public class UI2DSprite : UIBasicSprite
{
}
