using System;
using UnityEngine;
using Xunit;

// The UI widgets: buttons fed by iTouch, TextContent's line breaking, tk2d text styles, ContainerObject's walks.
public class WidgetTests : GameTest
{
	// An orthographic camera showing the 640x960 screen one unit a pixel, the screen's centre at the world's origin.
	static void MakeCamera()
	{
		GameObject go = new GameObject("Camera");
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 480f;
		go.transform.position = new Vector3(0f, 0f, -1000f);
	}

	static T MakeButton<T>(float x, float z) where T : Button
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
		go.transform.position = new Vector3(x, 0f, z);
		return go.AddComponent<T>();
	}

	static Vector2 At(float x) { return new Vector2(320f + x, 480f); }

	static void Finger(Vector2 position, TouchPhase phase)
	{
		Host.SetTouches(new Touch { position = position, phase = phase });
		Host.Step();
	}

	static void Tap(Vector2 down, Vector2 up)
	{
		Finger(down, TouchPhase.Began);
		Finger(up, TouchPhase.Ended);
	}

	[Fact]
	public void SingleButtonTapsOnFingerDownAndUpOverItWhileNotBlocked()
	{
		MakeCamera();
		SingleButton_Prefab button = MakeButton<SingleButton_Prefab>(0f, 0f);
		button.spriteTexture = button.gameObject.AddComponent<tk2dSprite>();
		int taps = 0;
		button.onTap += () => taps++;
		Host.Step();

		Tap(At(0f), At(10f));
		Assert.Equal(1, taps);
		Tap(At(200f), At(200f));	// beside it
		Tap(At(0f), At(200f));		// slid off before lifting
		Assert.Equal(1, taps);

		button.IsBlocked = true;
		Tap(At(0f), At(0f));
		Assert.Equal(1, taps);
		button.IsBlocked = false;
		Tap(At(0f), At(0f));
		Assert.Equal(2, taps);
	}

	[Fact]
	public void HeldFingerLongTapsInsteadOfTapping()
	{
		MakeCamera();
		TapButton button = MakeButton<TapButton>(0f, 0f);
		int taps = 0, longTaps = 0;
		button.onTap += () => taps++;
		button.onLongTap += () => longTaps++;
		button.enableLongTap = true;
		Host.Step();

		Host.SetMouse(At(0f), true);
		Host.Step((int)(iTouch.LONG_TAP_TIME / Time.deltaTime) + 2);
		Host.SetMouse(At(0f), false);
		Host.Step();
		Assert.Equal(new[] { 0, 1 }, new[] { taps, longTaps });

		Tap(At(0f), At(0f));
		Assert.Equal(new[] { 1, 1 }, new[] { taps, longTaps });
	}

	[Fact]
	public void TouchGoesThroughAPassThroughButtonOnly()
	{
		MakeCamera();
		TapButton front = MakeButton<TapButton>(0f, -10f);
		SingleButton_Prefab back = MakeButton<SingleButton_Prefab>(0f, 0f);
		int frontTaps = 0, backTaps = 0, downs = 0;
		front.onTap += () => frontTaps++;
		back.onTap += () => backTaps++;
		back.onFingerDown += position => downs++;
		Host.Step();

		front.passThrough = true;
		Tap(At(0f), At(0f));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { frontTaps, backTaps, downs });

		front.passThrough = false;
		Tap(At(0f), At(0f));
		Assert.Equal(new[] { 2, 1, 1 }, new[] { frontTaps, backTaps, downs });
	}

	// As ScrollMessage sets up its text (lineLength 440) and Register_NameInput_View cuts a name to Core.Config.nameLength.
	[Fact]
	public void TextContentBreaksLinesByLengthOrByWords()
	{
		GameObject go = new GameObject("Text");
		TextMesh textMesh = go.AddComponent<TextMesh>();
		textMesh.fontSize = 40;
		textMesh.characterSize = 10f;	// an em of 40: full-width characters 40 wide, others 20
		TextContent textContent = go.AddComponent<TextContent>();
		textContent.autoLineBreak = true;
		textContent.lineLength = 440f;

		textContent.Text = new string('字', 25);
		Assert.Equal(new string('字', 11) + "\n" + new string('字', 11) + "\n字字字", textMesh.text);
		Assert.Equal(3, textContent.lineNum);
		Assert.Equal(new string('字', 25), textContent.Text);

		string credits = "<b>Tower of Saviors</b> and game characters are trademarks";
		textContent.Text = credits;
		Assert.Equal("<b>Tower of Saviors</b> and g\name characters are tra\ndemarks", textMesh.text);
		textContent.forceBreakByWords = true;
		textContent.Text = credits;
		Assert.Equal("<b>Tower of Saviors</b> and\ngame characters are\ntrademarks", textMesh.text);

		textContent.Text = "OK";
		Assert.Equal(1, textContent.lineNum);
		textContent.SetColorText("OK", 255, 0, 0);
		Assert.Equal("<color=#FF0000FF>OK</color>", textMesh.text);
		Assert.Equal("OK", textContent.Text);

		Assert.Equal("Adventur", textContent.GetStringWithinLength("Adventurer", 170f));
		Assert.Equal("勇者勇者", textContent.GetStringWithinLength("勇者勇者勇者", 170f));
	}

	[Fact]
	public void TextFieldKeepsTheStyleItsTextMeshWasSetUpWith()
	{
		TextMeshController controller = new GameObject("Core").AddComponent<TextMeshController>();
		controller.styles = new[] { new TextMeshController.Style { textType = TextType.SOCIAL_CHAT, color = Color.red, scale = new Vector3(2f, 2f, 1f) } };
		controller.Setup();
		TextField_Prefab field = new GameObject("TextField").AddComponent<TextField_Prefab>();
		field.title_TM = field.gameObject.AddComponent<tk2dTextMesh>();
		field.title_TM.SetLineBreak(true, 10, true);
		field.title_TM.SetUpTextMesh("x", TextType.SOCIAL_CHAT);
		Assert.Equal(Vector3.one, field.title_TM.scale);

		field.SetUp("Bonus of the day: 字字字字字字");
		Assert.Equal(TextType.SOCIAL_CHAT, field.title_TM.textType);
		Assert.Equal(Color.red, field.title_TM.color);
		Assert.Equal(new Vector3(2f, 2f, 1f), field.title_TM.scale);
		Assert.Equal("Bonus of\nthe day:\n字字字字字\n字", field.title_TM.text);
	}

	[Fact]
	public void ContainerWalksInAndOutBetweenItsPositions()
	{
		Prefab_PowerUpClip container = new GameObject("Clip").AddComponent<Prefab_PowerUpClip>();
		container.ORIGIN_X = 960f;
		container.TARGET_X = 320f;
		bool walkedIn = false;

		float time = container.WalkIn(() => walkedIn = true);
		Host.Step((int)(time / Time.deltaTime) + 2);
		Assert.True(walkedIn);
		Assert.Equal(320f, container.transform.localPosition.x, 3);

		container.WalkOut(0.1f, 0f, 0f);
		Host.Step((int)(0.35f / Time.deltaTime) + 2);
		Assert.Equal(960f, container.transform.localPosition.x, 3);
	}
}
