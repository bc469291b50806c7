// Stand-in for NGUI's UISprite (NGUI itself cannot run here).
public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}
