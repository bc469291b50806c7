// Stand-in for NGUI's UISlider (NGUI itself cannot run here).
public class UISlider : UIProgressBar
{
}
