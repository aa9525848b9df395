/*
 * Runs the account-backed data transfer as a chain of dialogs. OnDataTrans opens an intro dialog
 * that leads either to policy and help pages or, on agree, to a server status check. The check
 * opens a register-or-login choice whose buttons are enabled by the returned status. Registration
 * and password-reset requests are validated and posted through DataInheritAPI; a successful login
 * uploads the local usr.db with a hash key, deletes it and offers to quit. Start must run first,
 * because every step uses the cached _uuid and _dialogManager, and each transition calls Open for
 * the next dialog and then Complete.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;


[System.Serializable]
public class DataTrans : MonoBehaviour {
    /// <summary>
    /// Kept only so Start can read the UUID column from it.
    /// </summary>
    private UserData _userData;
    /// <summary>
    /// Read once in Start and sent with the status, register, login and upload requests, and used
    /// as the prefix of the upload hash key; a UUID change after Start is not seen here.
    /// </summary>
    private string _uuid;

    private DialogManager _dialogManager;

    /// <summary>
    /// Keys passed to Language.Get to fetch the shown text; the string values are lookup keys, not
    /// display text.
    /// </summary>
    private static System.String DATA_INHERIT_START_POPUP = "DATA_INHERIT_START_POPUP";
    private static System.String DATA_INHERIT_DESCRIPTION = "DATA_INHERIT_DESCRIPTION";
    private static System.String DATA_INHERIT_LABEL_BTN_POLICY = "DATA_INHERIT_LABEL_BTN_POLICY";
    private static System.String DATA_INHERIT_AGREE = "DATA_INHERIT_AGREE";
    private static System.String DATA_INHERIT_BTN_LOGIN_DESCRIPTION = "DATA_INHERIT_BTN_LOGIN_DESCRIPTION";
    private static System.String DATA_INHERIT_BTN_LOGIN = "DATA_INHERIT_BTN_LOGIN";
    private static System.String DATA_INHERIT_REGISTER_ACCOUNT_POPUP = "DATA_INHERIT_REGISTER_ACCOUNT_POPUP";
    private static System.String DATA_INHERIT_BTN_REGISTER_DESCRIPTION = "DATA_INHERIT_BTN_REGISTER_DESCRIPTION";
    private static System.String DATA_INHERIT_BTN_REGISTER = "DATA_INHERIT_BTN_REGISTER";
    private static System.String DATA_INHERIT_LOGIN_POPUP = "DATA_INHERIT_LOGIN_POPUP";
    private static System.String DATA_INHERIT_REGISTER_ACCOUNT_SUCCEEDED = "DATA_INHERIT_REGISTER_ACCOUNT_SUCCEEDED";
    private static System.String DATA_INHERIT_PROCESSING = "DATA_INHERIT_PROCESSING";
    private static System.String DATA_INHERIT_BACK_UP_COMPLETE = "DATA_INHERIT_BACK_UP_COMPLETE";
    private static System.String DATA_INHERIT_BUTTON = "DATA_INHERIT_BUTTON";
    private static System.String DATA_INHERIT_BTN_POLICY = "DATA_INHERIT_BTN_POLICY";
    private static System.String DATA_INHERIT_REGISTRATION_DESCRIPTION = "DATA_INHERIT_REGISTRATION_DESCRIPTION";
    private static System.String DATA_INHERIT_BTN_REGISTRATION_DESCRIPTION = "DATA_INHERIT_BTN_REGISTRATION_DESCRIPTION";
    private static System.String DATA_INHERIT_BTN_DESCRIPTION = "DATA_INHERIT_BTN_DESCRIPTION";
    private static System.String DATA_INHERIT_BTN_DETAIL = "DATA_INHERIT_BTN_DETAIL";
    private static System.String POLICY_URL = "POLICY_URL";
    private static System.String DATA_INHERIT_LOST_PASSWORD = "DATA_INHERIT_LOST_PASSWORD";
    /// <summary>
    /// The field name lacks the DATA_INHERIT_ prefix, but the key value it holds includes it.
    /// </summary>
    private static System.String SEND_EMAIL_SUCCEEDED = "DATA_INHERIT_SEND_EMAIL_SUCCEEDED";

    /// <summary>
    /// Button label keys shared with other screens, also resolved through Language.Get.
    /// </summary>
    private static System.String COMMON_BTN_OK = "COMMON_BTN_OK";
    private static System.String COMMON_BTN_CANCEL = "COMMON_BTN_CANCEL";
    private static System.String COMMON_BTN_RETRY = "COMMON_BTN_RETRY";
    private static System.String COMMON_BTN_RETURN = "COMMON_BTN_RETURN";

    /// <summary>
    /// Caches the singletons and the UUID; the handlers below dereference these fields, so none of
    /// them works before Start has run.
    /// </summary>
    public void Start() {
        _userData = UserData.GetInstance();

        _uuid = _userData.GetColumn(UserData.UUID);

        _dialogManager = DialogManager.GetInstance();
    }

    /// <summary>
    /// Entry point for the whole flow; the GameObject argument is not read, and this is the only
    /// Open call in the class that passes true.
    /// </summary>
    public void OnDataTrans(GameObject go) {
        _dialogManager.Open(MainData(), true);
    }

    /// <summary>
    /// Builds the first dialog: the left button leads to the policy page chain, and the right
    /// button starts the server status check through AgreeDataDelegate.
    /// </summary>
    DialogData MainData() {
        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.TwoButton;
        // Closing only calls Complete and opens nothing else, so the flow ends here.
        dialogData.closeButtonCallback = (delegate () { _dialogManager.Complete(); });
        dialogData.mainText = Language.Get(DATA_INHERIT_START_POPUP);
        dialogData.leftButtonCallback = (delegate () {
            // The next dialog is opened before Complete is called; every transition in this class
            // keeps that order.
            _dialogManager.Open(PolicyData(), false);
            _dialogManager.Complete();
        });
        dialogData.leftButtonLabel = Language.Get(DATA_INHERIT_BTN_DETAIL);
        dialogData.leftButtonSoundEffect = SoundEffect.Positive;
        dialogData.rightButtonCallback = AgreeDataDelegate;
        dialogData.rightButtonLabel = Language.Get(DATA_INHERIT_AGREE);
        dialogData.rightButtonSoundEffect = SoundEffect.Positive;

        return dialogData;
    }

    /// <summary>
    /// Policy dialog: the left button opens the localized policy URL outside the app, and the right
    /// button opens the registration help, whose OK returns here, so the two dialogs can alternate
    /// without end.
    /// </summary>
    DialogData PolicyData() {
        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.TwoButton;
        dialogData.closeButtonCallback = (delegate () { _dialogManager.Complete(); });
        dialogData.mainText = Language.Get(DATA_INHERIT_DESCRIPTION);
        dialogData.leftButtonCallback = (delegate () {
            // The URL itself is a localized string, so each language can point to its own page.
            Application.OpenURL(Language.Get(POLICY_URL));
            _dialogManager.Complete();
        });
        dialogData.leftButtonLabel = Language.Get(DATA_INHERIT_BTN_POLICY);
        dialogData.leftButtonSoundEffect = SoundEffect.Positive;
        dialogData.rightButtonCallback = (delegate () {
            _dialogManager.Open(HowToRegisterData(), false);
            _dialogManager.Complete();
        });
        dialogData.rightButtonLabel = Language.Get(DATA_INHERIT_BTN_REGISTRATION_DESCRIPTION);
        dialogData.rightButtonSoundEffect = SoundEffect.Positive;

        return dialogData;
    }


    /// <summary>
    /// Registration help text in a draggable one-button dialog; OK leads back to the policy dialog
    /// rather than ending the flow.
    /// </summary>
    DialogData HowToRegisterData() {
        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.OneButtonDraggable;
        dialogData.closeButtonCallback = (delegate () { _dialogManager.Complete(); });
        dialogData.mainText = Language.Get(DATA_INHERIT_REGISTRATION_DESCRIPTION);
        dialogData.centerButtonCallback = (delegate () {
            _dialogManager.Open(PolicyData(), false);
            _dialogManager.Complete();
        });
        dialogData.centerButtonLabel = Language.Get(COMMON_BTN_OK);
        dialogData.centerButtonSoundEffect = SoundEffect.Positive;

        return dialogData;
    }

    /// <summary>
    /// Shared refresh point: it is also reached after a successful registration and when the
    /// register path finds status 1, so the choice dialog is always rebuilt from a fresh status.
    /// </summary>
    void AgreeDataDelegate() {
        DebugLogger.Log("AgreeDataDelegate");
        StartCoroutine(CheckRegisterStatus(OpenAgreeDataDialog));
    }

    /// <summary>
    /// Callback for CheckRegisterStatus. It opens the choice dialog before reading the response,
    /// then enables one of its buttons from the status.
    /// </summary>
    void OpenAgreeDataDialog(json jsonData) {
        _dialogManager.Open(AgreeData(), false);
        _dialogManager.Complete();

        // Relies on Open having made a TwoTextTwoButtonDialog current; with any other dialog type,
        // the as-cast gives null.
        TwoTextTwoButtonDialog dialog = _dialogManager.currentDialog as TwoTextTwoButtonDialog;
        // OnApplicationPause matches this name to recognise the dialog when the app resumes.
        dialog.gameObject.name = "AgreeDataDialog";

        // result_code and status arrive as encrypted strings; each is decrypted and then parsed
        // with int.Parse, which throws if the plain text is not an integer.
        int resultCode = int.Parse(Pkcs7Encrypter.decrypt(jsonData.getString("result_code")));
        DebugLogger.Log("Result Code : " + resultCode);

        // Example: result_code 1 with status 0 enables the top button and disables the bottom one,
        // and status 1 does the reverse. Any other status leaves both buttons as Open built them.
        if (resultCode == 1) {
            int status = int.Parse(Pkcs7Encrypter.decrypt(jsonData.getString("status")));
            DebugLogger.Log("Status : " + status);

            // Status 0 is also the value for which OpenRegisterDataDialog goes on to the register
            // form.
            if (status == 0) {
                dialog.topButton.EnableAction();
                dialog.bottomButton.DisableAction();
            }

            else if (status == 1) {
                dialog.topButton.DisableAction();
                dialog.bottomButton.EnableAction();
            }
        }

        // abnormal case 
        else {
            // The failure dialog replaces the choice dialog just opened, and its OK leads to the
            // login dialog.
            CreateAgreeFailed(resultCode);
        }
    }

    /// <summary>
    /// Requests the registration status for _uuid and waits for the response. On a transport error,
    /// it shows the failure text for code 0 and ends without calling the callback. Otherwise it
    /// parses the body as JSON and passes it to the callback.
    /// </summary>
    IEnumerator CheckRegisterStatus(Action<json> callback) {
        DebugLogger.Log("CheckRegisterStatus");
        WWW www = DataInheritAPI.GetStatus(_uuid);
        yield return www;
        if (www.error != null) {
            CreateAgreeFailed(0);
            yield break;
        }

        json jsonData = json.fromString(www.text);
        callback(jsonData);
    }

    /// <summary>
    /// Unity calls this with false when the app resumes. If the choice dialog is still current at
    /// that point, the status is fetched again and the dialog is reopened, so the enabled button
    /// follows the server's current status.
    /// </summary>
    public void OnApplicationPause(bool isPaused) {
        if (isPaused) {
            DebugLogger.Log("isPaused : true");
        }
        else
        {
            DebugLogger.Log("isPaused : false");

            DialogBase currentDialog = _dialogManager.currentDialog;
            if (currentDialog != null) {
                if (currentDialog.gameObject.name == "AgreeDataDialog") {
                    StartCoroutine(CheckRegisterStatus(OpenAgreeDataDialog));
                }
            }
        }
    }

    /// <summary>
    /// resultCode is used directly as the index into DataInheritManager.USER_RESULT_CODE, so each
    /// code passed here, including 0 for a network error, needs an entry there.
    /// </summary>
    public void CreateAgreeFailed(int resultCode) {
        DebugLogger.Log("CreateLoginFailed");

        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.OneButton;
        dialogData.mainText = Language.Get(DataInheritManager.USER_RESULT_CODE[resultCode]);
        dialogData.centerButtonCallback = (delegate () {
            // OK always leads to the login dialog, whatever the code was.
            _dialogManager.Open(LoginData(), false);
            _dialogManager.Complete();
        });
        dialogData.centerButtonLabel = Language.Get(COMMON_BTN_OK);
        dialogData.centerButtonSoundEffect = SoundEffect.Positive;
        _dialogManager.Open(dialogData, false);
        _dialogManager.Complete();
    }

    /// <summary>
    /// Two-text, two-button choice: register on the left and login on the right. Which button is
    /// usable is set afterwards by OpenAgreeDataDialog, not here.
    /// </summary>
    DialogData AgreeData() {
        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.TwoTextTwoButton;
        dialogData.closeButtonCallback = (delegate () { _dialogManager.Complete(); });
        dialogData.leftText = Language.Get(DATA_INHERIT_BTN_REGISTER_DESCRIPTION);
        dialogData.leftButtonCallback = RegisterDataDelegate;
        dialogData.leftButtonLabel = Language.Get(DATA_INHERIT_BTN_REGISTER);
        dialogData.leftButtonSoundEffect = SoundEffect.Positive;
        dialogData.rightText = Language.Get(DATA_INHERIT_BTN_LOGIN_DESCRIPTION);
        dialogData.rightButtonCallback = ( delegate() {
            _dialogManager.Open(LoginData(), false);
            _dialogManager.Complete();
        });
        dialogData.rightButtonLabel = Language.Get(DATA_INHERIT_BTN_LOGIN);
        dialogData.rightButtonSoundEffect = SoundEffect.Positive;

        return dialogData;
    }

    /// <summary>
    /// Registration fetches the status again rather than trusting the button state of the choice
    /// dialog.
    /// </summary>
    void RegisterDataDelegate() {
        DebugLogger.Log("RegisterDataDelegate");
        StartCoroutine(CheckRegisterStatus(OpenRegisterDataDialog));
    }


    /// <summary>
    /// Example: result_code 1 with status 0 opens the register form; status 1 calls
    /// AgreeDataDelegate, which sends another status request and reopens the choice dialog. Any
    /// other status opens nothing.
    /// </summary>
    void OpenRegisterDataDialog(json jsonData) {
        int resultCode = int.Parse(Pkcs7Encrypter.decrypt(jsonData.getString("result_code")));
        DebugLogger.Log("Result Code : " + resultCode);

        if (resultCode == 1) {
            int status = int.Parse(Pkcs7Encrypter.decrypt(jsonData.getString("status")));
            DebugLogger.Log("Status : " + status);

            if (status == 0) {
                _dialogManager.Open(RegisterData(), false);
                _dialogManager.Complete();
            }

            else if (status == 1) {
                AgreeDataDelegate();
            }
        }
        else
        {
            CreateAgreeFailed(resultCode);
        }
    }

    /// <summary>
    /// Register-type dialog; its OK callback receives email, password and confirmation strings from
    /// the dialog.
    /// </summary>
    DialogData RegisterData() {
        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.Register;
        dialogData.closeButtonCallback = (delegate () { _dialogManager.Complete(); });
        dialogData.mainText = Language.Get(DATA_INHERIT_REGISTER_ACCOUNT_POPUP);
        dialogData.centerButtonCallback = RegisterAccountDelegate;
        dialogData.centerButtonLabel = Language.Get(COMMON_BTN_OK);
        dialogData.centerButtonSoundEffect = SoundEffect.Positive;

        return dialogData;
    }

    /// <summary>
    /// Validates the input locally first; only code 1 sends a request, and any other code reopens
    /// the register form through the failure dialog.
    /// </summary>
    public void RegisterAccountDelegate(string email, string password, string passwordConfirm) {
        DebugLogger.Log("RegisterAccountDelegate");

        int resultCode = CheckRegisterAccountParameter(email, password, passwordConfirm);

        if (resultCode == 1 ) {
            StartCoroutine(RegisterAccount(email, password));
        }
        else
        {
            CreateRegisterAccountFailed(resultCode);
        }
    }

    /// <summary>
    /// The checks do not return early, so a later failing check overwrites an earlier code, and the
    /// email check, being last, wins. Example: email "abc" with password "12" first sets 15 for the
    /// length and then 4, and returns 4.
    /// </summary>
    int CheckRegisterAccountParameter(string email, string password, string passwordConfirm) {
        int resultCode = 1;

        if (!CommonScript.IsValidInput(password)) {
            DebugLogger.LogWarning("Invalid Password Input");
            resultCode = 15;
        }

        // The minimum is 6 characters; a 5-character password gives 15 even when it matches the
        // confirmation.
        if (password.Length < 6) {
            DebugLogger.LogWarning("Invalid Password Length");	
            resultCode = 15;
        }

        if (password != passwordConfirm) {
            DebugLogger.LogWarning("Password Input mismatch");
            resultCode = 15;
        }

        // Only the presence of an "@" is checked, so "@" alone passes.
        if (!email.Contains("@")) {
            DebugLogger.LogWarning("Email does not contains `@`.");
            resultCode = 4;
        }

        return resultCode;
    }

    /// <summary>
    /// Sends the UUID, email, password and current language name;
    /// DataInheritManager.CheckReturnValue turns the response into a result code, where 1 means
    /// success.
    /// </summary>
    public IEnumerator RegisterAccount(string email, string password) {
        WWW www = DataInheritAPI.RegisterUserInfoForDataInherit(_uuid, email, password, Language.CurrentLanguage().ToString());
        yield return www;

        int resultCode = DataInheritManager.CheckReturnValue(www);

        if (resultCode == 1) {
            CreateRegisterAccountComplete(email);
        }

        else
        {
            CreateRegisterAccountFailed(resultCode);
        }
    }

    public void CreateRegisterAccountComplete(string email) {
        // The email is stored encrypted under DATA_INHERIT_ACCOUNT_ID in PlayerPrefs before the
        // success dialog is shown.
        PlayerPrefs.SetString(ConstantValue.DATA_INHERIT_ACCOUNT_ID, Pkcs7Encrypter.encrypt(email));

        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.OneButton;
        dialogData.mainText = Language.Get(DATA_INHERIT_REGISTER_ACCOUNT_SUCCEEDED);
        // OK re-runs the status check, so the choice dialog reopens with the buttons for the new
        // registration state.
        dialogData.centerButtonCallback = AgreeDataDelegate;
        dialogData.centerButtonLabel = Language.Get(COMMON_BTN_OK);
        dialogData.centerButtonSoundEffect = SoundEffect.Positive;
        _dialogManager.Open(dialogData, false);
        _dialogManager.Complete();
    }

    /// <summary>
    /// Shows the localized text for the code, and OK opens a register dialog built anew by
    /// RegisterData.
    /// </summary>
    public void CreateRegisterAccountFailed(int resultCode) {
        DebugLogger.Log("CreateRegisterAccountFailedPopup");

        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.OneButton;
        dialogData.mainText = Language.Get(DataInheritManager.USER_RESULT_CODE[resultCode]);
        dialogData.centerButtonCallback = (delegate () {
            _dialogManager.Open(RegisterData(), false);
            _dialogManager.Complete();
        });
        dialogData.centerButtonLabel = Language.Get(COMMON_BTN_OK);
        dialogData.centerButtonSoundEffect = SoundEffect.Positive;
        _dialogManager.Open(dialogData, false);
        _dialogManager.Complete();
    }

    /// <summary>
    /// Login dialog: both callbacks receive email and password. The left one goes to the
    /// password-reset dialog and the right one sends the login request.
    /// </summary>
    DialogData LoginData() {
        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.Login;
        dialogData.closeButtonCallback = (delegate () { _dialogManager.Complete(); });
        dialogData.mainText = Language.Get(DATA_INHERIT_LOGIN_POPUP);
        dialogData.leftButtonCallback = CreateSendEmailToResetPassword;
        dialogData.leftButtonLabel = Language.Get(DATA_INHERIT_LOST_PASSWORD);
        dialogData.leftButtonSoundEffect = SoundEffect.Positive;
        dialogData.rightButtonCallback = LoginDelegate;
        dialogData.rightButtonLabel = Language.Get(COMMON_BTN_OK);
        dialogData.rightButtonSoundEffect = SoundEffect.Positive;

        return dialogData;
    }

    /// <summary>
    /// Its parameters are not read; the signature only has to match the login dialog's left-button
    /// callback.
    /// </summary>
    void CreateSendEmailToResetPassword(string email, string password) {
        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.Email;
        dialogData.closeButtonCallback = (delegate () { _dialogManager.Complete(); });
        // Reuses the login popup text key for the reset dialog's main text.
        dialogData.mainText = Language.Get(DATA_INHERIT_LOGIN_POPUP);
        // Return ignores whatever was typed and reopens the login dialog.
        dialogData.leftButtonCallback = (delegate(string inputEmail, string emailConfirm) {
            _dialogManager.Open(LoginData(), false);
            _dialogManager.Complete();
        });
        dialogData.leftButtonLabel = Language.Get(COMMON_BTN_RETURN);
        dialogData.leftButtonSoundEffect = SoundEffect.Negative;
        dialogData.rightButtonCallback = SendMailToResetPasswordDelegate;
        dialogData.rightButtonLabel = Language.Get(COMMON_BTN_OK);
        dialogData.rightButtonSoundEffect = SoundEffect.Positive;
        _dialogManager.Open(dialogData, false);
        _dialogManager.Complete();
    }

    /// <summary>
    /// The email must be non-empty and equal to its confirmation; otherwise the text for code 10 is
    /// shown and no request is sent.
    /// </summary>
    void SendMailToResetPasswordDelegate(string email, string emailConfirm) {
        DebugLogger.Log("SendMailToResetPasswordDelegate :" + email);

        if (!String.IsNullOrEmpty(email) && email == emailConfirm) {
            StartCoroutine(SendMailToResetPassword(email));
        } else {
            CreateSendEmailFailed(10);
        }
    }

    /// <summary>
    /// Shows a plain text dialog with a fixed, unlocalized "Connecting..." string while the request
    /// runs; a success or failure dialog opened afterwards takes its place.
    /// </summary>
    IEnumerator SendMailToResetPassword(string email) {
        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.Text;
        dialogData.mainText = "Connecting...";
        _dialogManager.Open(dialogData, false);
        _dialogManager.Complete();

        WWW www = DataInheritAPI.ForgotUserInfoForDataInherit(email, Language.CurrentLanguage().ToString());
        yield return www;

        int resultCode = DataInheritManager.CheckReturnValue(www);

        if (resultCode == 1) {
            CreateSendEmailSuccessed();
        }
        else {
            DebugLogger.LogError("Error SendMailToResetPassword : " + resultCode);	
            CreateSendEmailFailed(resultCode);
        }
    }

    /// <summary>
    /// Success and failure of the reset request both lead back to the login dialog through the
    /// Return button.
    /// </summary>
    void CreateSendEmailSuccessed() {
        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.OneButton;
        dialogData.mainText = Language.Get(SEND_EMAIL_SUCCEEDED);
        dialogData.centerButtonCallback = (delegate () {
            _dialogManager.Open(LoginData(), false);
            _dialogManager.Complete();
        });

        dialogData.centerButtonLabel = Language.Get(COMMON_BTN_RETURN);
        dialogData.centerButtonSoundEffect = SoundEffect.Positive;
        _dialogManager.Open(dialogData, false);
        _dialogManager.Complete();
    }

    void CreateSendEmailFailed(int resultCode) {
        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.OneButton;
        dialogData.mainText = Language.Get(DataInheritManager.USER_RESULT_CODE[resultCode]);
        dialogData.centerButtonCallback = (delegate () {
            _dialogManager.Open(LoginData(), false);
            _dialogManager.Complete();
        });

        dialogData.centerButtonLabel = Language.Get(COMMON_BTN_RETURN);
        dialogData.centerButtonSoundEffect = SoundEffect.Positive;
        _dialogManager.Open(dialogData, false);
        _dialogManager.Complete();
    }

    /// <summary>
    /// Login has no local validation; the entered values go straight to the server.
    /// </summary>
    public void LoginDelegate(string email, string password) {
        DebugLogger.Log("LoginDelegate");
        StartCoroutine(Login(email, password));
    }

    /// <summary>
    /// A successful login goes straight into the backup, with no confirmation dialog in between.
    /// </summary>
    public IEnumerator Login(string email, string password) {
        WWW www = DataInheritAPI.Login(_uuid, email, password);
        yield return www;

        int resultCode = DataInheritManager.CheckReturnValue(www);

        if (resultCode == 1) {
            ProcessDataInherit();
        }
        else {
            // On any code other than 1, the failure dialog leads back to a new login dialog.
            CreateLoginFailed(resultCode);
        }
    }

    public void CreateLoginFailed(int resultCode) {
        DebugLogger.Log("CreateLoginFailed");

        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.OneButton;
        dialogData.mainText = Language.Get(DataInheritManager.USER_RESULT_CODE[resultCode]);
        dialogData.centerButtonCallback = (delegate () {
            _dialogManager.Open(LoginData(), false);
            _dialogManager.Complete();
        });
        dialogData.centerButtonLabel = Language.Get(COMMON_BTN_OK);
        dialogData.centerButtonSoundEffect = SoundEffect.Positive;
        _dialogManager.Open(dialogData, false);
        _dialogManager.Complete();
    }

    /// <summary>
    /// The processing text dialog has no buttons set; it stays current until BackupUserData opens a
    /// completion or failure dialog.
    /// </summary>
    public void ProcessDataInherit() {
        DebugLogger.Log("ProcessDataInherit");

        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.Text;
        dialogData.mainText = Language.Get(DATA_INHERIT_PROCESSING);
        _dialogManager.Open(dialogData, false);
        _dialogManager.Complete();

        StartCoroutine(BackupUserData());
    }

    /// <summary>
    /// The file is read and hashed inside try because a yield cannot appear in a try block that has
    /// a catch. A read or hash failure opens the failure dialog and ends the coroutine before any
    /// upload.
    /// </summary>
    public IEnumerator BackupUserData() {
        DebugLogger.Log("BackupUserData");
        // Both variables are declared outside the try and set to null, so they can still be used
        // after the try/catch block.
        string hashKey = null;
        byte[] dataFile = null;

        try {
            dataFile = File.ReadAllBytes(Application.persistentDataPath + "/usr.db");
            // The key is the UUID followed by the MD5 digest string of the file bytes, so it
            // changes if either the device ID or the data changes.
            hashKey = _uuid + MD5Function.Md5Sum(dataFile);
        }
        catch (Exception e) {
            DebugLogger.Log("Load Data Failed" + e);
            DataInheritFailed(0);
            yield break;
        }

        WWW www = DataInheritAPI.UploadUserData(_uuid, hashKey, dataFile);
        yield return www;

        int resultCode = DataInheritManager.CheckReturnValue(www);

        if (resultCode == 1) {
            // The local file is deleted only after the server returns 1, and before the completion
            // dialog is shown.
            DeleteCurrentData();
            CreateDataInheritComplete();
        }
        else {
            // An upload failure leads to the login dialog, where logging in again retries the
            // whole upload.
            DataInheritFailed(resultCode);
        }
    }

    /// <summary>
    /// Removes only usr.db in persistentDataPath; the File.Exists check makes a second call do
    /// nothing.
    /// </summary>
    public void DeleteCurrentData() {
        var originalFilePath = Application.persistentDataPath;

        if (File.Exists(originalFilePath + "/usr.db")) {
            File.Delete(originalFilePath + "/usr.db");
        }
    }

    public void CreateDataInheritComplete() {
        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.OneButton;
        dialogData.mainText = Language.Get(DATA_INHERIT_BACK_UP_COMPLETE);
        // After the local data has been deleted, the only way out of this dialog is to quit the
        // application.
        dialogData.centerButtonCallback = Reboot;
        dialogData.centerButtonLabel = Language.Get(COMMON_BTN_OK);
        dialogData.centerButtonSoundEffect = SoundEffect.Positive;
        _dialogManager.Open(dialogData, false);
        _dialogManager.Complete();
    }

    /// <summary>
    /// Application.Quit ends the player, but it is ignored in the Unity Editor, so there the
    /// completion dialog's OK does nothing visible.
    /// </summary>
    public void Reboot() {
        Application.Quit();
    }

    /// <summary>
    /// Called with 0 when usr.db cannot be read or hashed, and with the server code when the upload
    /// fails; in both cases, OK returns to the login dialog.
    /// </summary>
    public void DataInheritFailed(int resultCode) {
        DebugLogger.Log("DataInheritFailedPopup");

        DialogData dialogData = new DialogData();
        dialogData.type = DialogData.Type.OneButton;
        dialogData.mainText = Language.Get(DataInheritManager.USER_RESULT_CODE[resultCode]);
        dialogData.centerButtonCallback = (delegate () {
            _dialogManager.Open(LoginData(), false);
            _dialogManager.Complete();
        });
        dialogData.centerButtonLabel = Language.Get( COMMON_BTN_OK);
        dialogData.centerButtonSoundEffect = SoundEffect.Positive;
        _dialogManager.Open(dialogData, false);
        _dialogManager.Complete();
    }
}
