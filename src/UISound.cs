// Resource paths of the interface sounds, played with ManagerSound.PlaySound.
public static class UISound
{
	public const string UI_Button_Click = "Sound/ui/button_click";
	public const string UI_Click_Enter = "Sound/ui/click_enter";
	public const string UI_Military_Upgrade = "Sound/ui/military_upgrade";
}
