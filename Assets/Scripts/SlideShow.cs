/*
 * Plays a tutorial slide show of six images with typed captions that advances on taps, then
 * records that the tutorial is finished and changes the window state. OnStart shows the first
 * image and caption. After that, OnTap reads a step counter and either jumps the running fade and
 * typing to their end or starts the next slide through the NextN methods. RunTypeWriter also
 * advances the counter when a caption finishes by itself, so the next tap goes straight to the
 * next slide. Fades and typing are started by name so that StopCoroutine with the same name can
 * cancel them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SlideShow : WindowBase {
	public UILabel messageLabel;
	public Transform messageLabelTrans;
	public GameObject nextMessageIconGO;
	public float startWaitTime = 2.5f;
	/// <summary>
	/// Delay in seconds between typed characters; at 0.08, a 25-character caption takes about 2
	/// seconds.
	/// </summary>
	public float oneWardWaitingSecond = 0.08f;
	public float battleWaitingSecond = 1.8f;
	public Transform image1;
	public Transform image2;
	public Transform image3;
	public Transform image4;
	public Transform image5;
	public Transform image6;
	public UITexture image1Texture;
	public UITexture image2Texture;
	public UITexture image3Texture;
	public UITexture image4Texture;
	public UITexture image5Texture;
	public UITexture image6Texture;
	private GameObject _grayScaleGO = null;
	private UserData _userData;
	/// <summary>
	/// Step counter read by OnTap. Even values mean a slide is still animating and odd values mean
	/// it is ready for the next slide.
	/// </summary>
	private int _slideShowNo = 0;
	/// <summary>
	/// Target and speed multiplier for RunFadeOut; both must be set before that coroutine is
	/// started.
	/// </summary>
	private UITexture _fadeOutImageTex;
	private float _fadeOutSpeed;
	/// <summary>
	/// Which entry of RunFadeIn's image array the next fade-in uses; each call advances it by one.
	/// </summary>
	private int _imageTexIdx = 0;
	/// <summary>
	/// Number of the caption currently shown; 0 means no caption has started yet.
	/// </summary>
	private int _wordNum = 0;

	public override IEnumerator InitializeWindow() 
	{
		DebugLogger.Log("InitializeWindow()");

		nextMessageIconGO.SetActiveRecursively(false);

		_userData = UserData.GetInstance();

		image2.gameObject.active = false;
		image3.gameObject.active = false;
		image4.gameObject.active = false;
		image5.gameObject.active = false;
		image6.gameObject.active = false;

		// Must run after _userData is assigned above.
		UpdateRegisterDate();
		
		// All the work above is synchronous, so an enumerator with no items is returned.
		return new object[0].GetEnumerator();
	}

	public override IEnumerator OnAwake() 
	{
		AdManager.GetInstance().Hide();
		
		image1Texture.alpha = 0;

		yield return StartCoroutine(WindowState.GetInstance().TransitionIn());
		yield return StartCoroutine(CommonViewManager.GetInstance().TransitionIn());
	}

	public override IEnumerator Prepare() 
	{
		yield break;
	}

	void CreateBlackBackground()
	{
		GameObject go = (GameObject)Resources.Load("Common/GrayScaleObject");
		
		_grayScaleGO = NGUITools.AddChild(gameObject, go);
		
		// Scaled up to 2000 so the black layer covers the window; it stays hidden until
		// GotoNextState turns it on.
		_grayScaleGO.transform.localScale = new Vector3(2000, 2000, 1);
		
		GrayScaleManager grayScaleManager = _grayScaleGO.AddComponent<GrayScaleManager>();
		
		grayScaleManager.SetBlack();
		
		_grayScaleGO.active = false;
	}

	public override IEnumerator OnStart() 
	{
		CreateBlackBackground();
		
		yield return StartCoroutine(CommonViewManager.GetInstance().TransitionIn());

		UserData.GetInstance().UpdateColumn(UserData.TUTORIAL_STATUS, TutorialConstants.STATUS_DEFAULT);

		CommonViewManager.GetInstance().StartCoroutine_Auto(CommonViewManager.GetInstance().HideHeader());
		CommonViewManager.GetInstance().HideWindowTitle();
				
		yield return new WaitForSeconds(startWaitTime);
		
		// Next Message Icon
		nextMessageIconGO.SetActiveRecursively(true);

		// The fade-in runs alongside the caption, and only the typing is awaited.
		StartCoroutine("RunFadeIn");
		
		yield return StartCoroutine("RunTypeWriter");
	}

	IEnumerator Next1Func()
	{
		// OnTap increments this to 2 right after this method yields. The typewriter finishing
		// makes it 3.
		_slideShowNo = 1;
		
		_fadeOutImageTex = image1Texture;
		_fadeOutSpeed = 1f;

		StartCoroutine("RunFadeOut");
		
		image2.gameObject.active = true;

		StartCoroutine("RunFadeIn");

		yield return StartCoroutine("RunTypeWriter");
	}

	IEnumerator Next2Func()
	{
		// OnTap makes this 4, and a finished caption makes it 5.
		_slideShowNo = 3;
		
		_fadeOutImageTex = image2Texture;
		_fadeOutSpeed = 4f;

		StartCoroutine("RunFadeOut");
		
		image3.gameObject.active = true;
		
		// Shows image4 one second later and image5 one second after that, through Next3Func and
		// Next4Func.
		StartCoroutine(WaitAndRun(Next3Func));
		
		yield return StartCoroutine("RunTypeWriter");
	}

	void Next3Func()
	{
		image4.gameObject.active = true;
		
		StartCoroutine(WaitAndRun(Next4Func));
	}

	void Next4Func()
	{
		image5.gameObject.active = true;
	}

	void Next5Func()
	{
		_slideShowNo = 5;
		
		image6.gameObject.active = true;

		StartCoroutine("RunFadeIn");
		StartCoroutine("RunThreeFadeOut");

		StartCoroutine("RunTypeWriter");
	}

	void Next6Func()
	{
		WriteFinishedTutorial();

		// The log request runs on UserCharacter.instance, not on this window.
		UserCharacter.instance.StartCoroutine(TutorialWriteLog());

		_fadeOutImageTex = image6Texture;
		_fadeOutSpeed = 1f;
		StartCoroutine("RunFadeOut");

		StartCoroutine_Auto(GotoNextState());
	}

	void UpdateRegisterDate()
	{
		DebugLogger.Log("UpdateRegisterDate");
		
		TimeManager tm = TimeManager.GetInstance();
		
		string serverFormatTimeString = tm.GetLoginDate();
		
		// Only the first login is stored; the column holds "0" until it is set.
		if (_userData.GetColumn(UserData.FIRST_LOGIN_DATE) == "0")
			_userData.UpdateColumn(UserData.FIRST_LOGIN_DATE, serverFormatTimeString);
	}

	void WriteFinishedTutorial()
	{
		string clientKey = UserData.GetInstance().GetColumn(UserData.INVITE_CODE);

		Partytrack.start(ConstantValue.PARTY_TRACK_APP_ID_AND, ConstantValue.PARTY_TRACK_APP_KEY_AND);
		// The invite code is used as the Partytrack client ID and as the FiveRocks user ID.
		Partytrack.setConfigure(Partytrack.ClientID, clientKey);
		Partytrack.sendEvent(ConstantValue.EVENT_TUTORIAL_AND);

		// 파이브락 그룹
		FiveRocksManager fiveRocksManager = FiveRocksManager.GetInstance();
		fiveRocksManager.SetUserCohortVariable(1, TimeManager.GetDate(TimeManager.GetStaticLastestTime()));

		// 파이브락 유저 ID
		fiveRocksManager.SetUserId(clientKey);

		// 파이브락 튜토리얼 스타트
		fiveRocksManager.TrackEvent("Event", "TutorialStart", 0);
	}

	IEnumerator TutorialWriteLog()
	{
		DebugLogger.Log("TutorialWriteLog");

		WWW www = CommonWebAPI.TutorialWriteLog();

		yield return www;
	}

	public override void Update() { }

	IEnumerator RunFadeIn()
	{
		// Called once per slide that fades in, in this order: image1, image2, image6.
		UITexture[] imageTexArray = {image1Texture, image2Texture, image6Texture};

		UITexture imageTex = imageTexArray[_imageTexIdx];
		++_imageTexIdx;

		imageTex.alpha = 0;

		// Rises 0.01 per frame, so a full fade-in takes about 100 frames.
		while (imageTex.alpha <= 1f)
		{
			imageTex.alpha += 0.01f;
			yield return null;
		}
	}

	IEnumerator RunFadeOut()
	{
		_fadeOutImageTex.alpha = 1f;
		
		while (_fadeOutImageTex.alpha >= 0)
		{
			// At speed 4 the alpha drops 0.04 per frame, so the fade ends in about 25 frames.
			_fadeOutImageTex.alpha -= 0.01f * _fadeOutSpeed;
			yield return null;
		}
	}

	IEnumerator RunThreeFadeOut()
	{
		float fadeSpeed = 4f;

		image3Texture.alpha = image4Texture.alpha = image5Texture.alpha = 1f;

		// The three alphas fall together and stop when they pass below zero.
		while (image3Texture.alpha >= 0 && image4Texture.alpha >= 0 && image5Texture.alpha >= 0)
		{
			image3Texture.alpha -= 0.01f * fadeSpeed;
			image4Texture.alpha -= 0.01f * fadeSpeed;
			image5Texture.alpha -= 0.01f * fadeSpeed;

			yield return null;
		}
	}

	IEnumerator GotoNextState()
	{
		nextMessageIconGO.SetActiveRecursively(false);

		messageLabel.text = string.Empty;
		
		_grayScaleGO.active = true;
		
		yield return new WaitForSeconds(battleWaitingSecond);
		
		// If this is true, the window transitions out and goes to GameMain. Otherwise it goes to
		// InviteCode.
		bool isValidatingApp = VersionMst.GetInstance().IsValidatingApp();

		if (isValidatingApp)
		{
			yield return StartCoroutine(CommonViewManager.GetInstance().TransitionOut());

			WindowState.GetInstance().StartCoroutine_Auto(
					WindowState.GetInstance().ChangeStateTo(
							WindowState.State.GameMain, true));			
		} else
		{
			WindowState.GetInstance().StartCoroutine_Auto(
					WindowState.GetInstance().ChangeStateTo(
							WindowState.State.InviteCode, false));
		}
	}

	IEnumerator RunTypeWriter()
	{
		++_wordNum;
	
		// Captions come from keys numbered from 1, for example SLIDE_SHOW_MESSAGE_1 for the first
		// slide.
		string word = Language.Get("SLIDE_SHOW_MESSAGE_" + _wordNum);

		int length = word.Length; 

		string myWord = string.Empty;
	
		for (int i=0; i<length; ++i)
		{
			string tmpWord = word.Substring(i, 1);
		
			myWord = myWord+tmpWord;
		
			messageLabel.text = myWord;
		
			yield return new WaitForSeconds(oneWardWaitingSecond);
		}
		
		// This runs only when typing ends without being stopped, which moves the slide show past
		// the tap that finishes a step.
		++_slideShowNo;
	}

	IEnumerator WaitAndRun(System.Action nextFunc)
	{
		yield return new WaitForSeconds(1.0f);
	
		nextFunc();
	}

	bool FillMessage()
	{
		bool returnValue;

		// Shows the whole current caption at once. It returns false while no caption has started,
		// so a tap during the opening wait does nothing.
		if (_wordNum  == 0) // 처음의 팝업시에 클릭하면 넘어가지 않게 한다
		{
			returnValue = false;
		}
		else
		{
			StopCoroutine("RunTypeWriter");
		
			messageLabel.text = Language.Get("SLIDE_SHOW_MESSAGE_" + _wordNum);

			returnValue = true;
		}
		
		return returnValue;
	}

	public override void OnTap(GameObject go)
	{
		string goName = go.name;

		DebugLogger.Log("goName: " + goName);

		// Only taps on the window's own instantiated root count.
		if (goName == "SlideShow(Clone)")
		{
			switch (_slideShowNo)
			{
			// A tap while typing fills in the caption and finishes the fade-in. If the caption has
			// not started, the method returns before the counter is incremented.
			case 0:
			{
				bool isFilled = FillMessage();
				if (!isFilled)
					return;

				StopCoroutine("RunFadeIn");
				image1Texture.alpha = 1f;
				break;
			}
		
			case 1:
				StartCoroutine_Auto(Next1Func());
				break;
		
			// Ends image1's fade-out and image2's fade-in, then fills in the second caption.
			case 2:
				StopCoroutine("RunFadeOut");
				image1Texture.alpha = 0;
				image2Texture.alpha = 1f;
				FillMessage();
				break;
		
			case 3:
				StartCoroutine_Auto(Next2Func());
				break;
		
			case 4:
				StopCoroutine("RunFadeOut");
				// Puts image3 to image5 in fixed positions at once, since the timed activations
				// from Next2Func may not have happened yet.
				image1Texture.alpha = image2Texture.alpha = 0;

				FillMessage();

				image3.gameObject.active = image4.gameObject.active = image5.gameObject.active = true;

				// animation 제거, 위치 강제 조정
				image3Texture.animation.Stop();
				{
					Vector3 pos = image3Texture.transform.localPosition;
					pos.x = -200;
					image3Texture.transform.localPosition = pos;
				}

				image4Texture.animation.Stop();
				{
					Vector3 pos = image4Texture.transform.localPosition;
					pos.x = -29;
					image4Texture.transform.localPosition = pos;
				}

				image5Texture.animation.Stop();
				{
					Vector3 pos = image5Texture.transform.localPosition;
					pos.x = 205;
					image5Texture.transform.localPosition = pos;
				}
				break;
		
			case 5:
				image1Texture.alpha = 0;
				Next5Func();
				break;
		
			// Ends the fade-out of images 3 to 5 and image6's fade-in.
			case 6:
				StopCoroutine("RunThreeFadeOut");
				image1Texture.alpha = image2Texture.alpha = image3Texture.alpha = image4Texture.alpha = image5Texture.alpha = 0;
				StopCoroutine("RunFadeIn");
				image6Texture.alpha = 1f;
				FillMessage();
				break;
		
			case 7:
				// Final step, which records completion and leaves the slide show. Taps after this
				// match no case and only raise the counter.
				Next6Func();
				break;
			}
			// Every handled tap moves one step, except the early return in case 0.
			++_slideShowNo;
		}
	}
}
