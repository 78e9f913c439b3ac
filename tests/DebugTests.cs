/*
 * Runs the Debug scene through the host. Saving writes a cipher text to debug2.txt under the data
 * path and logs it, and loading logs a line that ends with that same cipher. The server buttons
 * log the JSON that the configured host returns.
 */
using System.IO;
using Xunit;

public class DebugTests : Fresh
{
	[Fact]
	public void SaveStoresAnEncryptedTextThatLoadShowsDecrypted()
	{
		Run("load Debug");
		// The second line of the screen output is the log line written by the click.
		string saved = Run("click SaveButton").Split('\n')[1];
		Assert.StartsWith("Log: save:", saved);
		string cipher = saved.Substring("Log: save:".Length);
		Assert.Equal(cipher, File.ReadAllText(Path.Combine(dataPath, "debug2.txt")));
		// The load line must be "load:hogehoge", then digits and a colon, then exactly the saved
		// cipher; Escape stops the cipher's characters from acting as regex syntax.
		Assert.Matches("^Log: load:hogehoge\\d+:" + System.Text.RegularExpressions.Regex.Escape(cipher) + "$", Run("click LoadButton").Split('\n')[1]);
	}

	[Fact]
	public void ServerCallsGoToTheConfiguredHost()
	{
		Register();
		Run("load Debug");
		string log = Logged("click QuestListButton");
		Assert.Contains("DebugConnectController.OnQuestList.contents:{\"status\":\"ok\"", log);
		Assert.Contains("\"name_jp\":\"はじまりの洞窟\"", log);
		log = Logged("click DungeonEndButton");
		Assert.Contains("DebugConnectController.OnDungeonEnd.contents:{\"status\":\"ok\"", log);
		Assert.Contains("\nOK\n", log);
	}
}
