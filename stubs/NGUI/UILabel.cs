// Stand-in for NGUI's UILabel (NGUI itself cannot run here).
public class UILabel : UIWidget
{
	public string text = "";
}
