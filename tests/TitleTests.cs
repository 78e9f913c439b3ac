/*
 * Drives the title scene through host commands: starting with a saved account, the terms link,
 * login, registration by agreeing, account takeover and the error dialog. Non-public methods are
 * reached through Call, and the scene's state is read back through Find, Object and the saved
 * models.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : Fresh
{
	[Fact]
	public void StartStopsAtTheGenuineCheck()
	{
		AccountModel.Save(AccountModel.Create(1, "nopass"));
		string screen = Run("TitleController.OnStart");

		// With an account saved, the screen stays on the title, no "通信中" text appears and the Term
		// object stays inactive.
		Assert.StartsWith("[Title]", screen);
		Assert.DoesNotContain("通信中", screen);
		Assert.False(Object("Term").activeSelf);
	}

	[Fact]
	public void BehindTheCheckTheTermsOpenAndLoginGoesToTown()
	{
		Run("load Title");
		// Links the terms dialog to the title controller before any of its buttons is clicked.
		Find<UITermController>().Init(Find<TitleController>());
		// Console output is captured so the OpenURL line can be read. It is restored in finally so
		// that later output still reaches the console if Run fails.
		TextWriter console = Console.Out;
		StringWriter opened = new StringWriter();
		Console.SetOut(opened);
		try {
			Run("click TermButton");
		} finally {
			Console.SetOut(console);
		}
		Assert.Contains("OpenURL: http://game.example/terms.html", opened.ToString());

		AccountModel account = Register();
		Run("load Title");
		// login is reached through Call, and its outcome is read after the next "wait 0" command.
		Call(Find<TitleController>(), "login", account);
		Run("wait 0");
		Assert.Equal("Town", SceneRunner.sceneName);
		Assert.Equal(account.playerId, UserPlayerResponseModel.Load().userId);

		Run("load Title");
		// The same player id with a wrong password leaves the screen on the title with the error
		// dialog showing.
		Call(Find<TitleController>(), "login", AccountModel.Create(account.playerId, "wrong"));
		string screen = Run("wait 0");
		Assert.StartsWith("[Title]", screen);
		Assert.Contains("ErrorTitle: ＊エラー＊", screen);
	}

	[Fact]
	public void AgreeingRegistersAndSavesTheAccount()
	{
		Run("load Title");
		Find<UITermController>().Init(Find<TitleController>());
		Run("click AgreeButton");

		AccountModel account = AccountModel.Load();
		Assert.Equal("Castle", SceneRunner.sceneName);
		// Agreeing creates an 8-character password and a user with 3 stamina.
		Assert.Equal(8, account.password.Length);
		Assert.Equal(account.playerId, UserPlayerResponseModel.Load().userId);
		Assert.Equal(3, UserPlayerResponseModel.Load().stamina);
		// Single requires the data folder to hold exactly one file, and that file must not contain
		// the password in plain text.
		Assert.DoesNotContain(account.password, File.ReadAllText(Directory.GetFiles(dataPath).Single()));
	}

	[Fact]
	public void AccountTakeoverFindsTheOtherAccountOrFails()
	{
		AccountModel other = Register();
		AccountModel mine = Register();
		// A saved dungeon run, which a successful takeover must clear.
		DungeonPlayerModel.Save(new DungeonPlayerModel());
		Run("load Title");

		Assert.Contains("AccountCurrent: ID：" + mine.playerId + "\n    Password：" + mine.password, Run("click AccountButton"));
		Run("type AccountId " + other.playerId);
		Run("type AccountPassword " + other.password);
		string screen = Run("click AccountCheck");
		Assert.Contains("ErrorTitle: ＊引き継ぎ完了＊", screen);
		// After a successful takeover the account form is gone and the other account replaces the
		// saved one.
		Assert.DoesNotContain("AccountCheck", screen);
		Assert.Equal(other.password, AccountModel.Load().password);
		Assert.Null(DungeonPlayerModel.Load());

		Run("click ErrorOK");
		Run("click AccountButton");
		Run("type AccountId " + mine.playerId);
		Run("type AccountPassword wrong");
		Assert.Contains("ErrorTitle: ＊引き継ぎ失敗＊", Run("click AccountCheck"));
		Run("click ErrorOK");
		// Typing an id with no value leaves it empty, which also fails. The saved account stays
		// the other one.
		Run("type AccountId");
		Assert.Contains("ErrorTitle: ＊引き継ぎ失敗＊", Run("click AccountCheck"));
		Assert.Equal(other.password, AccountModel.Load().password);
	}

	[Fact]
	public void ErrorDialogHidesOrQuitsOncePerPress()
	{
		Run("load Title");
		ErrorDialogController dialog = Find<ErrorDialogController>();
		// Three Init calls followed by one click still log OnClick once. A FAIL dialog hides and
		// does not quit.
		dialog.Init();
		dialog.Init();
		dialog.Init(ResponseType.FAIL);
		Assert.Single(Logged("click ErrorOK").Split('\n'), l => l == "ErrorDialogController.OnClick()");
		Assert.False(dialog.gameObject.activeSelf);
		Assert.False(SceneRunner.quit);

		foreach ((ResponseType type, string title) in new[] { (ResponseType.MAINTENANCE, "＊メンテナンス＊"), (ResponseType.VERSION_UP, "＊バージョンアップ＊") }) {
			// quit is reset for each type so the two cases are checked on their own.
			SceneRunner.quit = false;
			dialog.Init(type);
			Assert.Contains("ErrorTitle: " + title, Run("wait 0"));
			Run("click ErrorOK");
			Assert.True(SceneRunner.quit);
		}
	}
}
