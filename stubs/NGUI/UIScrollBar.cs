// Stand-in for NGUI's UIScrollBar (NGUI itself cannot run here).
public class UIScrollBar : UISlider
{
}
