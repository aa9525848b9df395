/*
 * Spawns five energy sprites and a light effect under this object and circles the sprites around
 * the object's local position. The circle first widens, then shrinks. The light then flashes and
 * the whole object destroys itself. Start creates the children, starts a repeating RadiusUp timer
 * and starts the LightIcon coroutine. RadiusUp hands over to RadiusMinus once a radius passes 310.
 * Update places each surviving sprite every frame from the shared _radius and _angle arrays.
 * LightIcon's fixed waits, 2.2 s in total, alone decide when OnFinishMotion fires, whatever the
 * radius phase is.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnergyCircularMotion : MonoBehaviour {
	private GameObject[] _energy =new GameObject[5];
	private float[] _radius = new float[5];
	private float[] _angle = new float[5];
	
	private bool _startFlag;
	private bool _radiusUpFlag;
	private GameObject _lightEffect;
	private TweenColor _lightColor;
	
	public delegate void Callback();
	public Callback OnFinishMotion = () =>{};
	
	float check_time = 0.0f;
	
	public void Start(){
		GameObject energyPrb = (GameObject)Resources.Load("WindowItems/TeamEnhance/EnergySpriteAnimaiton",typeof(GameObject));
		GameObject lightPrb = (GameObject)Resources.Load("WindowItems/TeamEnhance/LightEffect",typeof(GameObject));
		this._lightEffect = NGUITools.AddChild(this.gameObject,lightPrb);
		this._lightEffect.transform.localScale = new Vector3(150,150,1);
		this._lightColor = this._lightEffect.GetComponent<TweenColor>();
		
		for(int i=0;i<5;i++){
			this._energy[i] = NGUITools.AddChild(this.gameObject,energyPrb);
			this._energy[i].transform.localScale = new Vector3(0,0,1);
			this._radius[i] = 300;
			// Steps of 72 degrees (360 / 5) spread the five sprites evenly at 0, 72, 144, 216 and
			// 288 degrees, converted to radians for Mathf.Cos and Mathf.Sin.
			this._angle[i] = 72 * i * Mathf.Deg2Rad;
			
			// Each sprite grows from zero scale in 0.1 s, and the 0.05 s stagger makes them pop in
			// one after another.
			iTween.ScaleTo(this._energy[i],iTween.Hash("scale",new Vector3(1,1,1),"time",0.1f,"delay",i*0.05f));
		}
		
		this._radiusUpFlag = false;
		this._startFlag = true;
		
		SoundManager.GetInstance().PlaySE(SoundConstants.MENU_SE_ENHANCE_ENERGY_CIRCULAR);
		// Fires at once and then every 0.05 s until RadiusUp cancels itself.
		InvokeRepeating("RadiusUp",0,0.05f);
		StartCoroutine(LightIcon());
		
		// Holds the start time here; FinishMotion turns it into the elapsed time.
		check_time = Time.realtimeSinceStartup;
	}
	
	public void ScaleDown(){
		for(int i=0;i<5;i++){
			iTween.ScaleTo(this._energy[i],iTween.Hash("scale",new Vector3(0,0,0),"time",1.8f,"delay",0.5f + (i*0.05f),"easetype",iTween.EaseType.easeInOutSine));
		}
	}
	
	private IEnumerator LightIcon(){
		yield return new WaitForSeconds(1.5f);
		// Fades the light to opaque white over 0.2 s. It fades back to transparent 0.5 s later,
		// before finishing.
		TweenColor.Begin(this._lightEffect,0.2f,new Color(1,1,1,1.0f));
		yield return new WaitForSeconds(0.1f);
		
		SoundManager.GetInstance().PlaySE(SoundConstants.MENU_SE_ENHANCE_LIGHT_ICON);
		
		yield return new WaitForSeconds(0.4f);
		TweenColor.Begin(this._lightEffect,0.2f,new Color(1,1,1,0));
		yield return new WaitForSeconds(0.2f);
		
		FinishMotion();
		yield break;
	}
	
	private void FinishMotion(){
		check_time = Time.realtimeSinceStartup - check_time;
		Debug.Log("check time : " + check_time.ToString("0.00000"));
		OnFinishMotion();
		// Destroying this object also removes the child sprites and the light effect.
		Destroy (this.gameObject);
	}
		
	public void RadiusUp(){
		for(int i=0;i<5;i++){
			this._radius[i] = this._radius[i] + 1;
			
			// The flag limits the switch to one run, even though all five radii cross 310 in the
			// same pass. From 300 at +1 per tick, the first call makes 301, so the eleventh call
			// reaches 311, about 0.5 s after start.
			if(310 < this._radius[i] && this._radiusUpFlag == false){
				this._radiusUpFlag = true;
				CancelInvoke("RadiusUp");
				ScaleDown();
				InvokeRepeating("RadiusMinus",0,0.03f);
			}
		}
	}
	
	public void RadiusMinus(){
		for(int i=0;i<5;i++){
			// Shrinks by 3.2 per 0.03 s tick. From 311 it takes 98 ticks to drop below zero.
			this._radius[i] = this._radius[i] - 3.2f;
			
			if(this._radius[i] < 0)
				Destroy(this._energy[i]);
		}
	}
	
	public void Update(){
		
		if(_startFlag){
			for(int i=0;i<5;i++){
				// Unity's overloaded bool test is false for sprites that RadiusMinus has
				// destroyed, so those are skipped.
				if(this._energy[i]){
					this._energy[i].transform.localPosition = new Vector3(
						this.transform.localPosition.x + Mathf.Cos(this._angle[i]) * this._radius[i],	
						this.transform.localPosition.y + Mathf.Sin(this._angle[i]) * this._radius[i],
						this.transform.localPosition.z
					);
					
					// Advances 0.25 rad per frame, so the orbit speed follows the frame rate.
					this._angle[i] += 0.25f;
					
				}
			}
		}
		
	}
}
