// Stand-in for the NGUI UI kit's UIScrollBar: a slider that stands for a scroll view's position
// (the chat keeps one, which its scroll view's verticalScrollBar keeps); it adds nothing that the
// game's files call.
public class UIScrollBar : UISlider
{
}
