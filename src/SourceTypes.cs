/// <summary>
/// Item ids; Crystal is 50002, and Gold's 50001 is StuffExchange row 0.
/// </summary>
public enum SourceTypes
{
	Gold = 50001,
	Crystal,
	Stamina = 55001,
}
