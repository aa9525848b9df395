/*
 * At Start, initializes the encrypter and takes the RegularController on this GameObject, adding
 * one if none is present. It then logs every key and value that the controller's GetUnits returns.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RegularControllerTest : MonoBehaviour
{
	public RegularController regular;
	
	public RegularControllerTest()
	{
	}

	public virtual void Start()
	{
		Debug.LogError("Regular Controller Test");
		
		Pkcs7Encrypter.Initialize();
		regular = this.gameObject.GetComponent<RegularController>();
		if (regular == null) regular = this.gameObject.AddComponent<RegularController>();
		
		Test();
	}

	public virtual void Update()
	{
	}

	public virtual void Test()
	{
		Debug.LogError("Regular Controller Test");
		Dictionary<int, string> units = regular.GetUnits();
		foreach (int key in units.Keys)
		{
			Debug.LogError(key);
			Debug.LogError(units[key]);
		}
	}
}
