/*
 * Runs the screen where a player either starts a new game or pulls saved user data from a server
 * with an email and password, through one shared DataInheritPopup that each step hides and
 * redraws. Init stores the new-game callback, loads three prefabs and styles the popup, and taps
 * then reach OnTap, which opens the confirm, login or password-reset dialogs. A login runs three
 * coroutines in turn: VerifyAccount downloads the data, UpdateUserData checks it, writes it over
 * the local database file and checks its version and checksum, and FinishDataInherit reports
 * success to the server. Result code 1 means success in each step, and other codes index message
 * tables in DataInheritManager.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

[Serializable]
public class DataInheritRetrieveManager : MonoBehaviour
{
	/// <summary>
	/// Keys passed to Language.Get to fetch the localized popup text and button labels.
	/// </summary>
	static string ASK_RETRIEVE_DATA 			= "DATA_INHERIT_ASK_RETRIEVE_DATA" ;
	static string LOGIN_WITH_EMAIL				= "DATA_INHERIT_LOGIN_WITH_EMAIL" ;
	static string PLAY_NEW_GAME				 	= "DATA_INHERIT_PLAY_NEW_GAME" ;
	static string PLAY_NEW_GAME_CONFIRM			= "DATA_INHERIT_PLAY_NEW_GAME_CONFIRM" ;
	static string VERIFYING_ACCOUNT				= "DATA_INHERIT_VERIFYING_ACCOUNT" ;
	static string VERIFY_ACCOUNT_FAILED			= "DATA_INHERIT_VERIFY_ACCOUNT_FAILED" ;
	static string LOAD_DATA_SUCCEEDED			= "DATA_INHERIT_LOAD_DATA_SUCCEEDED" ;
	static string SEND_EMAIL_SUCCEEDED			= "DATA_INHERIT_SEND_EMAIL_SUCCEEDED" ;
	static string DATA_INHERIT_LOGIN_POPUP		= "DATA_INHERIT_LOGIN_POPUP" ;
	static string COMMON_BTN_OK					= "COMMON_BTN_OK" ;
	static string COMMON_BTN_RETURN				= "COMMON_BTN_RETURN" ;
	static string COMMON_BTN_CANCEL				= "COMMON_BTN_CANCEL" ;
	static string DATA_INHERIT_LOST_PASSWORD	= "DATA_INHERIT_LOST_PASSWORD" ;
	static string DATA_INHERIT_NEWER_VERSION	= "DATA_INHERIT_NEWER_VERSION" ;
	/// <summary>
	/// Local database file name, used under persistentDataPath for the download and under
	/// CommonScript.GetAssetPath() for the bundled copy.
	/// </summary>
	static string USER_DATA_FILE_NAME			= "usr.db";

	public CommonButton startButton ;
	public CommonButton transferButton ;

	/// <summary>
	/// Set only by Init and called with an empty argument array once the player confirms a new
	/// game.
	/// </summary>
	Boo.Lang.ICallable _startNewGameCallback ;
	DataInheritPopup _popup ;
	/// <summary>
	/// Prefabs loaded in Init, so Init must run before any dialog that instantiates them.
	/// </summary>
	GameObject _accountInputPrb ;
	AccountInput _accountInput ;
	GameObject _emailInputPrb ;
	EmailInput _emailInput ;
	GameObject _lostPasswordButtonPrb ;

	public virtual void Init(Boo.Lang.ICallable callback)
	{
		_startNewGameCallback = callback ;

		_accountInputPrb = Resources.Load("WindowItems/AccountInput") as GameObject;
		_lostPasswordButtonPrb = Resources.Load("WindowItems/UILabelButton") as GameObject;
		_emailInputPrb = Resources.Load("WindowItems/EmailInput") as GameObject;

		startButton.label.text = Language.Get(PLAY_NEW_GAME) ;
		transferButton.label.text = Language.Get(LOGIN_WITH_EMAIL) ;

	    CreateAskInheritDataPopup();
	}

	/// <summary>
	/// Dispatches on the tapped object's name. Names other than these three are ignored.
	/// </summary>
	public virtual void OnTap(GameObject go)
	{
		string buttonName = go.name;

		if (buttonName == "StartButton")
		{
			CreatePlayNewGameConfirmPopup();
		}
		else if (buttonName == "TransferButton")
		{
			CreateVerifyAccountPopup();
		}
		else if (buttonName == "TextButton")
		{
			CreateSendEmailToResetPasswordPopup();
		}	
	}

	/// <summary>
	/// Draws nothing itself; it only hides the popup and restores the tutorial-window background,
	/// text size 50 and text y of 86. This undoes the system-window styling a failed download can
	/// apply, which is why most Return and Cancel buttons point here.
	/// </summary>
	void CreateAskInheritDataPopup()
	{
		_popup	= DataInheritPopup.GetInstance();
		_popup.Hide();
		
		_popup.smallBGSprite.spriteName = ConstantValue.TUTORIAL_WINDOW;
		_popup.smallBackground.transform.localScale = ConstantValue.TUTORIAL_WINDOW_SCALE;
		
		_popup.textSize = 50;
		float y = 86;
		Vector3 pos = _popup.textTrans.localPosition ;
		pos.y = y ;
		_popup.textTrans.localPosition = pos;
	}

	void CreatePlayNewGameConfirmPopup()
	{		
		_popup.Hide();
		_popup.DrawVertical(new ActionCallable(ConfirmedNewGame), Language.Get(COMMON_BTN_OK), SoundEffect.Positive, 
	    						new ActionCallable(CreateAskInheritDataPopup), Language.Get(COMMON_BTN_CANCEL), SoundEffect.Positive, Language.Get(PLAY_NEW_GAME_CONFIRM)) ;
	}

	public virtual void ConfirmedNewGame()
	{
		_popup.Hide();
		_startNewGameCallback.Call(new object[0]);
	}

	/// <summary>
	/// Any earlier AccountInput is destroyed before a new one is added, so at most one login form
	/// hangs under the popup.
	/// </summary>
	void CreateVerifyAccountPopup()
	{
		_popup	= DataInheritPopup.GetInstance();
		_popup.Hide();
		_popup.Draw(new ActionCallable(VerifyAccountDelegate), Language.Get(COMMON_BTN_OK), SoundEffect.Positive, 
		     					new ActionCallable(CreateAskInheritDataPopup), Language.Get(COMMON_BTN_CANCEL), SoundEffect.Negative, string.Empty) ;

		if (_accountInput != null)
		{
			Destroy(_accountInput.gameObject);
			_accountInput = null ;
		}

		GameObject go = NGUITools.AddChild(_popup.gameObject, _accountInputPrb);
		_accountInput = go.GetComponent<AccountInput>() ;
		_accountInput.title.text = Language.Get(DATA_INHERIT_LOGIN_POPUP) ;

		// Each email and password field and label moves 50 units down, for example from y 20 to y
		// -30. The confirm-password row is then hidden because login needs no confirmation.
		float y = _accountInput.emailInputField.transform.localPosition.y - 50 ;
 		Vector3 pos = _accountInput.emailInputField.transform.localPosition ;
 		pos.y = y ;
 		_accountInput.emailInputField.transform.localPosition = pos ;

		y = _accountInput.emailLabel.transform.localPosition.y - 50 ;
 		pos = _accountInput.emailLabel.transform.localPosition ;
 		pos.y = y ;
 		_accountInput.emailLabel.transform.localPosition = pos ;

		y = _accountInput.passwordInputField.transform.localPosition.y - 50 ;
 		pos = _accountInput.passwordInputField.transform.localPosition ;
 		pos.y = y ;
 		_accountInput.passwordInputField.transform.localPosition = pos ;

		y = _accountInput.passwordLabel.transform.localPosition.y - 50 ;
 		pos = _accountInput.passwordLabel.transform.localPosition ;
 		pos.y = y ;
 		_accountInput.passwordLabel.transform.localPosition = pos ;

		_accountInput.passwordConfirmInputField.gameObject.SetActiveRecursively(false);
		_accountInput.passwordConfirmLabel.gameObject.SetActiveRecursively(false);
	}

	void CreateVerifyAccountFailedPopup()
	{
		_popup	= DataInheritPopup.GetInstance();
		_popup.Hide();
		_popup.Draw(new ActionCallable(CreateVerifyAccountPopup), Language.Get(COMMON_BTN_RETURN), SoundEffect.Positive, Language.Get(VERIFY_ACCOUNT_FAILED)) ;
		// Adds the lost-password button 93 units below the popup centre, under the failure
		// message.
		CreateLostPasswordButton(new Vector3(0, -93, 0));
	}

	void CreateDownloadDataSucceededPopup()
	{
		DebugLogger.Log("CreateDownloadDataSucceededPopup");

		_popup.Hide();
		_popup.Draw(new ActionCallable(Reboot), Language.Get(COMMON_BTN_OK), SoundEffect.Positive, Language.Get(LOAD_DATA_SUCCEEDED)) ;
	}

	void CreateDownloadDataFailedPopup(int resultCode)
	{
		DebugLogger.LogError("CreateDownloadDataFailedPopup :" + resultCode);

		_popup.Hide();
		// resultCode must be a valid index into DataInheritManager.DATA_RESULT_CODE. This class
		// passes 0 after a transport error or empty body and 9 after a checksum mismatch.
		_popup.Draw(new ActionCallable(CreateAskInheritDataPopup), Language.Get(COMMON_BTN_RETURN), SoundEffect.Positive, Language.Get(DataInheritManager.DATA_RESULT_CODE[resultCode])) ;

		// The popup is shared, so this system-window styling lasts until CreateAskInheritDataPopup
		// resets it.
		if(DataInheritManager.DATA_RESULT_CODE[resultCode] == "COMMUNICATION_FAILED")
		{
			_popup.smallBGSprite.spriteName = ConstantValue.SYSTEM_WINDOW;
			_popup.smallBackground.transform.localScale = ConstantValue.SYSTEM_WINDOW_SCALE;

			_popup.textSize = 64;
			float y = 60;
			Vector3 pos = _popup.textTrans.localPosition ;
			pos.y = y ;
			_popup.textTrans.localPosition = pos;
		}
	}

	void CreateInvalidVersionPopup()
	{
		DebugLogger.Log("Data is newer than this app version.");

		_popup.Hide();
		_popup.Draw(new ActionCallable(CreateAskInheritDataPopup), Language.Get(COMMON_BTN_OK), SoundEffect.Positive, Language.Get(DATA_INHERIT_NEWER_VERSION)) ;
	}

	void CreateSendEmailToResetPasswordPopup()
	{
		_popup	= DataInheritPopup.GetInstance();
		_popup.Hide();
		_popup.Draw(new ActionCallable(SendMailToResetPasswordDelegate), Language.Get(COMMON_BTN_OK), SoundEffect.Positive, 
		     					new ActionCallable(CreateAskInheritDataPopup), Language.Get(COMMON_BTN_RETURN), SoundEffect.Negative, string.Empty ) ;

		if (_emailInput != null)
		{
			Destroy(_emailInput.gameObject);
			_emailInput = null ;
		}

		GameObject go = NGUITools.AddChild(_popup.gameObject, _emailInputPrb);
		_emailInput = go.GetComponent<EmailInput>() ;
	}

	void CreateSendEmailSucceededPopup()
	{
		_popup.Hide();
		_popup.Draw(new ActionCallable(CreateAskInheritDataPopup), Language.Get(COMMON_BTN_RETURN), SoundEffect.Positive, Language.Get(SEND_EMAIL_SUCCEEDED)) ;
	}

	void CreateSendEmailFailedPopup(int resultCode)
	{
		_popup.Hide();
		// resultCode must be a valid index into DataInheritManager.USER_RESULT_CODE.
		_popup.Draw(new ActionCallable(CreateSendEmailToResetPasswordPopup), Language.Get(COMMON_BTN_RETURN), SoundEffect.Negative, 
		    										Language.Get(DataInheritManager.USER_RESULT_CODE[resultCode])) ;
	}

	public virtual void VerifyAccountDelegate()
	{
		DebugLogger.Log ("VerifyAccountDelegate");
	
		// Empty fields show the failure popup locally without sending any request.
		if (string.IsNullOrEmpty(_accountInput.emailInputField.text) || string.IsNullOrEmpty(_accountInput.passwordInputField.text))
		{
			CreateVerifyAccountFailedPopup();
			return ;
		}

		StartCoroutine( VerifyAccount() ) ;
	}

	public virtual IEnumerator VerifyAccount()
	{
		DebugLogger.Log("VerifyAccount");
		_popup = DataInheritPopup.GetInstance();
		_popup.Hide();
		// Shows the verifying message while the download runs.
		_popup.Draw(Language.Get(VERIFYING_ACCOUNT), false) ;

		WWW www = DataInheritAPI.DownloadUserData(_accountInput.emailInputField.text, _accountInput.passwordInputField.text) ;
		yield return www;

		// Stays 0 when the request reports an error, so that case goes to the failure popup with
		// code 0.
		int resultCode = 0 ;
		if (www.error == null)
		{
			try 
			{
				string wwwText = www.text;
				DebugLogger.Log("Text From Server: " + wwwText);
				json jsonData = json.fromString(wwwText);
				// The reply is JSON whose error_code value is encrypted and is decrypted before it
				// is parsed as an int.
				resultCode = int.Parse(Pkcs7Encrypter.decrypt(jsonData.getString("error_code")));
			}
			catch (Exception)
			{
				DebugLogger.LogError("Parse Text failed!");
				resultCode = 1;
			}
		}
		else
		{
			DebugLogger.LogError(" Server Error !! ");
		}

		if (resultCode == 1)
		{
			// The raw response bytes are the user database to be written, and the next coroutine
			// needs the email still in the form.
			if (www.bytes != null)
			{
				StartCoroutine( UpdateUserData(www.bytes) ) ;
			}
			else
			{
				CreateDownloadDataFailedPopup( 0 ) ;
			}
		}
		else
		{
			CreateDownloadDataFailedPopup( resultCode ) ;
		}
	}

	IEnumerator UpdateUserData(byte[] bytes)
	{
		// Asks the server whether the data for this email is valid. This reply is also where
		// GetDataKey later reads the checksum key.
		WWW www = DataInheritAPI.IsValidData(_accountInput.emailInputField.text) ;
		yield return www;

		int resultCode = DataInheritManager.CheckReturnValue(www) ;
		if (resultCode != 1)
		{
			DebugLogger.LogError("IsValidDataFAILED"  + resultCode);
			CreateDownloadDataFailedPopup(resultCode) ;
			yield break ;
		}

		string deletePath = Application.persistentDataPath + "/";
		// Closes the SQLite connections before the database file is deleted and rewritten, so none
		// holds the old file while it is replaced.
		SqliteManager.GetInstance().CloseAll();

		if (File.Exists(deletePath + USER_DATA_FILE_NAME))
		{
			File.Delete(deletePath + USER_DATA_FILE_NAME);
		}

		File.WriteAllBytes(Application.persistentDataPath + "/" + USER_DATA_FILE_NAME ,bytes);
		
		// Runs after the downloaded file is written. If the check fails, the bundled copy of the
		// file is loaded and written back; if that load errors, the downloaded file stays in
		// place, and the newer-version popup shows either way.
		if (!CheckMajorVersion())
		{
			www = new WWW(CommonScript.GetAssetPath() + USER_DATA_FILE_NAME);
			yield return www ;

			if (www.error == null)
			{
				SqliteManager.GetInstance().CloseAll();
				File.WriteAllBytes(Application.persistentDataPath + "/" + USER_DATA_FILE_NAME ,www.bytes);
			}

			CreateInvalidVersionPopup();
			yield break;
		}

		UserData userData = UserData.GetInstance();
		userData.Init();

		string uuid = userData.GetColumn(UserData.UUID);
		// www still holds the IsValidData reply here, because the branch that reassigns it always
		// ends with yield break.
		string key = DataInheritManager.GetDataKey(www);

		DebugLogger.Log("UUID: " + uuid + " Key: " +  key);

		// The key must contain the local UUID, and what remains after removing it must equal the
		// MD5 of the downloaded bytes. For example, with UUID "U1" and key "U1" followed by that
		// MD5 text, Replace leaves only the MD5 text and the check passes. Replace removes every
		// occurrence of the UUID.
		if(key.Contains(uuid))
		{
			key = key.Replace(uuid,string.Empty);
			DebugLogger.Log("UUID: " + uuid + " Key: " +  key + " MD5: " + MD5Function.Md5Sum(bytes));

			if(key == MD5Function.Md5Sum(bytes))
			{
				StartCoroutine(FinishDataInherit(uuid));
				yield break;
			}
			else
			{
				DebugLogger.Log("Key does not match");
			}
		}

		// Reached when the UUID is missing from the key or the checksum differs.
		CreateDownloadDataFailedPopup(9) ;
	}

	bool CheckMajorVersion()
	{
		VersionMst versionMst = VersionMst.GetInstance();
		versionMst.Init();

		string[] latestVersion = versionMst.GetLatestVersion();

		// Compares the fourth element of the latest version entry with the app's major version.
		// Data at "3" against an app at "2" returns false, and equal values return true.
		return int.Parse(latestVersion[3]) <= int.Parse(ConstantValue.MAJOR_VERSION) ;
	}

	IEnumerator FinishDataInherit(string uuid)
	{
		WWW www = DataInheritAPI.UpdateUserDataSucceded(uuid) ;
		yield return www;

		int resultCode = DataInheritManager.CheckReturnValue(www) ;
		if (resultCode == 1)
		{	
			// Stores a persistent flag that the transfer succeeded before showing the success
			// popup, whose OK button quits the app.
			PlayerPrefsX.SetBool(ConstantValue.DATA_INHERIT_SUCCEEDED,true);
			CreateDownloadDataSucceededPopup();
			
			FiveRocksManager.GetInstance().TrackEvent("Opening", "Opening","DataTransfer",string.Empty);
		}
		else
		{
			CreateDownloadDataFailedPopup(resultCode);
		}
	}

	void CreateLostPasswordButton(Vector3 pos)
	{
		GameObject go = NGUITools.AddChild(_popup.gameObject, _lostPasswordButtonPrb);
		go.transform.localPosition = pos ;
			 
		UILabel label = go.GetComponentInChildren<UILabel>();
		label.text = Language.Get(DATA_INHERIT_LOST_PASSWORD) ;

		UIButtonMessage button = go.GetComponentInChildren<UIButtonMessage>();
		// Points the button's message at this GameObject so its tap can reach this component.
		button.target = gameObject ;
	}

	void SendMailToResetPasswordDelegate()
	{
		// Result code 10 is used for an empty email or confirmation field, or two that differ. It
		// must be a valid index into USER_RESULT_CODE.
		if (string.IsNullOrEmpty(_emailInput.emailInputField.text) || string.IsNullOrEmpty(_emailInput.emailConfirmInputField.text) || _emailInput.emailInputField.text != _emailInput.emailConfirmInputField.text)
		{	
			CreateSendEmailFailedPopup(10);
			return ;
		}

		StartCoroutine( SendMailToResetPassword() ) ;
	}

	IEnumerator SendMailToResetPassword()
	{
		// Disables the popup buttons while the request is in flight, which prevents a second send.
		_popup.EnableButton(false);
		WWW www = DataInheritAPI.ForgotUserInfoForDataInherit(_emailInput.emailInputField.text, Language.CurrentLanguage().ToString()) ;
		yield return www ;

		int resultCode = DataInheritManager.CheckReturnValue(www);
		if (resultCode == 1)
		{
			CreateSendEmailSucceededPopup();
		}
		else
		{
			DebugLogger.LogError("Error SendMailToResetPassword :" + resultCode);
			CreateSendEmailFailedPopup(resultCode);
		}
	}

	void Reboot()
	{
		// Quitting makes the next launch start over with the user database file now in place.
		Application.Quit();
	}

	/// <summary>
	/// Wraps an Action so it can be passed where the popup expects a Boo ICallable. Call ignores
	/// its arguments and always returns null.
	/// </summary>
	sealed class ActionCallable : Boo.Lang.ICallable
	{
		readonly Action _action ;

		public ActionCallable(Action action)
		{
			_action = action ;
		}

		public object Call(object[] args)
		{
			_action();
			return null ;
		}
	}
}
