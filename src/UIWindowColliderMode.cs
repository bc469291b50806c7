public enum UIWindowColliderMode
{
	None,
	// A transparent full-screen collider.
	Normal,
	// A dimmed full-screen background with a collider.
	WithBg,
}
