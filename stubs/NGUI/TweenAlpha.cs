// Stand-in for NGUI's TweenAlpha (NGUI itself cannot run here).
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget mWidget;

	protected override void OnUpdate(float factor)
	{
		if (mWidget == null)
			mWidget = GetComponent<UIWidget>();
		mWidget.alpha = from * (1f - factor) + to * factor;
	}
}
