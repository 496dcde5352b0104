/*
 * Exercises the button, toggle, screen-space, slide-menu, mouse, event-relay and debug components
 * frame by frame through Host. Buttons are built inactive and configured before activation.
 * Displays are NoToggleRenderer objects with their own MeshRenderer, and Shown turns any set of
 * renderers into a string of 1 for enabled and 0 for disabled, so one assert checks several
 * displays at once. Hover state is read from the button's private mIsInputOver by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GuiTests : TestBase
{
	/// <summary>
	/// A field name that does not match makes GetField give null and GetValue throw.
	/// </summary>
	private static bool IsInputOver(NoButton inButton)
	{
		return (bool)typeof(NoButton).GetField("mIsInputOver", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(inButton);
	}

	private static NoToggleRenderer Display(string inName)
	{
		NoToggleRenderer aDisplay = Add<NoToggleRenderer>(inName);
		// Shown reads renderer.enabled, so every display needs a MeshRenderer of its own.
		aDisplay.gameObject.AddComponent<MeshRenderer>();
		return aDisplay;
	}

	// A 1x1 button in mode kOn, set up before its Awake as the inspector would.
	private static NoButton Button(Vector3 inPos = default(Vector3), Action<NoButton> inSetup = null)
	{
		GameObject aObject = new GameObject("Button");
		// Inactive while collider, button and setup are added, so Awake runs only at
		// SetActive(true) below, after inSetup has filled the fields.
		aObject.SetActive(false);
		aObject.transform.position = inPos;
		// The collider is the hit area; the genuine-check test disables it to keep a button from
		// triggering.
		aObject.AddComponent<BoxCollider2D>();
		NoButton aButton = aObject.AddComponent<NoButton>();
		aButton.mMode = NoButton.DisplayMode.kOn;
		if (inSetup != null) inSetup(aButton);
		aObject.SetActive(true);
		return aButton;
	}

	private static string Shown(params Component[] inDisplays)
	{
		string aShown = "";
		// For example an enabled then a disabled renderer give "10"; no arguments give an empty
		// string.
		foreach (Component aDisplay in inDisplays) aShown += aDisplay.renderer.enabled ? "1" : "0";
		return aShown;
	}

	[Fact]
	public void PressTriggersOnceFlipsToggleAndClearsHover()
	{
		Add<NoGameManager>("Manager");
		Add<NoMouse>("Mouse");
		NoToggleRenderer aOn = Display("On"), aOff = Display("Off");
		int aCount = 0;
		NoButton aButton = Button(new Vector3(100, 100, 0), b => { b.mIsClickOnDown = b.mIsToggle = true; b.mOnDisplay = aOn; b.mOffDisplay = aOff; b.HandleButtonTriggered += () => aCount++; });
		Host.Step(0.1f);
		Assert.Equal(0, aCount);
		Host.SetMousePosition(new Vector3(99.8f, 99.8f, 0));
		Host.Step(0.1f);
		Host.Step(0.1f);
		// Two frames pass after the pointer moves onto the button before the count reaches one;
		// the toggle then shows the on display and hides the off one.
		Assert.Equal(1, aCount);
		Assert.Equal("10", Shown(aOn, aOff));
		Assert.True(IsInputOver(aButton));
		// The hover flag seen after the trigger is cleared by the next frame.
		Host.Step(0.1f);
		Assert.False(IsInputOver(aButton));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GameMessageTriggersEnabledButtons()
	{
		NoGameManager aManager = Add<NoGameManager>("Manager");
		int aCount = 0;
		NoButton[] aButtons = { Button(), Button(), Button(), Button(), Button() };
		foreach (NoButton aButton in aButtons) aButton.HandleButtonTriggered += () => aCount++;
		aButtons[2].SetMode(NoButton.DisplayMode.kDisabled);
		aButtons[3].enabled = false;
		aButtons[4].gameObject.SetActive(false);
		aManager.FireGameMessage("Go");
		// Only the first two count: a kDisabled mode, a disabled component and an inactive object
		// each keep their button from triggering.
		Assert.Equal(2, aCount);
	}

	[Fact]
	public void HoverTriggersOnceAndGenuineCheckUsesCollider()
	{
		Add<NoGameManager>("Manager");
		Add<NoMouse>("Mouse");
		Add<Camera>("Camera").gameObject.AddComponent<NoScreenSpaceCamera>();
		string aLog = "";
		// Expected log, traced: the plain handler adds t, the ref handler the name Button, the
		// position handler the F1 string of (1, 1, 0); the genuine-check button adds nothing with
		// its collider off, and the click-on-down one adds down once in three frames.
		Button(new Vector3(1, 1, 0), b => { b.HandleButtonTriggered += () => aLog += "t"; b.HandleButtonTriggeredRef += r => aLog += r.name; b.HandleButtonTriggeredPos += p => aLog += p; });
		Button(new Vector3(1, 1, 0), b => { b.mIsGenuineCheck = true; b.HandleButtonTriggered += () => aLog += "genuine"; }).collider2D.enabled = false;
		// A click-on-down button is tested by one pointer path a frame, so a resting pointer triggers it once.
		Button(new Vector3(1, 1, 0), b => { b.mIsClickOnDown = true; b.HandleButtonTriggered += () => aLog += "down"; });
		Host.SetMousePosition(new Vector3(544, 384, 0));
		Host.Step(3, 1f / 30f);
		Assert.Equal("tButton(1.0, 1.0, 0.0)down", aLog);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ModeAndToggleUpdateDisplays()
	{
		Add<NoGameManager>("Manager");
		NoToggleRenderer aOn = Display("On"), aOff = Display("Off"), aOver = Display("Over"), aDisabled = Display("Disabled");
		int aChanges = 0;
		NoButton aButton = Button(inSetup: b => { b.mIsToggle = true; b.mOnDisplay = aOn; b.mOffDisplay = aOff; b.mOverDisplay = aOver; b.mDisabledDisplay = aDisabled; b.HandleModeChanged += m => aChanges++; });
		Host.Step();
		// After the first step the button holds two child copies, read as its children 0 and 1;
		// the first sits at its origin.
		Transform aCopyOn = aButton.transform.GetChild(0), aCopyOff = aButton.transform.GetChild(1);
		Assert.Equal(2, aButton.transform.childCount);
		Assert.Equal(Vector3.zero, aCopyOn.localPosition);
		aButton.SetMode(NoButton.DisplayMode.kDisabled);
		aButton.SetMode(NoButton.DisplayMode.kDisabled);
		// Setting the same mode twice raises HandleModeChanged only once.
		Assert.Equal(1, aChanges);
		// Traced left to right: on 0, off 1, over 0, disabled 1, and both copies 1.
		Assert.Equal("010111", Shown(aOn, aOff, aOver, aDisabled, aCopyOn, aCopyOff));
		aButton.SetMode(NoButton.DisplayMode.kOn);
		aButton.SetToggle(true);
		// With mode kOn and the toggle on, only the original on display shows; the copies are
		// hidden too.
		Assert.Equal("100000", Shown(aOn, aOff, aOver, aDisabled, aCopyOn, aCopyOff));
		Assert.Equal(2, aChanges);
	}

	[Fact]
	public void ToggleRendererAndActive()
	{
		NoToggleRenderer aSelf = Display("Self");
		GameObject aParent = new GameObject("Parent");
		MeshRenderer aChild = Add<MeshRenderer>("Child", aParent);
		MeshRenderer aGrand = Add<MeshRenderer>("GrandChild", aChild.gameObject);
		// Toggles the renderers of the parent's children, the grandchild included, and starts on.
		NoToggleRenderer aAll = aParent.AddComponent<NoToggleRenderer>();
		aAll.mAreChildrenToggled = aAll.mIsOn = true;
		NoToggleActive aActive = aChild.gameObject.AddComponent<NoToggleActive>(), aChildren = aParent.AddComponent<NoToggleActive>();
		aChildren.mAreChildrenToggled = true;
		Host.Step();
		// Each state is the self, child and grandchild renderer flags, then whether the child
		// object is active.
		Func<string> aState = () => Shown(aSelf, aChild, aGrand) + (aChild.gameObject.activeSelf ? "1" : "0");
		string aStates = aState();
		foreach (Action aCall in new Action[] { aSelf.SetRenderersOn, aAll.SetRenderersOff, aSelf.SetRenderersOff, aAll.SetRenderersOn, aSelf.SetToggleRenderers, aAll.SetToggleRenderers,
			aActive.SetActiveOff, aActive.SetToggleActive, aChildren.SetToggleActive, aChildren.SetActiveOn, aChildren.SetActiveOff, aActive.SetActiveOn })
		{
			aCall();
			aStates += " " + aState();
		}
		// Traced: aAll.SetRenderersOff turns child and grandchild off (1001), SetToggleActive on
		// the deactivated child's own component brings it back (1000 to 1001), and the parent's
		// toggler flips the child's active state the same way.
		Assert.Equal("0111 1111 1001 0001 0111 1111 1001 1000 1001 1000 1001 1000 1001", aStates);
	}

	[Fact]
	public void ScreenSpaceCameraAndItsUsers()
	{
		Camera aCamera = Add<Camera>("Camera");
		aCamera.transform.position = new Vector3(10, 0, -10);
		NoScreenSpaceCamera aSpace = aCamera.gameObject.AddComponent<NoScreenSpaceCamera>();
		// Adding NoScreenSpaceCamera places the camera under a parent object named CameraParent.
		Assert.Equal("CameraParent", aCamera.transform.parent.name);
		aSpace.mDebugResolution = NoScreenSpaceCamera.DebugResolution.k768x1024;
		aSpace.SetDebugAspectRatio();
		Assert.Equal(0.75f, aSpace.aspectRatioWidth);
		Vector3 aWorld = Vector3.zero;
		NoScreenSpaceCamera.OnMouseWorldPos aListener = p => aWorld = p[0];
		NoScreenSpaceCamera.HandleMouseWorldPos += aListener;
		Add<NoMouse>("Mouse");
		GameObject aParent = new GameObject("Parent");
		aParent.transform.position = new Vector3(1, 2, 0);
		NoScreenSpace aLabel = Add<NoScreenSpace>("Label", aParent);
		aLabel.transform.localPosition = new Vector3(3, 0, 0);
		NoScreenSpaceSlicedSprite aSprite = Add<NoScreenSpaceSlicedSprite>("Sprite");
		aSprite.mIsXScreen = aSprite.mIsYScreen = true;
		Host.SetMousePosition(new Vector3(544, 320, 0));
		Host.Step();
		Assert.Equal(new Vector3(11, 0, -10), aWorld);
		// (4, 2, 0) is the parent's (1, 2, 0) plus the label's own (3, 0, 0), now held as its
		// local position.
		Assert.Equal(new Vector3(4, 2, 0), aLabel.transform.localPosition);
		Assert.Equal(new Vector2(960, 640), aSprite.GetComponent<tk2dSlicedSprite>().dimensions);
		aLabel.SetPos(new Vector3(0, 5, -10));
		// SetPos on a screen-space object moves the camera itself to the given point.
		Assert.Equal(new Vector3(0, 5, -10), aCamera.transform.position);
		UnityEngine.Object.Destroy(aCamera.gameObject);
		Host.Step();
		aWorld = Vector3.zero;
		Host.Step();
		NoScreenSpaceCamera.HandleMouseWorldPos -= aListener;
		// The first step after Destroy lets the camera go; with aWorld cleared, the next step
		// leaves it zero, so no position is reported without the camera.
		Assert.Equal(Vector3.zero, aWorld);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SlideMenuSetsUpItsItems()
	{
		Add<Camera>("Camera");
		NoSlideMenu aMenu = Add<NoSlideMenu>("Menu");
		aMenu.mMenuName = "Main";
		aMenu.mButtons = new NoButton[3];
		aMenu.mInitialButton = 1;
		aMenu.mTransitionTime = 1;
		var aItems = new List<NoSlideMenuItem>();
		foreach (string aName in new[] { "Main", "Main", "Main", "Other" })
		{
			NoSlideMenuItem aItem = Add<NoSlideMenuItem>(aName);
			aItem.mMenuName = aName;
			// Items 1 to 3 belong to Main and item 4 to Other; mButtons holds three empty slots.
			aItem.mItemNumber = aItems.Count + 1;
			aItem.transform.position = new Vector3(100, 0, 0);
			aItems.Add(aItem);
		}
		Host.Step();
		Func<int, float> X = i => aItems[i].transform.position.x;
		// After one step the three Main items sit at x 7.5, -7.5 and 0, and the Other item keeps
		// 100.
		Assert.Equal(new[] { 7.5f, -7.5f, 0f, 100f }, new[] { X(0), X(1), X(2), X(3) });
		aItems[0].transform.position = Vector3.zero;
		aMenu.SetMenuOn();
		Assert.Equal(7.5f, X(0));
		aItems[0].SendMessage("OnSlideMenuRight");
		aItems[1].SendMessage("OnSlideMenuLeft");
		Host.Step(5, 0.1f);
		// Halfway through the one-second transition both items are past ±8; after 1.1 s they rest
		// at swapped places, -7.5 and 7.5.
		Assert.True(X(0) < -8 && X(1) > 8);
		Host.Step(6, 0.1f);
		Assert.Equal(new[] { -7.5f, 7.5f }, new[] { X(0), X(1) });
		Assert.Empty(Host.Errors);
	}

	private static Touch Finger(int inId, TouchPhase inPhase)
	{
		// The touch's x position equals its finger id, so the handlers log which finger they saw.
		return new Touch { fingerId = inId, position = new Vector2(inId, 0), phase = inPhase };
	}

	[Fact]
	public void MouseReportsInputAndStaysSingle()
	{
		NoMouse.Create();
		string aLog = "";
		NoMouse.HandleMousePosition += p => aLog += "p";
		NoMouse.HandleMouse0Down += () => aLog += "D";
		NoMouse.HandleMouse0Up += () => aLog += "U";
		NoMouse.HandleTouchDown += p => aLog += "d" + p.x;
		NoMouse.HandleTouchUp += p => aLog += "u" + p.x;
		NoMouse.Create();
		Host.Step();
		// The second Create adds no second child under _No.
		Assert.Equal(1, GameObject.Find("_No").transform.childCount);
		Host.SetMouseButton(0, true);
		Host.SetTouches(Finger(1, TouchPhase.Began), Finger(2, TouchPhase.Began));
		Host.Step(2, 0.1f);
		Host.SetMouseButton(0, false);
		Host.SetTouches(Finger(1, TouchPhase.Ended));
		Host.Step(2, 0.1f);
		Host.SetTouches(Finger(2, TouchPhase.Canceled));
		Host.Step();
		Host.SetTouches(Finger(2, TouchPhase.Began));
		Host.Step();
		// A held button or touch reports its down once, a canceled touch reports an up like an
		// ended one (u2), and finger 2 can begin again afterwards.
		Assert.Equal("pppDd1d2ppUu1ppu2pd2", aLog);
	}

	[Fact]
	public void EventsReachEverySubscriber()
	{
		NoGameManager aMan = Add<NoGameManager>("Manager");
		NoCollisionEvent aEvents = Add<NoCollisionEvent>("Body");
		GameObject aGo = aEvents.gameObject;
		NoAnimEventListener aAnim = aGo.AddComponent<NoAnimEventListener>();
		BoxCollider aBox = aGo.AddComponent<BoxCollider>();
		Collision aHit = new Collision(aBox);
		var aSeen = new List<object>();
		// Records the argument only when the event names aGo, else null, so a wrong object shows
		// up as null in the expected list.
		void Seen(GameObject inGo, object inArg) { aSeen.Add(inGo == aGo ? inArg : null); }
		NoGameManager.OnCollision aOnHit = Seen;
		NoGameManager.OnTrigger aOnBox = Seen;
		NoGameManager.OnGameMessage aOnMessage = aSeen.Add;
		// Each delegate is combined with itself, so every manager event calls its handler twice:
		// the expected list holds aArgs twice and aHit and aBox six times each.
		aOnHit += aOnHit; aOnBox += aOnBox; aOnMessage += aOnMessage;
		aMan.HandleGameMessage += aOnMessage;
		aMan.HandleCollisionEnter += aOnHit; aMan.HandleCollisionExit += aOnHit; aMan.HandleCollisionStay += aOnHit;
		aMan.HandleTriggerEnter += aOnBox; aMan.HandleTriggerExit += aOnBox; aMan.HandleTriggerStay += aOnBox;
		aMan.HandleFini += () => aSeen.Add("fini");
		object[] aArgs = { "Go", 1 };
		aMan.FireGameMessage(aArgs);
		aMan.FireCollisionEnter(aGo, aHit); aMan.FireCollisionExit(aGo, aHit); aMan.FireCollisionStay(aGo, aHit);
		aMan.FireTriggerEnter(aGo, aBox); aMan.FireTriggerExit(aGo, aBox); aMan.FireTriggerStay(aGo, aBox);
		UnityEngine.Object.Destroy(aMan.gameObject);
		// Destroying the manager raises HandleFini once the step processes the destroy.
		Host.Step();

		aEvents.HandleCollisionEnter += Seen; aEvents.HandleCollisionExit += Seen; aEvents.HandleCollisionStay += Seen;
		aEvents.HandleTriggerEnter += Seen; aEvents.HandleTriggerExit += Seen; aEvents.HandleTriggerStay += Seen;
		aAnim.HandleAnimEvent += () => aSeen.Add("event");
		aAnim.HandleAnimEventInt += i => aSeen.Add(i);
		aAnim.HandleAnimEventFloat += f => aSeen.Add(f);
		aAnim.HandleAnimEventString += aSeen.Add;
		aAnim.HandleAnimEventObject += aSeen.Add;
		foreach (string aKind in new[] { "Enter", "Exit", "Stay" })
		{
			aEvents.SendMessage("OnCollision" + aKind, aHit);
			aEvents.SendMessage("OnTrigger" + aKind, aBox);
		}
		aEvents.SendMessage("OnAnimationEvent");
		aEvents.SendMessage("OnAnimationEventInt", 3);
		aEvents.SendMessage("OnAnimationEventFloat", 2.5f);
		aEvents.SendMessage("OnAnimationEventString", "text");
		aEvents.SendMessage("OnAnimationEventObject", aBox);
		// The component events have one subscriber each, so the second half alternates aHit and
		// aBox once per kind, then the five animation events in order.
		Assert.Equal(new object[] { aArgs, aArgs, aHit, aHit, aHit, aHit, aHit, aHit, aBox, aBox, aBox, aBox, aBox, aBox, "fini",
			aHit, aBox, aHit, aBox, aHit, aBox, "event", 3, 2.5f, "text", aBox }, aSeen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TextTiltAndDebugRun()
	{
		NoDynamicTextMesh aText = Add<NoDynamicTextMesh>("Text");
		aText.SetText("123");
		Assert.Equal("123", aText.GetComponent<tk2dTextMesh>().committedText);
		Add<NoTilt>("Tilt");
		Host.SetAcceleration(new Vector3(0, -1, 0));
		Host.Step();
		// The tilt component logs the acceleration in the F1 form of Vector3.ToString.
		Assert.Contains("(0.0, -1.0, 0.0)", Host.Logs);
		NoDebug.Log("a", 1, "b");
		// Log joins its arguments with no separator.
		Assert.Equal("a1b", Host.Logs[Host.Logs.Count - 1]);
		NoDebug.GuiBox(10, 10, "Box");
		NoDebug.DrawLocator(aText.transform, 1, Color.red);
		NoDebug.DrawTrajectory(Vector3.zero, Vector3.one, 1, Physics.gravity, Color.white, true, 1, Color.red, 0.1f);
		Assert.Equal(0f, NoDebug.sTrajectoryTime);
		Assert.Empty(Host.Errors);
	}
}
