/*
 * Window that lists the user's characters in a paged CharacterGrid for picking one to enhance.
 * InitializeWindow loads a hidden SortPanel wired to OnSort. OnAwake syncs the sort button, shows
 * the header, fills the count label and loads the regular unit IDs. Prepare fills the grid. A
 * click opens TeamEnhanceExecute and a long press opens Detail, each using the item's name. Every
 * grid item passes through AddRegularEffect, which reads units, so OnAwake must have run before
 * the grid fills.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TeamEnhance : WindowBase {

	public CharacterGrid grid;
	public string characterCountTitle;
	public UILabel characterCount;
	public int offset = 0;
	public int limit = 35;

	public UILabel sortLabel;

	RegularController regular;
	Dictionary<int, string> units;

	CharacterGrid.CallBack after;

	SortPanel sortPanel;

	public TeamEnhance(){
		// Bound once here so every UpdateItems call gets the same per-item callback.
		after = AddRegularEffect;
	}
	
	public override IEnumerator InitializeWindow (){
		//--Load child window
		GameObject resource = (GameObject)Resources.Load ("WindowItems/SortPanel");
		GameObject item = NGUITools.AddChild(this.gameObject, resource);
		// Parks the panel off screen at x 2000 until Show is called.
		item.transform.localPosition = new Vector3(2000, 0, -20);

		sortPanel = item.GetComponent<SortPanel>();
		sortPanel.SetEvent(this.gameObject, "OnSort");
		sortPanel.StartCoroutine(sortPanel.Hide());

		characterCountTitle = Language.Get("CHARACTER_COUNT");
		sortLabel.text = Language.Get("SORT_BUTTON_LABEL");
		yield break;
	}
	
	public override IEnumerator OnAwake (){

		sortPanel.OneButtonClick(UserCharacter.instance.sortType.ToString());

		ChangeOrientation(UIRootManager.GetInstance().isPortrait);
		CommonViewManager.GetInstance().ShowHeader();
		
		int total = UserCharacter.instance.GetTotal();
		// int.Parse throws if the stored limit is not numeric.
		int max =  int.Parse(UserData.GetInstance().GetColumn(UserData.CHARACTER_COUNT_LIMIT));
		// Renders, for example, "title 12/50".
		characterCount.text = string.Format("{0} {1}/{2}", characterCountTitle, total, max);
		regular = gameObject.GetComponent<RegularController>();
		// Reuses an existing RegularController or adds one.
		if(regular == null) regular = gameObject.AddComponent<RegularController>();
		units = regular.GetUnits();

		yield break;
	}

	public override IEnumerator Prepare(){
		SetCharacter ();
		yield break;
	}
	public override IEnumerator OnStart (){
		CommonViewManager.GetInstance().backTitle = WindowState.State.Team;
		WindowState.GetInstance().StartCoroutine(WindowState.GetInstance().TransitionIn());
		yield break;
	}
	
	public override void ChangeOrientation (bool isPortrait){
	}
	
	public virtual void SetCharacter(){
		List<CharacterStatusParameter> characters = UserCharacter.instance.Characters();
		UserCharacter.instance.Sort();

		// Uses the current offset, so the page shown is kept as it was.
		grid.StartCoroutine(grid.UpdateItems (characters, offset, limit, after));
		grid.ChangeOrientation (UIRootManager.GetInstance().isPortrait);
	}

	public virtual void OnSortPanel(){
		sortPanel.StartCoroutine(sortPanel.Show());
	}

	public virtual IEnumerator OnSort (GameObject go){
		// The clicked button's name must match a SortType name, ignoring case, or Enum.Parse
		// throws.
		UserCharacter.SortType sortType = (UserCharacter.SortType)Enum.Parse(typeof(UserCharacter.SortType), go.name, true);
		UserCharacter.instance.Sort(sortType);

		List<CharacterStatusParameter> characters = UserCharacter.instance.Characters();
		// Waits for the grid refresh before hiding the panel.
		yield return grid.StartCoroutine(grid.UpdateItems (characters, offset, limit, after));

		sortPanel.StartCoroutine(sortPanel.Hide());
		sortPanel.OneButtonClick (go.name);
	}

	public virtual void OnNext (){
		List<CharacterStatusParameter> characters = UserCharacter.instance.Characters();

		// Moves forward only if another page exists. With limit 35 and 80 characters, offset goes
		// 0 to 35 to 70, then stops because 105 is not below 80.
		if (offset + limit < characters.Count) {
			offset += limit;
			StartCoroutine(grid.UpdateItems(characters, offset, limit, after));
		}
	}
	public virtual void OnPrevious (){
		List<CharacterStatusParameter> characters = UserCharacter.instance.Characters();

		// Moves back only while the offset stays at or above 0.
		if (offset - limit >= 0) {
			offset -= limit;
			StartCoroutine(grid.UpdateItems(characters, offset, limit, after));
		}
	}
	public virtual void OnClick (GameObject go){
		SoundManager.GetInstance().PlaySE(SoundEffect.Positive);

		// The grid item's GameObject name serves as the character ID.
		TemporaryData.GetInstance().selectedCharacter = go.name;
		WindowState.GetInstance().ChangeStateTo (WindowState.State.TeamEnhanceExecute);
        CommonViewManager.GetInstance().backTitle = WindowState.State.TeamEnhance;
	}

	public virtual void OnLongPress(GameObject go){
		SoundManager.GetInstance().PlaySE(SoundEffect.Positive);
		TemporaryData.GetInstance().selectedCharacterStatusParameter = UserCharacter.instance.GetCharacterStatusParameter(go.name);
		CommonViewManager.GetInstance().backTitle = WindowState.State.TeamEnhance;
		WindowState.GetInstance().ChangeStateTo(WindowState.State.Detail);
	}

	void AddRegularEffect(GameObject item) {
		CharacterGridItem characterGridItem = item.GetComponent<CharacterGridItem>();

		List<Material> materialList = new List<Material>();
		string currentLanguage = Language.CurrentLanguage().ToString ();

		if (    //--characterGridItem.data.xxx -> 下のように書くのは気持ち悪いが動作上致し方なし、、、
			characterGridItem != null &&
		    characterGridItem.data != null && 
		    characterGridItem.data.param != null && 
		    characterGridItem.data.param.characterID != null &&
		    units.ContainsValue(characterGridItem.data.param.characterID)
		    ) materialList.Add((Material)Resources.Load("WindowItems/CharacterIconEffect/Materials/Regular_" + currentLanguage, typeof(Material)));

		if (materialList.Count > 0) {
			GameObject effectPrb = (GameObject)Resources.Load("WindowItems/CharacterIconEffect/CharacterIconEffect", typeof(GameObject));
			CharacterIconEffect characterIconEffect = effectPrb.GetComponent<CharacterIconEffect>();
			// The list is set on the loaded prefab, not on the instance that AddChild creates.
			characterIconEffect.materialList = materialList;

			GameObject effect = NGUITools.AddChild(item, effectPrb);
			// Keeps x and y and sets z to -1.
			effect.transform.localPosition = new Vector3(effect.transform.localPosition.x, effect.transform.localPosition.y, -1);
		}
	}
}
