// Each type has its own root under the UI root; drawn Normal below Fixed below PopUp.
public enum UIWindowType
{
	Normal,
	Fixed,
	PopUp,
}
