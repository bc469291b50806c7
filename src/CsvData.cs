/// <summary>
/// One table of csv.assetbundle: the asset's name is the table name DataManager switches on, and
/// content holds the raw CSV bytes, header row first.
/// </summary>
public class CsvData : UnityEngine.Object
{
	public byte[] content;
}
