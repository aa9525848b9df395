/*
 * Plays a non-looping "LevelUpEffect" sprite animation and reports level-up ticks by watching
 * which frame the UISprite shows. PlayAnimation must run before Update can read _uiSprite. Each
 * pass through frame 4 raises OnCallLevelUp with a running count. Frame 3 rearms both flags and
 * frame 1 plays a sound. Once the count reaches loopCount and frame 6 shows, the object is
 * destroyed and OnFinishLevelUp fires.
 */
using UnityEngine;

[System.Serializable]
public class LevelUpAnimation : MonoBehaviour {
	UISprite _uiSprite;
	UISpriteAnimationExtend _spriteAnimation;
	
	private string _spriteNameBefore;
	private string _spriteNameAfter;
	private bool _callFlag;
	private int _callCount;
	private string _textureName;
	private bool _played;
	private bool _soundFlg;

	public delegate void CallbackCallLevelUp(int num);
	public CallbackCallLevelUp OnCallLevelUp = (int x) => {};

	public delegate void CallbackFinishLevelUp();
	public CallbackFinishLevelUp OnFinishLevelUp = () => {};

	public void Start(){
	}

	public void PlayAnimation(int num){
		this._textureName = "LevelUpEffect";
		this._uiSprite = GetComponent<UISprite> ();
		this._spriteAnimation = this.gameObject.AddComponent<UISpriteAnimationExtend>();
		this._spriteAnimation.namePrefix = this._textureName;
		this._spriteAnimation.framesPerSecond = 10;
		this._spriteAnimation.loop = false;
		
		this._callFlag = false;
		this._callCount = 0;
		this._played = true;
		this._soundFlg = false;
		
		// Update compares _callCount against this value to decide when to end.
		this._spriteAnimation.loopCount = num;
	}
	
	private void CallLevelup(int num){
		OnCallLevelUp(num);
	}
	
	public void EndAnimation(){
		//アニメーション終了時の処理
		Destroy(this.gameObject);
		// Destroy is deferred to the end of the frame, so this callback still runs.
		OnFinishLevelUp();
	}
	
	public void Update(){
		// _soundFlg plays the sound once per visit to frame 1. Frame 3 clears it.
		if(this._uiSprite.spriteName == this._textureName + "1" && this._soundFlg == false)
		{
			SoundManager.GetInstance().PlaySE(SoundConstants.MENU_SE_ENHANCE_ICON_FIRE);
			Debug.Log("sound fire");
			this._soundFlg = true;
		}
		
		if(this._uiSprite.spriteName == this._textureName + "3")
		{
			this._soundFlg = false;

			if(this._callFlag == true)
				this._callFlag = false;

			
		}
		
		// _callFlag allows one call per pass through frame 4, even if that frame stays shown over
		// several Updates.
		if(this._uiSprite.spriteName == this._textureName + "4" && this._callFlag == false){
			this._callCount = this._callCount + 1;
			this._callFlag = true;
			
			CallLevelup(this._callCount);
		}
		
		// The animation starts at 10 fps, speeds to 16 fps after 10 calls and to 20 fps after 20
		// calls.
		if(10 < this._callCount)
			this._spriteAnimation.framesPerSecond = 16;
		
		if(20 < this._callCount)
			this._spriteAnimation.framesPerSecond = 20;
		
		if(this._played == true && this._spriteAnimation.loopCount <= this._callCount && this._uiSprite.spriteName == this._textureName + "6"){
			EndAnimation();
		}
	}
}
