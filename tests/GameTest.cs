// Test helper: each test starts from an empty scene at time 0, with the game's singletons made anew, its own persistent
// data folder and the console captured.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly TextWriter _console = Console.Out;
	protected readonly StringWriter output = new StringWriter();
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Player.Reset();
		SqliteManager.GetInstance().CloseAll();
		foreach (System.Type type in typeof(UserData).Assembly.GetTypes())
		{
			System.Reflection.FieldInfo instance = type.GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
			if (instance != null && !type.IsGenericTypeDefinition)
				instance.SetValue(null, null);
		}
		Language.SetLanguageObject(null);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
		Console.SetOut(TextWriter.Synchronized(output));
	}

	public virtual void Dispose()
	{
		Console.SetOut(_console);
		Player.Reset();
		if (Directory.Exists(dataPath))
			Directory.Delete(dataPath, true);
	}

	protected static GameObject Load(string prefab)
	{
		return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab));
	}

	/// <summary>Taps the active object at path, then runs a few frames.</summary>
	protected static void Tap(string path)
	{
		GameObject go = GameObject.Find(path);
		Assert.True(go != null, "no active " + path);
		Tap(go);
		Player.Run(0.2f);
	}

	protected static void Type(string path, string text)
	{
		GameObject.Find(path).GetComponent<UIInput>().text = text;
	}

	protected static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>A tap as NGUI's camera sends it to the collider at or under the object: press, a frame, release and click.</summary>
	protected static void Tap(GameObject go)
	{
		if (go.collider == null && go.GetComponentInChildren<BoxCollider>() != null)
			go = go.GetComponentInChildren<BoxCollider>().gameObject;
		Assert.True(go.collider == null || go.collider.enabled, go.name + " takes no taps");
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Player.Frame();
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Records the messages it receives, with the object that sent each.</summary>
public class Receiver : MonoBehaviour
{
	public System.Collections.Generic.List<string> received = new System.Collections.Generic.List<string>();

	void OnItemClick(GameObject go)
	{
		received.Add("click " + go.name);
	}

	void OnItemLongPress(GameObject go)
	{
		received.Add("long " + go.name);
	}

	void OnRepeat(GameObject go)
	{
		received.Add("repeat " + go.name);
	}
}
