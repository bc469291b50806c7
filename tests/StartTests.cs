using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The game starts as the host starts it. (A table row read through DataManager's own
// path, WWW → AssetBundle → CsvReader, is DataTests.TablesLoadFromTheBundleWithQuotedFieldsAndBothKeys.)
public class StartTests
{
	static string Example([CallerFilePath] string test = "")
	{
		return Path.Combine(Path.GetDirectoryName(test), "../host/example.txt");
	}

	// The README's command: the host fed host/example.txt shows the main menu once the tables are
	// loaded, then the level map and the top bar after Start.
	[Fact]
	public void TheExampleReachesTheMainMenuAfterTheTablesLoadThenTheMap()
	{
		Play.Boot();
		Assert.True(DataManager.HasDoneResource);
		Assert.NotNull(Play.Window<UIMainMenu>(WindowID.WindowID_MainMenu));
		Assert.Null(Play.Window<UILoading>(WindowID.WindowID_Loading));

		TextReader stdin = Console.In;
		TextWriter stdout = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetIn(new StreamReader(Example()));
		Console.SetOut(output);
		try
		{
			Program.Main();
		}
		finally
		{
			Console.SetIn(stdin);
			Console.SetOut(stdout);
		}
		string text = output.ToString();
		Assert.DoesNotContain("Error:", text);
		string[] screens = text.Split(new string[] { "> click Start" }, StringSplitOptions.None);
		Assert.Contains("window MainMenu", screens[0]);
		Assert.Contains("button MainMenu/Start", screens[0]);
		Assert.Contains("button MainMenu/bottomRight/kefu", screens[0]);
		Assert.Contains("window Level", screens[1]);
		Assert.Contains("label  Level/DragBackground/Level1/Num \"1\"", screens[1]);
		Assert.Contains("window TopBar", screens[1]);
		Assert.DoesNotContain("window MainMenu", screens[1]);
		Assert.DoesNotContain("scene ", text);
	}
}
