/*
 * Follows a fresh install through AppManager's data-inherit screen. It covers starting a new game,
 * retrieving an uploaded save with an account, the lost-password form, refused retrievals, a save
 * from a newer major version and a lost connection. UploadedSave stands in for the other device:
 * it stamps the local database with a UUID and a major version, copies and deletes the file, and
 * puts the account and the save on the fake server. StartApp must come after it, so the app starts
 * with no local file.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class NewInstallTests : ServerTest
{
	const string SCREEN = "Window/DataInheritRetrieve(Clone)/";
	const string POPUP = "DataInheritPopup(Clone)/";

	/// <summary>A save made on another device and uploaded: its bytes, with the key the upload sent.</summary>
	byte[] UploadedSave(string uuid, string majorVersion = "1", string key = null)
	{
		UserData userData = UserData.GetInstance();
		userData.UpdateColumn(UserData.UUID, uuid);
		// The major version is changed with a parameterized SQL update on the open connection.
		Microsoft.Data.Sqlite.SqliteCommand command = userData.Command("UPDATE version_mst SET major_version = $major");
		command.Parameters.AddWithValue("$major", majorVersion);
		command.ExecuteNonQuery();
		// Every connection is closed first, so the file can be read whole and then deleted.
		SqliteManager.GetInstance().CloseAll();
		byte[] save = File.ReadAllBytes(UserData.FilePath);
		File.Delete(UserData.FilePath);
		server.accounts.Add(new GameServer.Account { email = "a@b.c", password = "abc123", uuid = uuid });
		// Without a given key, the server holds the same UUID-plus-MD5 key an upload sends, so
		// retrieval passes its check.
		server.saves[uuid] = new GameServer.Save { data = save, key = key ?? uuid + MD5Function.Md5Sum(save) };
		return save;
	}

	void StartApp()
	{
		Load("AppManager");
		Player.Run(0.2f);
	}

	void Retrieve(string email, string password)
	{
		Tap(SCREEN + "TransferButton");
		Type(POPUP + "AccountInput(Clone)/Email", email);
		Type(POPUP + "AccountInput(Clone)/Password", password);
		Tap(POPUP + "Button1");
	}

	[Fact]
	public void ANewGameStartsAfterTheConfirmation()
	{
		// The fake server reports a later version, which the app only logs; the new-game path
		// still runs.
		server.latestVersion = "1.1.0";
		StartApp();
		Assert.Contains("A newer version is available: 1.1.0", output.ToString());
		Tap(SCREEN + "StartButton");
		Assert.Equal(Language.Get("DATA_INHERIT_PLAY_NEW_GAME_CONFIRM"), Text(POPUP + "Text"));
		// Button2 cancels, which closes the popup and creates no save. Confirming with Button1
		// later creates a save with a 36-character UUID and moves on to the slide show.
		Tap(POPUP + "Button2");
		Assert.Null(GameObject.Find("DataInheritPopup(Clone)"));
		Assert.False(File.Exists(UserData.FilePath));

		Tap(SCREEN + "StartButton");
		Tap(POPUP + "Button1");
		Player.Run(0.5f);
		Assert.NotNull(GameObject.Find("Window/SlideShow(Clone)"));
		Assert.Equal(36, UserData.GetInstance().GetColumn(UserData.UUID).Length);
	}

	[Fact]
	public void RetrievalReplacesTheSaveAndQuits()
	{
		byte[] save = UploadedSave("uuid-old");
		StartApp();
		Retrieve("a@b.c", "abc123");
		Assert.Equal(Language.Get("DATA_INHERIT_LOAD_DATA_SUCCEEDED"), Text(POPUP + "Text"));
		Assert.Equal(save, File.ReadAllBytes(UserData.FilePath));
		// Retrieval marks the server copy as transferred and sets the success flag before the quit
		// button is offered.
		Assert.True(server.saves["uuid-old"].transferred);
		Assert.Equal("1", PlayerPrefs.GetString(ConstantValue.DATA_INHERIT_SUCCEEDED));
		Assert.Contains("FiveRocks.TrackEvent Opening Opening DataTransfer", output.ToString());
		Tap(POPUP + "Button1");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void EmptyFieldsThenTheLostPasswordForm()
	{
		UploadedSave("uuid-old");
		StartApp();
		// Empty fields fail. The text button then opens the lost-password form, whose empty submit
		// shows USER_RESULT_CODE 10. The address is then entered twice, and the server records it
		// with the language.
		Retrieve("", "");
		Assert.Equal(Language.Get("DATA_INHERIT_VERIFY_ACCOUNT_FAILED"), Text(POPUP + "Text"));
		Tap(POPUP + "UILabelButton(Clone)/TextButton");
		Tap(POPUP + "Button1");
		Assert.Equal(Language.Get(DataInheritManager.USER_RESULT_CODE[10]), Text(POPUP + "Text"));
		Tap(POPUP + "Button1");
		Type(POPUP + "EmailInput(Clone)/Email", "a@b.c");
		Type(POPUP + "EmailInput(Clone)/EmailConfirm", "a@b.c");
		Tap(POPUP + "Button1");
		Assert.Equal(Language.Get("DATA_INHERIT_SEND_EMAIL_SUCCEEDED"), Text(POPUP + "Text"));
		Assert.Equal("a@b.c EN", Assert.Single(server.mails));
	}

	[Fact]
	public void AWrongPasswordOrAKeyThatDoesNotMatchIsRefused()
	{
		// The planted key does not match the MD5 of the save. A wrong password gets
		// DATA_RESULT_CODE 3, the right one gets 9, and nothing is transferred.
		UploadedSave("uuid-old", key: "uuid-old" + "0123456789abcdef0123456789abcdef");
		StartApp();
		Retrieve("a@b.c", "wrong1");
		Assert.Equal(Language.Get(DataInheritManager.DATA_RESULT_CODE[3]), Text(POPUP + "Text"));
		Tap(POPUP + "Button1");
		Retrieve("a@b.c", "abc123");
		Assert.Equal(Language.Get(DataInheritManager.DATA_RESULT_CODE[9]), Text(POPUP + "Text"));
		Assert.False(server.saves["uuid-old"].transferred);
	}

	[Fact]
	public void ASaveFromANewerMajorVersionIsReplacedByTheBundledOne()
	{
		// The downloaded save says major version 2, so the app puts the save bundled in streaming
		// assets in its place.
		UploadedSave("uuid-old", majorVersion: "2");
		StartApp();
		Retrieve("a@b.c", "abc123");
		Assert.Equal(Language.Get("DATA_INHERIT_NEWER_VERSION"), Text(POPUP + "Text"));
		Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, UserData.FILE_NAME)), File.ReadAllBytes(UserData.FilePath));
	}

	[Fact]
	public void ACommunicationFailureSwitchesThePopupToTheSystemStyleUntilReturn()
	{
		StartApp();
		// Disposing the server makes the next request fail. The popup switches to the system
		// window style with size 64 text, and closing it restores the tutorial style and size 50.
		server.Dispose();
		Retrieve("a@b.c", "abc123");
		DataInheritPopup popup = DataInheritPopup.GetInstance();
		Assert.Equal(Language.Get("COMMUNICATION_FAILED"), popup.text.text);
		Assert.Equal(ConstantValue.SYSTEM_WINDOW, popup.smallBGSprite.spriteName);
		Assert.Equal(64, popup.textSize);
		Tap(POPUP + "Button1");
		Assert.Equal(ConstantValue.TUTORIAL_WINDOW, popup.smallBGSprite.spriteName);
		Assert.Equal(50, popup.textSize);
	}
}
