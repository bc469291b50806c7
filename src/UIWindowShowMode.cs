public enum UIWindowShowMode
{
	// Shown over whatever is open.
	DoNothing,
	// Hides the other Normal windows and records them, so returning shows them again.
	HideOther,
	// Never recorded for returning.
	NoNeedBack,
}
