/*
 * Gives one key-watching object per button, made on the first Get: kUp watches the up arrow and
 * kDown the down arrow. Each object's Update compares the key with its state from the last frame
 * and raises HandlePress when it has just gone down.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gamepad : MonoBehaviour 
{
	public enum Button
	{
		kDown,
		kUp
	};

	public delegate void OnPress();

	private static Dictionary<Button, Gamepad> sButtons = new Dictionary<Button, Gamepad>();

	public KeyCode mKey;

	private bool mIsDown;

	public event OnPress HandlePress;

	//--------------------------------Delegate functions-------------------------------
	private void Update() 
	{
		// Raised once on the frame the key goes down.
		bool aIsDown = Input.GetKey(mKey);
		if (aIsDown && !mIsDown && HandlePress != null)
			HandlePress();
		mIsDown = aIsDown;
	}
	//-------------------------------------------------------------------------------

	//--------------------------------Main Functions---------------------------------
	public static Gamepad Get(Button inButton)
	{
		Gamepad aGamepad;
		// A destroyed watcher compares equal to null, so Get makes a new one in its place.
		if (!sButtons.TryGetValue(inButton, out aGamepad) || aGamepad == null)
		{
			aGamepad = new GameObject("Gamepad_" + inButton).AddComponent<Gamepad>();
			aGamepad.mKey = inButton == Button.kUp ? KeyCode.UpArrow : KeyCode.DownArrow;
			sButtons[inButton] = aGamepad;
		}
		return aGamepad;
	}
	//-------------------------------------------------------------------------------
}
