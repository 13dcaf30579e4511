// Stand-in for the NGUI UI kit's UISlider: a progress bar that the player can drag.
public class UISlider : UIProgressBar
{
}
