/*
 * Drives the data-transfer window with taps and typed text against the fake game server from
 * ServerTest, then checks the dialogs shown, the stored account and what reaches the server. The
 * constructor gives the save a known UUID before loading the window, so later asserts can find the
 * upload in server.saves under that UUID. OpenAgreeDialog must run before Register or Login,
 * because both helpers start by tapping a button on the agree dialog it opens. The last test works
 * DialogManager's queue directly, without the window.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DataTransTests : ServerTest
{
	/// <summary>
	/// Runs before each test and advances one frame, so the loaded window is live before the first
	/// tap.
	/// </summary>
	public DataTransTests()
	{
		UserData.GetInstance().UpdateColumn(UserData.UUID, "uuid-1");
		Load("WindowItems/DataTrans");
		Player.Frame();
	}

	static void OpenAgreeDialog()
	{
		Tap("DataTrans(Clone)");
		Tap("TwoButton(Clone)/RightButton");
	}

	/// <summary>
	/// The left agree-dialog button leads to registration. The confirmation is typed separately, so
	/// a test can pass a pair that does not match.
	/// </summary>
	static void Register(string email, string password, string confirm)
	{
		Tap("AgreeDataDialog/LeftButton");
		Type("Register(Clone)/Email", email);
		Type("Register(Clone)/Password", password);
		Type("Register(Clone)/PasswordConfirm", confirm);
		Tap("Register(Clone)/CenterButton");
	}

	/// <summary>
	/// The right agree-dialog button leads to login instead of registration.
	/// </summary>
	static void Login(string email, string password)
	{
		Tap("AgreeDataDialog/RightButton");
		Type("Login(Clone)/Email", email);
		Type("Login(Clone)/Password", password);
		Tap("Login(Clone)/RightButton");
	}

	[Fact]
	public void RegisterLoginAndUploadTheSave()
	{
		// The save bytes are read before anything runs. A successful login uploads them and
		// removes the local file, as the later asserts show.
		byte[] save = File.ReadAllBytes(UserData.FilePath);
		OpenAgreeDialog();
		Register("a@b.c", "abc123", "abc123");
		Assert.Equal(Language.Get("DATA_INHERIT_REGISTER_ACCOUNT_SUCCEEDED"), Text("OneButton(Clone)/MainText"));
		// The account id is kept encrypted in PlayerPrefs, so it is decrypted before it is
		// compared with the email.
		Assert.Equal("a@b.c", Pkcs7Encrypter.decrypt(PlayerPrefs.GetString(ConstantValue.DATA_INHERIT_ACCOUNT_ID)));
		Tap("OneButton(Clone)/CenterButton");
		Login("a@b.c", "abc123");

		Assert.Equal(save, server.saves["uuid-1"].data);
		// The upload key is the UUID followed by the MD5 of the save bytes. NewInstallTests builds
		// the same key when it plants a save on the server.
		Assert.Equal("uuid-1" + MD5Function.Md5Sum(save), server.saves["uuid-1"].key);
		Assert.False(File.Exists(UserData.FilePath));
		Tap("OneButton(Clone)/CenterButton");
		Assert.True(Application.quitRequested);
	}

	/// <summary>
	/// Each row pairs bad input with the USER_RESULT_CODE index whose message must show. A
	/// five-character password, a mismatched confirmation and a password with a space each give 15;
	/// an email without an @ gives 4.
	/// </summary>
	[Theory]
	[InlineData("a@b.c", "abc12", "abc12", 15)]
	[InlineData("a@b.c", "abc123", "abc124", 15)]
	[InlineData("a@b.c", "abc 12", "abc 12", 15)]
	[InlineData("ab.c", "abc12", "abc12", 4)]
	public void BadRegisterInputShowsItsCodeAndSendsNothing(string email, string password, string confirm, int code)
	{
		OpenAgreeDialog();
		Register(email, password, confirm);
		Assert.Equal(Language.Get(DataInheritManager.USER_RESULT_CODE[code]), Text("OneButton(Clone)/MainText"));
		// Nothing is registered on the server, and closing the message goes back to the register
		// form.
		Assert.Empty(server.accounts);
		Tap("OneButton(Clone)/CenterButton");
		Assert.NotNull(GameObject.Find("Register(Clone)"));
	}

	[Fact]
	public void AWrongPasswordShowsTheFailureThenTheLoginAgain()
	{
		// The account exists on the server, so the login gets as far as the password check and
		// fails there with code 3.
		server.accounts.Add(new GameServer.Account { email = "a@b.c", password = "abc123", uuid = "uuid-1" });
		OpenAgreeDialog();
		Login("a@b.c", "wrong1");
		Assert.Equal(Language.Get(DataInheritManager.USER_RESULT_CODE[3]), Text("OneButton(Clone)/MainText"));
		Tap("OneButton(Clone)/CenterButton");
		Assert.NotNull(GameObject.Find("Login(Clone)"));
		Assert.Empty(server.saves);
		// A failed login uploads nothing and keeps the local save file.
		Assert.True(File.Exists(UserData.FilePath));
	}

	[Fact]
	public void TheStatusSwitchesTheButtonsAndIsFetchedAgainOnResume()
	{
		// With no account on the server, only the top button is enabled. After an account is
		// added, the pause and resume pair makes the dialog fetch the status again. The 0.2
		// seconds let that reply arrive and swap which button is enabled.
		OpenAgreeDialog();
		TwoTextTwoButtonDialog dialog = (TwoTextTwoButtonDialog)DialogManager.GetInstance().currentDialog;
		Assert.True(dialog.topButton.collider.enabled);
		Assert.False(dialog.bottomButton.collider.enabled);

		server.accounts.Add(new GameServer.Account { email = "a@b.c", password = "abc123", uuid = "uuid-1" });
		Player.Broadcast("OnApplicationPause", true);
		Player.Broadcast("OnApplicationPause", false);
		Player.Run(0.2f);
		dialog = (TwoTextTwoButtonDialog)DialogManager.GetInstance().currentDialog;
		Assert.False(dialog.topButton.collider.enabled);
		Assert.True(dialog.bottomButton.collider.enabled);
	}

	[Fact]
	public void OpenQueuesWhileADialogIsShownAndCompleteShowsTheNext()
	{
		DialogManager manager = DialogManager.GetInstance();
		DialogData first = new DialogData { type = DialogData.Type.Text, mainText = "first" };
		DialogData second = new DialogData { type = DialogData.Type.Text, mainText = "second" };
		// Opening while a dialog is shown queues the new one instead of replacing it. Each
		// Complete shows the next queued dialog; after the last, currentDialog is null, and one
		// frame later the Text clone is gone.
		manager.Open(first, false);
		manager.Open(second, false);
		Assert.Equal("first", manager.currentDialog.mainText.text);
		manager.Complete();
		Assert.Equal("second", manager.currentDialog.mainText.text);
		manager.Complete();
		Assert.Null(manager.currentDialog);
		Player.Frame();
		Assert.Null(GameObject.Find("Text(Clone)"));
	}
}
