/*
 * Tests input helpers by sending OnPress and OnClick messages and stepping the player loop: grid
 * items, repeat buttons, button sounds and a scroll view that follows orientation. A Receiver
 * records each message it gets as text, and sounds are counted from the output lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ButtonTests : GameTest
{
	/// <summary>
	/// Builds a panel with one item child and a separate receiver, and names the click and
	/// long-press messages. It then runs one frame before returning all three.
	/// </summary>
	static (GridItemMessage item, Receiver receiver, GameObject panel) GridItem()
	{
		GameObject panel = new GameObject("Panel");
		panel.AddComponent<UIPanel>();
		GameObject go = new GameObject("Item");
		go.transform.parent = panel.transform;
		GridItemMessage item = go.AddComponent<GridItemMessage>();
		Receiver receiver = new GameObject("Window").AddComponent<Receiver>();
		item.target = receiver.gameObject;
		item.clickFunctionName = "OnItemClick";
		item.longPressFunctionName = "OnItemLongPress";
		Player.Frame();
		return (item, receiver, panel);
	}

	[Fact]
	public void GridItemMessageSendsClickOrOneLongPress()
	{
		var (item, receiver, _) = GridItem();
		Tap(item.gameObject);
		Assert.Equal(new[] { "click Item" }, receiver.received);

		// Holding for three seconds sends one long press, and the release and click after it send
		// no extra click.
		item.SendMessage("OnPress", true);
		Player.Run(3f);
		item.SendMessage("OnPress", false);
		item.SendMessage("OnClick");
		Assert.Equal(new[] { "click Item", "long Item" }, receiver.received);
	}

	[Fact]
	public void GridItemMessageSendsNothingWhenThePanelScrolls()
	{
		var (item, receiver, panel) = GridItem();
		item.SendMessage("OnPress", true);
		Player.Frame();
		// Moving the panel one unit past scrollDistance during the press cancels both the long
		// press and the click.
		panel.transform.localPosition = new Vector3(0, item.scrollDistance + 1, 0);
		Player.Run(3f);
		item.SendMessage("OnPress", false);
		item.SendMessage("OnClick");
		Assert.Empty(receiver.received);
	}

	[Fact]
	public void RepeatButtonMessageSendsOnClickAndRepeatsWhileHeld()
	{
		Receiver receiver = new GameObject("Target").AddComponent<Receiver>();
		Receiver child = new GameObject("Child").AddComponent<Receiver>();
		child.transform.parent = receiver.transform;
		RepeatButtonMessage button = new GameObject("Button").AddComponent<RepeatButtonMessage>();
		button.target = receiver.gameObject;
		button.functionName = "OnRepeat";
		Tap(button.gameObject);
		Assert.Single(receiver.received);

		button.SendMessage("OnPress", true);
		// Nothing repeats before delayUntilRepeat. One step plus three repeat periods then gives 4
		// or 5 messages, the tap's one included, depending on how steps fall.
		Player.Run(button.delayUntilRepeat);
		Assert.Single(receiver.received);
		Player.Run(Player.Step + button.keyRepeat * 3);
		int held = receiver.received.Count;
		button.SendMessage("OnPress", false);
		button.SendMessage("OnClick");
		Player.Run(1f);
		Assert.InRange(held, 4, 5);
		// Once released, the button sends nothing more.
		Assert.Equal(held, receiver.received.Count);

		button.includeChildren = true;
		Tap(button.gameObject);
		Assert.Equal("repeat Button", child.received.Single());
	}

	[Fact]
	public void UIButtonSEPlaysOnItsTriggerOnly()
	{
		GameObject button = Load("WindowItems/UILabelButton").transform.Find("TextButton").gameObject;
		UIButtonSE se = button.GetComponent<UIButtonSE>();
		Tap(button);
		Assert.Equal(1, Sounds("Positive"));

		// Switched to play Negative on press, only the press sounds; the release and click add
		// nothing.
		se._trigger = UIButtonSE.Trigger.OnPress;
		se._type = UIButtonSE.Type.AudioName;
		se._audioName = "Negative";
		button.SendMessage("OnPress", true);
		Assert.Equal(1, Sounds("Negative"));
		button.SendMessage("OnPress", false);
		button.SendMessage("OnClick");
		Assert.Equal(1, Sounds("Negative"));
		Assert.Equal(1, Sounds("Positive"));
	}

	int Sounds(string clip)
	{
		return output.ToString().Split('\n').Count(l => l.Trim() == "Sound: " + clip);
	}

	[Fact]
	public void UIScrollViewMovesAndClipsForTheOrientation()
	{
		GameObject go = new GameObject("List");
		UIPanel panel = go.AddComponent<UIPanel>();
		UIScrollView view = go.AddComponent<UIScrollView>();
		view.ChangeOrientation(false);
		Assert.Equal(view.landscapePresentList, go.transform.localPosition);
		Assert.Equal(view.landscapeClipRange, panel.clipRange);
		view.ChangeOrientation(true);
		Assert.Equal(new Vector3(0, 140, 0), go.transform.localPosition);
		Assert.Equal(new Vector4(5, -105, 560, 600), panel.clipRange);
	}
}
