// Stand-in for the NGUI UI kit's UIScrollBar: a slider that stands for a scroll view's position
// (the chat keeps one); it adds nothing that the game's files call.
public class UIScrollBar : UISlider
{
}
