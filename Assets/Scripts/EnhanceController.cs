/*
 * Works out and applies character fortify level-ups against master data and user data. Prepare
 * builds a parameter preview per level. RequiredEnergy sums the per-level energy cost. Execute
 * checks the target against the master max level and against the user's energy, then raises the
 * level, deducts the energy, tracks two events and sends a log request. Every level build starts
 * from a fresh Clone of the character's level-1 master row. The tutorial methods build fixed
 * CharacterStatusParameter values from master data without reading or changing user data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EnhanceController : MonoBehaviour {

	public EnhanceController(){
	}
	
	/// <summary>
	/// Returns one entry per level from presentLevel up to fortifyMaxLevel inclusive. For example,
	/// presentLevel 3 with max 5 gives three entries for levels 3, 4 and 5. A presentLevel above
	/// the max gives an empty list.
	/// </summary>
	public List<CharacterParameter> Prepare (string characterID, int presentLevel){
		DebugLogger.Log("Enhance Prepare :" + characterID + " " + presentLevel);

		List<CharacterParameter> parameters = new List<CharacterParameter>();
		CharacterParameterMst characterParameterMst = CharacterParameterMst.GetInstance();
		CharacterParameterBuilder characterParameterBuilder = CharacterParameterBuilder.GetInstance();

		CharacterParameter characterParameterSrc = characterParameterMst.GetParameter(characterID, 1);

		for (int level = presentLevel; level <= characterParameterSrc.fortifyMaxLevel; level++) {
			CharacterParameter characterParameter = characterParameterBuilder.BuildParameter((CharacterParameter)characterParameterSrc.Clone(), level);

			parameters.Add(characterParameter);
		}

		return parameters;
	}
	public bool Execute (string characterID, int targetLevel){
		DebugLogger.Log("Enhance Execute :" + characterID + " " + targetLevel);
		try {
			CharacterParameterMst characterParameterMst = CharacterParameterMst.GetInstance();

			// Requests only the ID and max-level fields of the level-1 row.
			int maxLevel = characterParameterMst.GetParameter (characterID, 1
			                                                   , new string[]{ CharacterParameterMst.CHARACTER_ID
			                                                   , CharacterParameterMst.FORTIFY_MAX_LEVEL }).fortifyMaxLevel;
			// This failure, like short energy, is thrown and caught below, so the caller just sees
			// false.
			if (targetLevel > maxLevel) throw new Exception ("Over max level");

			UserCharacterStatus userCharacterStatus = UserCharacterStatus.GetInstance();
			CharacterStatus characterStatus = userCharacterStatus.GetStatus(characterID);

			int sourceLevel = characterStatus.fortifyLevel;

			int requiredEnergy = RequiredEnergy(characterID, sourceLevel, targetLevel);

			int energy = UserData.GetInstance().GetEnergy();

			// Both checks run before the level or the energy is changed.
			if (energy < requiredEnergy) throw new Exception ("Short of energy");
	
			// Passes the level difference, not the target. For example, going from 4 to 7 passes
			// 3.
			userCharacterStatus.UpdateEnhanceLevel(characterID, targetLevel - sourceLevel);
			UserData.GetInstance().AddEnergy(-requiredEnergy);

			FiveRocksManager fiveRocksManager = FiveRocksManager.GetInstance();
			fiveRocksManager.TrackEvent("LevelUp", "LevelUp", string.Empty, fiveRocksManager.GetUserLastPlayStage());
			fiveRocksManager.TrackEvent("LevelUp", "LevelUp(MAS)", string.Empty, fiveRocksManager.GetStageProgressString());
			
			// The request runs as a coroutine on this component and its result is not checked.
			// True is returned before it completes.
			StartCoroutine(WriteLog(requiredEnergy, characterID));

			return true;
		} catch (Exception e) {
			DebugLogger.LogError(e.ToString());
			return false;
		}
	}
	
	public int RequiredEnergy (string characterID, int sourceLevel, int targetLevel){
		int requiredEnergy = 0;

		CharacterParameterMst characterParameterMst = CharacterParameterMst.GetInstance();
		CharacterParameterBuilder characterParameterBuilder = CharacterParameterBuilder.GetInstance();
		
		string[] fields = {
			CharacterParameterMst.CHARACTER_ID,
			CharacterParameterMst.FORTIFY_ENERGY,
			CharacterParameterMst.FORTIFY_MAX_LEVEL,
			CharacterParameterMst.BUILD_RATIO_TYPE
		};
		CharacterParameter characterParameterSrc = characterParameterMst.GetParameter(characterID, 1, fields);
		
		// Adds the cost of leaving each level from sourceLevel to targetLevel - 1. For example, 2
		// to 5 sums fortifyEnergy built for levels 2, 3 and 4. A target at or below the source
		// gives 0.
		for (int level = sourceLevel; level < targetLevel; level++) {
			CharacterParameter characterParameter = characterParameterBuilder.BuildParameter((CharacterParameter)characterParameterSrc.Clone(), level);

			requiredEnergy += characterParameter.fortifyEnergy;
		}
		
		return requiredEnergy;
	}
	public List<CharacterStatusParameter> GetTutorialCharacters(){
		List<CharacterStatusParameter> list = new List<CharacterStatusParameter>();
		string[] tutorialCharacters = {"11000101", "11000301", "11000901", "11001501"};
		foreach (string tutorialCharacter in tutorialCharacters) {
			CharacterStatus tutorialCharacterStatus = new CharacterStatus();
			tutorialCharacterStatus.fortifyLevel = 1;
			// The first listed character gets a count of 2 and the others get 1.
			tutorialCharacterStatus.characterCount = tutorialCharacter == "11000101" ? 2 : 1;
			CharacterParameterMst characterParameterMst = CharacterParameterMst.GetInstance();
			CharacterParameter characterParameterBefore = characterParameterMst.GetParameter(tutorialCharacter, 1);
			CharacterStatusParameter tutorialCharacterParameter = new CharacterStatusParameter(tutorialCharacterStatus, characterParameterBefore);
			list.Add(tutorialCharacterParameter);
		}
		return list;
	}

	/// <summary>
	/// Pairs with GetTutorialStatusParamAfter: the same character at level 1 here and at level 10
	/// there, giving a before and after view.
	/// </summary>
	public CharacterStatusParameter GetTutorialStatusParamBefore (){
		CharacterStatus tutorialCharacterStatus = new CharacterStatus();
		tutorialCharacterStatus.fortifyLevel = 1;
		tutorialCharacterStatus.characterCount = 1;
		CharacterParameterMst characterParameterMst = CharacterParameterMst.GetInstance();
		CharacterParameter characterParameterBefore = characterParameterMst.GetParameter("11000301", 1);
		return new CharacterStatusParameter(tutorialCharacterStatus, characterParameterBefore);
	}
	
	public CharacterStatusParameter GetTutorialStatusParamAfter (){
		CharacterStatus tutorialCharacterStatus = new CharacterStatus();
		tutorialCharacterStatus.fortifyLevel = 10;
		tutorialCharacterStatus.characterCount = 1;
		CharacterParameterMst characterParameterMst = CharacterParameterMst.GetInstance();
		// Despite its name, this variable holds the level-10 parameters.
		CharacterParameter characterParameterBefore = characterParameterMst.GetParameter("11000301", 10);
		return new CharacterStatusParameter(tutorialCharacterStatus, characterParameterBefore);
	}

	private IEnumerator WriteLog(int argConsumeEnergy, string argGetSoldier)
	{
		WWW www = CommonWebAPI.EnhancementWriteLog(argConsumeEnergy, argGetSoldier);
		// Waits until the request finishes, then ends without reading the response.
		yield return www;
	}
}
