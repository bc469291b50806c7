/// <summary>
/// Config key whose value equals the diamond item id, 50000.
/// </summary>
public enum ConfigType
{
	CFGT_PROPERTY_DIAMOND = 50000,
}
