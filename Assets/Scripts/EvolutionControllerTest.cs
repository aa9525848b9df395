/*
 * Runs three evolution scenarios at Start for the character named by targetID. Each scenario logs
 * the counts of that character and of its next form, then calls EvolveController.Execute, then
 * logs the counts again. The first scenario sets the fortify level at the cap and gives one of
 * each material. The second sets it one below the cap and adds materials on top of the counts left
 * over. The third sets it at the cap but leaves out the last material. Any exception ends the run
 * and is logged.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EvolutionControllerTest : MonoBehaviour
{
	public string targetID;
	
	public EvolutionControllerTest()
	{
	}

	public virtual void Start()
	{
		// The encrypter is initialized before any user data is read. CloseAll is called both
		// before and after the test.
		Pkcs7Encrypter.Initialize();
		SqliteManager.GetInstance().CloseAll();
		
		TestEvolve();
		
		SqliteManager.GetInstance().CloseAll();
	}

	public virtual void TestEvolve()
	{
	    try
	    {
	      EvolveController controller = GetComponent<EvolveController>();
	      UserData userData = UserData.GetInstance();
	      userData.Init();
	      // Energy is written as a text column value. It is set high once, so the scenarios vary
	      // only the fortify level and the materials.
	      userData.UpdateColumn(UserData.ENERGY, "1000000");
	      UserCharacterStatus userCharacterStatus = UserCharacterStatus.GetInstance();
	      userCharacterStatus.Init();
	      CharacterParameterMst characterParameterMst = CharacterParameterMst.GetInstance();
	      // param supplies the fortify cap, the next form's id and the material list that all
	      // three scenarios use.
	      CharacterParameter param = characterParameterMst.GetParameter(targetID, 1);
	      userCharacterStatus.UpdateCharacterCount(targetID, 1);
	      userCharacterStatus.UpdateCharacterFortifyLevel(targetID, param.fortifyMaxLevel);
	      // The next form's count starts at 0, so a count above 0 after Execute shows that the
	      // evolution happened.
	      userCharacterStatus.UpdateCharacterCount(param.evolutionNextID, 0);
	      int i = 0;
	      string id = null;
	      // Each material is zeroed first, then incremented once per array entry. A material
	      // listed twice therefore ends at 2.
	      for (i = 0; i < param.evolutionMaterials.Length; i++)
	      {
	        id = param.evolutionMaterials[i];
	        userCharacterStatus.UpdateCharacterCount(id, 0);
	      }
	      for (i = 0; i < param.evolutionMaterials.Length; i++)
	      {
	        id = param.evolutionMaterials[i];
	        userCharacterStatus.AddCharacterCount(id, 1);
	      }
	      Debug.LogError("SUCCESS"); 
	      Debug.LogWarning(targetID + " : " + userCharacterStatus.GetStatus(targetID).characterCount.ToString());
	      Debug.LogWarning(param.evolutionNextID + ":" + userCharacterStatus.GetStatus(param.evolutionNextID).characterCount.ToString());
	      // A null or empty result from Execute is reported as a failure. The counts are logged in
	      // either case.
	      if (String.IsNullOrEmpty(controller.Execute(targetID))) Debug.LogError("Evolution Failed");
	      Debug.LogWarning(targetID + " : " + userCharacterStatus.GetStatus(targetID).characterCount.ToString());
	      Debug.LogWarning(param.evolutionNextID + ":" + userCharacterStatus.GetStatus(param.evolutionNextID).characterCount.ToString());
	      
	      // LogError is used here only as a section marker for the second scenario. The materials
	      // are not zeroed first, so each one gains 1 on whatever the first scenario left.
	      Debug.LogError("FAIL 1"); 
	      userCharacterStatus.UpdateCharacterCount(targetID, 1);
	      userCharacterStatus.UpdateCharacterFortifyLevel(targetID, param.fortifyMaxLevel - 1);
	      userCharacterStatus.UpdateCharacterCount(param.evolutionNextID, 0);
	      for (i = 0; i < param.evolutionMaterials.Length; i++)
	      {
	        id = param.evolutionMaterials[i];
	        userCharacterStatus.AddCharacterCount(id, 1);
	      }
	      Debug.LogWarning(targetID + " : " + userCharacterStatus.GetStatus(targetID).characterCount.ToString());
	      Debug.LogWarning(param.evolutionNextID + ":" + userCharacterStatus.GetStatus(param.evolutionNextID).characterCount.ToString());
	      if (String.IsNullOrEmpty(controller.Execute(targetID))) Debug.LogError("Evolution Failed");
	      Debug.LogWarning(targetID + " : " + userCharacterStatus.GetStatus(targetID).characterCount.ToString());
	      Debug.LogWarning(param.evolutionNextID + ":" + userCharacterStatus.GetStatus(param.evolutionNextID).characterCount.ToString());
	      
	      // Section marker for the third scenario, which puts the fortify level back at the cap.
	      Debug.LogError("FAIL 2"); 
	      userCharacterStatus.UpdateCharacterCount(targetID, 1);
	      userCharacterStatus.UpdateCharacterFortifyLevel(targetID, param.fortifyMaxLevel);
	      userCharacterStatus.UpdateCharacterCount(param.evolutionNextID, 0);
	      // The materials the second scenario left are zeroed first. Length - 1 leaves out the last
	      // material. With three materials, only the first two get one each. With no materials the
	      // loop does nothing.
	      for (i = 0; i < param.evolutionMaterials.Length; i++)
	      {
	        id = param.evolutionMaterials[i];
	        userCharacterStatus.UpdateCharacterCount(id, 0);
	      }
	      for (i = 0; i < param.evolutionMaterials.Length - 1; i++)
	      {
	        id = param.evolutionMaterials[i];
	        userCharacterStatus.AddCharacterCount(id, 1);
	      }
	      Debug.LogWarning(targetID + " : " + userCharacterStatus.GetStatus(targetID).characterCount.ToString());
	      Debug.LogWarning(param.evolutionNextID + ":" + userCharacterStatus.GetStatus(param.evolutionNextID).characterCount.ToString());
	      if (String.IsNullOrEmpty(controller.Execute(targetID))) Debug.LogError("Evolution Failed");
	      Debug.LogWarning(targetID + " : " + userCharacterStatus.GetStatus(targetID).characterCount.ToString());
	      Debug.LogWarning(param.evolutionNextID + ":" + userCharacterStatus.GetStatus(param.evolutionNextID).characterCount.ToString());
	    }
	    catch (Exception e)
	    {
	      // A null param or a missing EvolveController throws, which skips the remaining
	      // scenarios.
	      Debug.LogError(e.ToString());
	    }
	}
}
