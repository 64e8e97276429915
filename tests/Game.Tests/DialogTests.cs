/*
 * Builds a minimal dialog scene in code (a camera, plus the prefab library's dialog box, text mesh
 * and button) and then drives a preset dialog through PopUpDialog with simulated touches.
 * MakeCamera must run before Tap, because Tap's screen mapping depends on that camera's centred,
 * one-unit-per-pixel view. MakeDialogPrefabs must run before Show, which builds the dialog from
 * the library's objects. ShopSocialJobTests reuses MakeText and MakeDialogPrefabs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Dialogs: what PresetDialog's builders carry, shown through PopUpDialog and answered with a touch.
public class DialogTests : GameTest
{
	// An orthographic camera showing the 640x960 screen one unit a pixel, the screen's centre at the world's origin.
	static void MakeCamera()
	{
		Camera camera = new GameObject("Camera").AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 480f;
		camera.transform.position = new Vector3(0f, 0f, -1000f);
	}

	/// <summary>
	/// Returns a bare object with a MeshRenderer, TextMesh and TextContent, used here for the
	/// dialog's text and the button's label.
	/// </summary>
	internal static GameObject MakeText(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<TextMesh>();
		go.AddComponent<TextContent>();
		return go;
	}

	// The scene content of Boot_Prefab_Library a dialog is made of (a box with its touch blocker, a text mesh, a
	// button), kept off screen.
	internal static void MakeDialogPrefabs()
	{
		Boot_Prefab_Library library = new GameObject("Boot_Prefab_Library").AddComponent<Boot_Prefab_Library>();
		Vector3 away = new Vector3(5000f, 5000f, 0f);

		library.Dialog = new GameObject("Dialog");
		library.Dialog.transform.position = away;
		PopUpDialog dialog = library.Dialog.AddComponent<PopUpDialog>();
		dialog.base_GO = new GameObject("Base");
		dialog.base_GO.transform.parent = library.Dialog.transform;
		dialog.base_GO.AddComponent<MeshRenderer>();
		dialog.base_GO.AddComponent<tk2dSlicedSprite>().dimensions = new Vector2(560f, 300f);
		GameObject blocker = new GameObject("Blocker");
		blocker.transform.parent = library.Dialog.transform;
		// Sits 100 units behind the box on z, and its collider covers the full 640x960 screen, so
		// it lies under everything the dialog shows.
		blocker.transform.localPosition = new Vector3(0f, 0f, 100f);
		blocker.AddComponent<BoxCollider>().size = new Vector3(640f, 960f, 1f);
		// Both library slots refer to the same dialog object.
		library.Dialog_Owl = library.Dialog;

		library.DialogTextMesh = MakeText("DialogTextMesh");
		library.DialogTextMesh.transform.position = away;

		library.SingleButton = new GameObject("SingleButton");
		library.SingleButton.transform.position = away;
		library.SingleButton.AddComponent<BoxCollider>().size = new Vector3(200f, 70f, 1f);
		SingleButton_Prefab button = library.SingleButton.AddComponent<SingleButton_Prefab>();
		button.spriteTexture = library.SingleButton.AddComponent<tk2dSprite>();
		button.spriteTexture.Collection = library.SingleButton.AddComponent<tk2dSpriteCollectionData>();
		GameObject label = MakeText("Label");
		label.transform.parent = library.SingleButton.transform;
		button.title_TM = label.GetComponent<TextMesh>();
	}

	static void Tap(Vector3 world)
	{
		// Unity's screen origin is the bottom-left corner, so world (0,0) maps to pixel (320,480);
		// a button at world (-100,-200) is tapped at (220,280).
		Vector2 at = new Vector2(320f + world.x, 480f + world.y);
		// A Began touch and then an Ended touch at the same point, each followed by a frame, make
		// one press and release.
		Host.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
		Host.Step();
		Host.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
		Host.Step();
	}

	[Fact]
	public void PresetDialogShowsWhatItsCallerGaveAndItsConfirmButtonRunsTheCallersAction()
	{
		MakeCamera();
		MakeDialogPrefabs();
		GameObject friendOption = new GameObject("Friend");
		friendOption.AddComponent<BoxCollider>().size = new Vector3(500f, 100f, 1f);
		int confirmed = 0, cancelled = 0;

		DialogBuilder builder = PresetDialog.Create.Social_Send_Friend_Request(friendOption, () => confirmed++, () => cancelled++);
		Assert.Equal("DIALOG_15", builder.Title);
		Assert.Null(builder.Message);
		Assert.Equal(new[] { "LABEL_OK", "LABEL_CANCEL" }, builder.Buttons.Select(b => b.label));
		Assert.Same(friendOption, builder.Prefabs.Single());

		builder.Show();
		Host.Step(20);	// it grows in over 0.25 s
		PopUpDialog dialog = PopUpDialog.instance;
		Assert.Equal("DIALOG_15", dialog.title_TM.text);
		Assert.Same(dialog.base_GO.transform, friendOption.transform.parent);
		SingleButton_Prefab[] buttons = dialog.GetComponentsInChildren<SingleButton_Prefab>();
		Assert.Equal(new[] { "LABEL_OK", "LABEL_CANCEL" }, buttons.Select(b => b.title_TM.text));

		// buttons[0] carries LABEL_OK, so this tap should run only the confirm action.
		Tap(buttons[0].transform.position);
		Host.Step(20);	// it shrinks away
		Assert.Equal(1, confirmed);
		Assert.Equal(0, cancelled);
		// This uses == rather than Assert.Null because Unity's overloaded equality treats a
		// destroyed object as null.
		Assert.True(PopUpDialog.instance == null);
	}
}
