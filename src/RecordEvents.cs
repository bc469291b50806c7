/// <summary>
/// Change notices for the player's own and the spoils' crystal and gold.
/// </summary>
public enum RecordEvents
{
	SelfCrystalChange,
	SelfGoldChange,
	SpoilsCrystalChange,
	SpoilsGoldChange,
}
