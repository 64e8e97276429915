/*
 * Lays out a 2D GUI in world space under an orthographic camera, inside a fixed-ratio area built
 * from a 640 by 960 ratio whose top edge Init puts at y = 0. Init measures the screen and camera
 * once and fills shared static bounds; FixedRatio or FreeRatio then fill slot 0 of a stack of
 * sub-group rectangles, and beginGroup, endGroup and endAllGroup push onto and pop from that
 * stack. Each add method turns fractional x, y, width and height (y counted down from the top)
 * into a world position inside the top sub-group, and lowers the shared depth counter so later
 * items get a smaller z within the current layer. Between start and end, it also records the new
 * object in the current GUIGroup and parents it there. GUIGroups live in an enabled array that
 * enable and disable keep packed by appending and swap-removal; the other helpers convert between
 * screen, GUI-camera and other-camera coordinates, move items between z layers and build masks
 * that catch taps.
 */
using UnityEngine;

/// <summary>
/// Static helpers that read and write fields inherited from GUILibObject, so every caller shares
/// one layout state: the current sub-group, depth, layer, shader and GUIGroup.
/// </summary>
public class GUILib : GUILibObject {
	/// <summary>
	/// Scale factors that addGO computes in its switch and then applies. They are static, so they
	/// keep their last values between calls.
	/// </summary>
	protected static float scaleByX;
	protected static float scaleByY;
	/// <summary>
	/// Color index used while addAutoAlignColorTKText parses a string. Each call resets it to 7,
	/// the index that the '/w' code also selects.
	/// </summary>
	private static int currentTextColor;
	/// <summary>
	/// Template that AddHText instantiates. It must be assigned before AddHText runs.
	/// </summary>
	public static Name_Prefab name_Prefab;
	/// <summary>
	/// The instance most recently made by AddHText.
	/// </summary>
	public static Name_Prefab tmpName_Prefab;
	public GUILib () {
	}
	/// <summary>
	/// Sets up the shared geometry from the current screen and this object's camera. It must run
	/// before any add, group or conversion method, because they all read the bounds, myT and
	/// guiCamera set here. The steps are ordered: the camera size may change for tall screens,
	/// FixedRatio then fixes the GUI area, and the whole-screen bounds are measured again with the
	/// new camera size before the pixel rectangle of the GUI area is worked out.
	/// </summary>
	public void Init () {
		wholeScreenWidthInPixel = UnityEngine.Screen.width;
		wholeScreenHeightInPixel = UnityEngine.Screen.height;
		
		detectGUIButton = GetComponent<DetectGUIButton> ();
		detectGUIButton1 = GetComponent<DetectGUIButton1>();
		detectGUIButton1.enabled = false;
		
		guiCamera = GetComponent<Camera> ();
			
		// The world height the orthographic camera shows is twice its orthographicSize. For
		// example, size 3 gives a whole-screen height of 6 units.
		doubleCameraSize = guiCamera.orthographicSize * 2;
		wholeScreenHeight = height = doubleCameraSize;
		wholeScreenHalfHeight = halfHeight = doubleCameraSize / 2;
		
		// Looks up two shaders by name. staticGUIShader is the default that FixedRatio and
		// endUseGUIShader bring back into currentGUIShader.
		staticGUIShader = currentGUIShader = UnityEngine.Shader.Find("Mitarix/Jem");
		pureColorShader = UnityEngine.Shader.Find("Mitarix/PureCover");
		
		// myT is static and is later used by FixedRatio and addGO to find the center of the GUI
		// area.
		myT = transform;
		myT.localRotation = Quaternion.Euler (0, 0, 0);
		
		// World width is the pixel aspect times the world height. For 1080 by 1920 pixels and a
		// height of 6, this gives 0.5625 * 6 = 3.375 units.
		wholeScreenWidth = wholeScreenWidthInPixel / wholeScreenHeightInPixel * doubleCameraSize;
		wholeScreenHalfWidth = wholeScreenWidth / 2;
		
		 // On screens at least 1.5 times taller than wide, the camera is resized so that its
		 // visible width equals two thirds of the old visible height. For 1080 by 1920 with a
		 // height of 6, the new size is 0.6666667 / 0.5625 * 3 ≈ 3.556, which shows 7.11 by 4
		 // units, so a 4 by 6 area built from the 640 by 960 ratio fits across.
		 if (wholeScreenHeight / wholeScreenWidth >= 1.5f) {
			guiCamera.orthographicSize = 0.6666667f / (wholeScreenWidthInPixel / wholeScreenHeightInPixel) * doubleCameraSize / 2;
		}

		widthRatio = 640;
		heightRatio = 960;
		// y = -halfHeight puts the top of the GUI area at y = 0, so top-down fractions become
		// negative y values. The x offset scales half the screen height by widthRatio /
		// heightRatio. z comes from cameraPos.
		myT.position = new Vector3(widthRatio / heightRatio * wholeScreenHeight / 2, -halfHeight, cameraPos.z);
		// These whole-screen edges are measured from the camera position, so at this point they
		// describe the camera view before any tall-screen resize.
		wholeScreenTop = myT.position.y + wholeScreenHalfHeight;
		wholeScreenBottom = myT.position.y - wholeScreenHalfHeight;
		wholeScreenLeft = myT.position.x - wholeScreenHalfWidth;
		wholeScreenRight = myT.position.x + wholeScreenHalfWidth;
		currentGUILayer = 10;
		// Factor that addText and addAutoAlignText multiply the measured TextMesh bound height by
		// before comparing it to a box. It depends on the prefab's lineSpacing, so textPrefab must
		// be assigned before Init.
		currentFontBoundSizeOffsetY = 0.3333333f / textPrefab.GetComponent<TextMesh>().lineSpacing;
		// FixedRatio needs myT's position and wholeScreenHeight, both set just above. It also
		// fills width and height, which the next two ratios read.
		FixedRatio (widthRatio, heightRatio);
		widthToHeight = width / height;
		heightToWidth = height / width;
		
		// Makes a full-area invisible button under the camera. Its collider is kept as
		// blockControlMaskC and left disabled, and its renderer is destroyed, so it draws nothing
		// and catches no ray until it is enabled.
		tmpT = addButton (0, 0, 1f, 1f);
		tmpT.parent = myT;
		blockControlMaskC = tmpT.collider;
		blockControlMaskC.enabled = false;
		Destroy (blockControlMaskC.renderer);

		// Repeats the same tall-screen test and measures the whole-screen bounds again from the
		// orthographicSize set earlier. For 1080 by 1920 this gives a height of about 7.11, a
		// width of 4 and the same center.
		if (wholeScreenHeight / wholeScreenWidth >= 1.5f) {
			doubleCameraSize = guiCamera.orthographicSize * 2;
			wholeScreenHeight = doubleCameraSize;
			wholeScreenHalfHeight = doubleCameraSize / 2;
			wholeScreenWidth = wholeScreenWidthInPixel / wholeScreenHeightInPixel * doubleCameraSize;
			wholeScreenHalfWidth = wholeScreenWidth / 2;
			wholeScreenTop = myT.position.y + wholeScreenHalfHeight;
			wholeScreenBottom = myT.position.y - wholeScreenHalfHeight;
			wholeScreenLeft = myT.position.x - wholeScreenHalfWidth;
			wholeScreenRight = myT.position.x + wholeScreenHalfWidth;
		}
		
		// Sets the camera viewport so that only a 640 by 960 shaped part of the screen is drawn,
		// centered. When the ratio is exactly 1.5, neither branch runs and the viewport stays as
		// it was.
		float ratio = 0f;
		ratio = (float)Screen.height / (float)Screen.width;
		// Screen wider than 2:3, so the viewport is narrowed. For 1536 by 2048 pixels, the scale
		// is 2048 / 960 ≈ 2.133, the width fraction is 640 * 2.133 / 1536 ≈ 0.889, and x = (1 -
		// 0.889) / 2 ≈ 0.056.
		if(ratio<1.5f){
			float scaleValue=Screen.height / 960f;
			float realWidthValue=640*scaleValue/Screen.width;
			camera.rect = new Rect((1f-realWidthValue)/2,0,realWidthValue,1);
		}else if(ratio>1.5f){
			float scaleValue=Screen.width/640f;
			float realHeightvalue=960*scaleValue/Screen.height;
			camera.rect = new Rect(0,(1f-realHeightvalue)/2,1,realHeightvalue);
		}
		    // The pixel size of the fixed GUI area is its share of the whole-screen world size
		    // times the whole-screen pixel size. The area is centered, so top and left are half of
		    // the leftover pixels.
		    widthInPixel = width / wholeScreenWidth * wholeScreenWidthInPixel;
		    heightInPixel = height / wholeScreenHeight * wholeScreenHeightInPixel;
		    
		    topInPixel = (wholeScreenHeightInPixel - heightInPixel) / 2;
		    leftInPixel = (wholeScreenWidthInPixel - widthInPixel) / 2;
		    bottomInPixel = topInPixel + heightInPixel;
		    rightInPixel = leftInPixel + widthInPixel;
			
		// These run after every derived value above, so the final orthographicSize of 3 and the
		// disabled camera do not change any of the stored bounds.
		GUILibObject.guiCamera.orthographicSize = 3;
		GUILibObject.guiCamera.enabled = false;
				
		DisableGUIButton ();
		
		// Depends on heightInPixel, which is computed just above, so it must stay after that
		// calculation.
		DetectGUIButton1.tapEnemyBottom = wholeScreenHeightInPixel - 0.295f * heightInPixel;
	}
	/// <summary>
	/// Makes the fixed-ratio area the root layout rectangle and writes it into slot 0 of the
	/// sub-group stack. Width is x / y times wholeScreenHeight, enlarged by 0.1 percent. For 640,
	/// 960 and a height of 6, width = 4.004 and halfWidth = 2.002. It also brings back the default
	/// GUI shader.
	/// </summary>
	public static void FixedRatio (float x, float y) {
		tmpSubGroupWidth[0] = subGroupWidth = width = x / y * wholeScreenHeight * 1.001f;
		tmpSubGroupHalfWidth[0] = subGroupHalfWidth = halfWidth = width / 2;
		tmpSubGroupHeight[0] = subGroupHeight = height;
		tmpSubGroupHalfHeight[0] = subGroupHalfHeight = halfHeight;
		// The edges are taken from myT's position, so they follow the camera placement made in
		// Init.
		tmpSubGroupTop[0] = subGroupTop = top = myT.position.y + halfHeight;
		tmpSubGroupBottom[0] = subGroupBottom = bottom = myT.position.y - halfHeight;
		tmpSubGroupLeft[0] = subGroupLeft = left = myT.position.x - halfWidth;
		tmpSubGroupRight[0] = subGroupRight = right = myT.position.x + halfWidth;
		currentGUIShader = staticGUIShader;
	}
	/// <summary>
	/// Makes the whole visible screen the root layout rectangle in slot 0. Unlike FixedRatio, it
	/// leaves currentGUIShader, height and halfHeight unchanged. Like FixedRatio, it does not reset
	/// tmpSubGroupCounter; endAllGroup does that.
	/// </summary>
	public static void FreeRatio () {
		tmpSubGroupWidth[0] = subGroupWidth = width = wholeScreenWidth;
		tmpSubGroupHalfWidth[0] = subGroupHalfWidth = halfWidth = wholeScreenHalfWidth;
		tmpSubGroupHeight[0] = subGroupHeight = wholeScreenHeight;
		tmpSubGroupHalfHeight[0] = subGroupHalfHeight = wholeScreenHalfHeight;
		tmpSubGroupTop[0] = subGroupTop = top = wholeScreenTop;
		tmpSubGroupBottom[0] = subGroupBottom = bottom = wholeScreenBottom;
		tmpSubGroupLeft[0] = subGroupLeft = left = wholeScreenLeft;
		tmpSubGroupRight[0] = subGroupRight = right = wholeScreenRight;
	}
	
	//addBackground
	public static Transform addBackground (Texture pic) {
		tmpGO = CreateRect.Create (GUILib.subGroupHalfWidth, GUILib.subGroupHalfHeight, pic);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		// x shifts the created quad by left minus subGroupLeft. y is built from the quad's z plus
		// subGroupTop minus top. z is set to +currentGUILayer * 2.
		tmpT.position = new Vector3 (tmpT.position.x + GUILib.left - GUILib.subGroupLeft,
			                         tmpT.position.z - GUILib.top + GUILib.subGroupTop,
			                         currentGUILayer * 2);
		// Between start and end, the object is stored at the group's next free slot and parented
		// under the group root. Parenting keeps the world position just set.
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}

	//addButton
	public static Transform addButton (float x, float y, float widthPercent, float heightPercent, Texture pic = null, VoidDelegateT buttonDownFunction = null, VoidDelegateT buttonUpFunction = null, VoidDelegateT buttonOverFunction = null) {
		// depth goes down once per added item, so within one layer each later item gets a smaller
		// z than the one before.
		depth -= depthPerGUIItem;
		// CreateRect.Create takes half extents. With a sub-group 4 wide and 6 high, widthPercent
		// 0.5 and heightPercent 0.1 give half extents of 1 and 0.3.
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, subGroupHeight * heightPercent / 2, pic);
		tmpMyGUIButton = tmpGO.AddComponent<GUI_Button> ();
		// Each handler is subscribed only when one is passed, so any mix of down, up and over
		// callbacks can be left out.
		if (buttonDownFunction != null) {
			tmpMyGUIButton.buttonDownEvent += buttonDownFunction;
		}
		if (buttonUpFunction != null) {
			tmpMyGUIButton.buttonUpEvent += buttonUpFunction;
		}
		if (buttonOverFunction != null) {
			tmpMyGUIButton.buttonOverEvent += buttonOverFunction;
		}
		// A trigger BoxCollider on layer 8 is what the GetGUIButton raycast hits. The kinematic
		// Rigidbody keeps the object from being moved by physics.
		tmpGO.AddComponent<BoxCollider>().isTrigger = true;
		tmpGO.AddComponent<Rigidbody> ().isKinematic = true;
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		// Center = top-left of the box plus half its size. With left 0, top 0, width 4, height 6,
		// x = 0.1, y = 0.2, w = 0.5, h = 0.1: x = 0.4 + 1 = 1.4 and y = -1.2 - 0.3 = -1.5. z =
		// depth - layer * 2, so layer 10 at depth -0.01 gives -20.01.
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	/// <summary>
	/// Square button variant: the height in world units equals widthPercent times the sub-group
	/// width. x and y stay fractions of the sub-group width and height.
	/// </summary>
	public static Transform addButton (float x, float y, float widthPercent, Texture pic = null, VoidDelegateT buttonDownFunction = null, VoidDelegateT buttonUpFunction = null, VoidDelegateT buttonOverFunction = null) {
		depth -= depthPerGUIItem;
		// This CreateRect.Create overload takes a single half extent, which here is used for both
		// sides.
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, pic);
		tmpMyGUIButton = tmpGO.AddComponent<GUI_Button> ();
		if (buttonDownFunction != null) {
			tmpMyGUIButton.buttonDownEvent += buttonDownFunction;
		}
		if (buttonUpFunction != null) {
			tmpMyGUIButton.buttonUpEvent += buttonUpFunction;
		}
		if (buttonOverFunction != null) {
			tmpMyGUIButton.buttonOverEvent += buttonOverFunction;
		}
		tmpGO.AddComponent<BoxCollider>().isTrigger = true;
		tmpGO.AddComponent<Rigidbody> ().isKinematic = true;
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		// The vertical center drops by half the square side, measured in width units, so the
		// square's top edge is at y * subGroupHeight below the sub-group top.
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	
	//addButtonRelateToWidth
	public static Transform addButtonRelateToWidth (float x, float y, float widthPercent, float heightPercent, Texture pic = null, VoidDelegateT buttonDownFunction = null, VoidDelegateT buttonUpFunction = null, VoidDelegateT buttonOverFunction = null) {
		depth -= depthPerGUIItem;
		// Both half extents come from subGroupWidth.
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, subGroupWidth * heightPercent / 2, pic);
		tmpMyGUIButton = tmpGO.AddComponent<GUI_Button> ();
		if (buttonDownFunction != null) {
			tmpMyGUIButton.buttonDownEvent += buttonDownFunction;
		}
		if (buttonUpFunction != null) {
			tmpMyGUIButton.buttonUpEvent += buttonUpFunction;
		}
		if (buttonOverFunction != null) {
			tmpMyGUIButton.buttonOverEvent += buttonOverFunction;
		}
		tmpGO.AddComponent<BoxCollider>().isTrigger = true;
		tmpGO.AddComponent<Rigidbody> ().isKinematic = true;
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupWidth - heightPercent * subGroupWidth / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	/// <summary>
	/// Square variant where y is also measured in sub-group widths.
	/// </summary>
	public static Transform addButtonRelateToWidth (float x, float y, float widthPercent, Texture pic = null, VoidDelegateT buttonDownFunction = null, VoidDelegateT buttonUpFunction = null, VoidDelegateT buttonOverFunction = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, pic);
		tmpMyGUIButton = tmpGO.AddComponent<GUI_Button> ();
		if (buttonDownFunction != null) {
			tmpMyGUIButton.buttonDownEvent += buttonDownFunction;
		}
		if (buttonUpFunction != null) {
			tmpMyGUIButton.buttonUpEvent += buttonUpFunction;
		}
		if (buttonOverFunction != null) {
			tmpMyGUIButton.buttonOverEvent += buttonOverFunction;
		}
		tmpGO.AddComponent<BoxCollider>().isTrigger = true;
		tmpGO.AddComponent<Rigidbody> ().isKinematic = true;
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupWidth - widthPercent * subGroupWidth / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	
	//addButtonRelateToWorldPos
	public static Transform addButtonRelateToWorldPos (float x, float y, float width, float height, Texture pic = null, VoidDelegateT buttonDownFunction = null, VoidDelegateT buttonUpFunction = null, VoidDelegateT buttonOverFunction = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (width / 2, height / 2, pic);
		tmpMyGUIButton = tmpGO.AddComponent<GUI_Button> ();
		if (buttonDownFunction != null) {
			tmpMyGUIButton.buttonDownEvent += buttonDownFunction;
		}
		if (buttonUpFunction != null) {
			tmpMyGUIButton.buttonUpEvent += buttonUpFunction;
		}
		if (buttonOverFunction != null) {
			tmpMyGUIButton.buttonOverEvent += buttonOverFunction;
		}
		tmpGO.AddComponent<BoxCollider>().isTrigger = true;
		tmpGO.AddComponent<Rigidbody> ().isKinematic = true;
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		// Center = top-left + half size. With x = 1, y = -2 and a size of 2 by 1, the center is
		// (2, -2.5).
		tmpT.position = new Vector3 (x + width / 2, y - height / 2, depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	
	//addButtonM
	public static Transform addButtonM (float x, float y, float widthPercent, float heightPercent, Material pic, VoidDelegateT buttonDownFunction = null, VoidDelegateT buttonUpFunction = null, VoidDelegateT buttonOverFunction = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, subGroupHeight * heightPercent / 2, pic);
		tmpMyGUIButton = tmpGO.AddComponent<GUI_Button> ();
		if (buttonDownFunction != null) {
			tmpMyGUIButton.buttonDownEvent += buttonDownFunction;
		}
		if (buttonUpFunction != null) {
			tmpMyGUIButton.buttonUpEvent += buttonUpFunction;
		}
		if (buttonOverFunction != null) {
			tmpMyGUIButton.buttonOverEvent += buttonOverFunction;
		}
		tmpGO.AddComponent<BoxCollider>().isTrigger = true;
		tmpGO.AddComponent<Rigidbody> ().isKinematic = true;
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	/// <summary>
	/// Square Material variant. The vertical offset y uses subGroupHeight, and the side uses
	/// subGroupWidth.
	/// </summary>
	public static Transform addButtonM (float x, float y, float widthPercent, Material pic, VoidDelegateT buttonDownFunction = null, VoidDelegateT buttonUpFunction = null, VoidDelegateT buttonOverFunction = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, pic);
		tmpMyGUIButton = tmpGO.AddComponent<GUI_Button> ();
		if (buttonDownFunction != null) {
			tmpMyGUIButton.buttonDownEvent += buttonDownFunction;
		}
		if (buttonUpFunction != null) {
			tmpMyGUIButton.buttonUpEvent += buttonUpFunction;
		}
		if (buttonOverFunction != null) {
			tmpMyGUIButton.buttonOverEvent += buttonOverFunction;
		}
		tmpGO.AddComponent<BoxCollider>().isTrigger = true;
		tmpGO.AddComponent<Rigidbody> ().isKinematic = true;
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	
	//addButtonMRelateToWidth
	public static Transform addButtonMRelateToWidth (float x, float y, float widthPercent, float heightPercent, Material pic, VoidDelegateT buttonDownFunction = null, VoidDelegateT buttonUpFunction = null, VoidDelegateT buttonOverFunction = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, subGroupWidth * heightPercent / 2, pic);
		tmpMyGUIButton = tmpGO.AddComponent<GUI_Button> ();
		if (buttonDownFunction != null) {
			tmpMyGUIButton.buttonDownEvent += buttonDownFunction;
		}
		if (buttonUpFunction != null) {
			tmpMyGUIButton.buttonUpEvent += buttonUpFunction;
		}
		if (buttonOverFunction != null) {
			tmpMyGUIButton.buttonOverEvent += buttonOverFunction;
		}
		tmpGO.AddComponent<BoxCollider>().isTrigger = true;
		tmpGO.AddComponent<Rigidbody> ().isKinematic = true;
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupWidth - heightPercent * subGroupWidth / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	/// <summary>
	/// Square Material variant with y measured in sub-group widths.
	/// </summary>
	public static Transform addButtonMRelateToWidth (float x, float y, float widthPercent, Material pic, VoidDelegateT buttonDownFunction = null, VoidDelegateT buttonUpFunction = null, VoidDelegateT buttonOverFunction = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, pic);
		tmpMyGUIButton = tmpGO.AddComponent<GUI_Button> ();
		if (buttonDownFunction != null) {
			tmpMyGUIButton.buttonDownEvent += buttonDownFunction;
		}
		if (buttonUpFunction != null) {
			tmpMyGUIButton.buttonUpEvent += buttonUpFunction;
		}
		if (buttonOverFunction != null) {
			tmpMyGUIButton.buttonOverEvent += buttonOverFunction;
		}
		tmpGO.AddComponent<BoxCollider>().isTrigger = true;
		tmpGO.AddComponent<Rigidbody> ().isKinematic = true;
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupWidth - widthPercent * subGroupWidth / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	
	//addButtonMRelateToWorldPos
	public static Transform addButtonMRelateToWorldPos (float x, float y, float width, float height, Material pic, VoidDelegateT buttonDownFunction = null, VoidDelegateT buttonUpFunction = null, VoidDelegateT buttonOverFunction = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (width / 2, height / 2, pic);
		tmpMyGUIButton = tmpGO.AddComponent<GUI_Button> ();
		if (buttonDownFunction != null) {
			tmpMyGUIButton.buttonDownEvent += buttonDownFunction;
		}
		if (buttonUpFunction != null) {
			tmpMyGUIButton.buttonUpEvent += buttonUpFunction;
		}
		if (buttonOverFunction != null) {
			tmpMyGUIButton.buttonOverEvent += buttonOverFunction;
		}
		tmpGO.AddComponent<BoxCollider>().isTrigger = true;
		tmpGO.AddComponent<Rigidbody> ().isKinematic = true;
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (x + width / 2, y - height / 2, depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	
	//addPic
	public static Transform addPic (float x, float y, float widthPercent, float heightPercent, Material material, Float4 UV) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, subGroupHeight * heightPercent / 2, material, UV);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	/// <summary>
	/// Square picture: the side is widthPercent of the sub-group width, and y is a fraction of the
	/// sub-group height.
	/// </summary>
	public static Transform addPic (float x, float y, float widthPercent, Material material, Float4 UV) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, material, UV);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	
	//addPicRelateToWidth
	public static Transform addPicRelateToWidth (float x, float y, float widthPercent, float heightPercent, Material material, Float4 UV) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, subGroupWidth * heightPercent / 2, material, UV);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupWidth - heightPercent * subGroupWidth / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	/// <summary>
	/// Square picture whose y and side are both measured in sub-group widths.
	/// </summary>
	public static Transform addPicRelateToWidth (float x, float y, float widthPercent, Material material, Float4 UV) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, material, UV);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupWidth - widthPercent * subGroupWidth / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	
	//addPicRelateToWorldPos
	public static Transform addPicRelateToWorldPos (float x, float y, float width, float height, Material material, Float4 UV) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (width / 2, height / 2, material, UV);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (x + width / 2, y - height / 2, depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}

	//addPicW
	public static Transform addPic (float x, float y, float widthPercent, float heightPercent, Texture pic = null, Float4 UV = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, subGroupHeight * heightPercent / 2, pic, UV);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	/// <summary>
	/// Square Texture picture: the side is widthPercent of the sub-group width.
	/// </summary>
	public static Transform addPic (float x, float y, float widthPercent, Texture pic = null, Float4 UV = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, pic, UV);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}

	//addPicRelateToWidth
	public static Transform addPicRelateToWidth (float x, float y, float widthPercent, float heightPercent, Texture pic = null, Float4 UV = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (GUILib.subGroupWidth * widthPercent / 2, GUILib.subGroupWidth * heightPercent / 2, pic, UV);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupWidth - heightPercent * subGroupWidth / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	/// <summary>
	/// Square Texture picture measured in sub-group widths.
	/// </summary>
	public static Transform addPicRelateToWidth (float x, float y, float widthPercent, Texture pic = null, Float4 UV = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (GUILib.subGroupWidth * widthPercent / 2, pic, UV);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupWidth - widthPercent * subGroupWidth / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}

	//addPicRelateToWorldPos
	public static Transform addPicRelateToWorldPos (float x, float y, float width, float height, Texture pic = null, Float4 UV = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (width / 2, height / 2, pic, UV);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (x + width / 2, y - height / 2, depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	
	//addGO
	public static Transform addGO (Transform gameObjectT) {
		depth -= depthPerGUIItem;
		gameObjectT.position = new Vector3 (myT.position.x, myT.position.y, depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = gameObjectT.gameObject;
			gameObjectT.parent = GUILib.currentGUIGroup.parentT;
		}
		return gameObjectT;
	}
	
	//addGO
	public static Transform addGO (float x, float y, float widthPercent, float heightPercent, Transform gameObjectT, ScaleMode scaleMode = ScaleMode.StretchToFill) {
		depth -= depthPerGUIItem;
		// If the object has no renderer, tmpBounds keeps whatever the previous call of this method
		// left in it.
		tmpR = gameObjectT.renderer;
		if (tmpR) {
			tmpBounds = gameObjectT.renderer.bounds;
		}
		tmpVector3 = tmpBounds.size;
		// ScaleToFit and StretchToFill are the only handled cases. Any other ScaleMode leaves
		// scaleByX and scaleByY at their previous values.
		switch (scaleMode) {
			case ScaleMode.ScaleToFit:
				// Uses the smaller of the two ratios on both axes, so the object keeps its aspect
				// and fits inside the box. For a box of 2 by 1 units and bounds of 4 by 4, 0.5 >
				// 0.25, so both scales are 0.25.
				if (widthPercent * subGroupWidth / tmpVector3.x >
				    heightPercent * subGroupHeight / tmpVector3.y) {
					scaleByX = scaleByY = subGroupHeight * heightPercent / tmpVector3.y;
				}else{
					scaleByX = scaleByY = subGroupWidth * widthPercent / tmpVector3.x;
				}
				break;
			
			// Each axis gets its own ratio, so the bounds match the box exactly even if that
			// distorts the object. For the same 2 by 1 box and 4 by 4 bounds, the scales are 0.5
			// and 0.25.
			case ScaleMode.StretchToFill:
				scaleByX = subGroupWidth * widthPercent / tmpVector3.x;
				scaleByY = subGroupHeight * heightPercent / tmpVector3.y;
				break;
		}
		// Multiplies the current local scale, so calling this twice on one object compounds the
		// scaling. z scale is set to 1.
		gameObjectT.localScale = new Vector3 (gameObjectT.localScale.x * scaleByX, gameObjectT.localScale.y * scaleByY, 1);
		// The added term moves the pivot by its scaled offset from the bounds center, so the
		// bounds center lands on the box center.
		gameObjectT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2 + (gameObjectT.position.x - tmpBounds.center.x) * scaleByX,
			                                subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2 + (gameObjectT.position.y - tmpBounds.center.y) * scaleByY,
			                                depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = gameObjectT.gameObject;
			gameObjectT.parent = GUILib.currentGUIGroup.parentT;
		}
		return gameObjectT;
	}

	/// <summary>
	/// Square variant: each axis is scaled so that the bounds become widthPercent of the sub-group
	/// width on both sides, and scaleMode is not read. The object must have a renderer, because its
	/// bounds are read directly.
	/// </summary>
	public static Transform addGO (float x, float y, float widthPercent, Transform gameObjectT, ScaleMode scaleMode = ScaleMode.StretchToFill){
		depth -= depthPerGUIItem;
		tmpVector3 = gameObjectT.renderer.bounds.size;
		gameObjectT.localScale = new Vector3 (gameObjectT.localScale.x * (subGroupWidth * widthPercent / tmpVector3.x),
		                                      gameObjectT.localScale.y * (subGroupWidth * widthPercent / tmpVector3.y), 1);
		gameObjectT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
		                                    subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth / 2,
		                                    depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = gameObjectT.gameObject;
			gameObjectT.parent = GUILib.currentGUIGroup.parentT;
		}
		return gameObjectT;
	}
	
	//addGORelateToWidth
	public static Transform addGORelateToWidth (float x, float y, float widthPercent, float heightPercent, Transform gameObjectT, ScaleMode scaleMode = ScaleMode.StretchToFill) {
		depth -= depthPerGUIItem;
		tmpVector3 = gameObjectT.renderer.bounds.size;
		gameObjectT.localScale = new Vector3 (gameObjectT.localScale.x * (subGroupWidth * widthPercent / tmpVector3.x),
		                                      gameObjectT.localScale.y * (subGroupWidth * heightPercent / tmpVector3.y), 1);
		gameObjectT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
		                                    subGroupTop - y * subGroupWidth - heightPercent * subGroupWidth / 2,
		                                    depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = gameObjectT.gameObject;
			gameObjectT.parent = GUILib.currentGUIGroup.parentT;
		}
		return gameObjectT;
	}
	/// <summary>
	/// Square, width-relative stretch: the bounds become a square with a side of widthPercent times
	/// the sub-group width.
	/// </summary>
	public static Transform addGORelateToWidth (float x, float y, float widthPercent, Transform gameObjectT, ScaleMode scaleMode = ScaleMode.StretchToFill) {
		depth -= depthPerGUIItem;
		tmpVector3 = gameObjectT.renderer.bounds.size;
		gameObjectT.localScale = new Vector3 (gameObjectT.localScale.x * (subGroupWidth * widthPercent / tmpVector3.x),
		                                      gameObjectT.localScale.y * (subGroupWidth * widthPercent / tmpVector3.y), 1);
		gameObjectT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
		                                    subGroupTop - y * subGroupWidth - widthPercent * subGroupWidth / 2,
		                                    depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = gameObjectT.gameObject;
			gameObjectT.parent = GUILib.currentGUIGroup.parentT;
		}
		return gameObjectT;
	}
	
	//addGORelateToWorldPos
	public static Transform addGORelateToWorldPos (float x, float y, float width, float height, Transform gameObjectT, ScaleMode scaleMode = ScaleMode.StretchToFill) {
		// World-space stretch: the bounds become width by height world units, with the top-left
		// corner at (x, y).
		depth -= depthPerGUIItem;
		tmpVector3 = gameObjectT.renderer.bounds.size;
		gameObjectT.localScale = new Vector3 (gameObjectT.localScale.x * (width / tmpVector3.x),
		                                      gameObjectT.localScale.y * (height / tmpVector3.y), 1);
		gameObjectT.position = new Vector3 (x + width / 2, y - height / 2, depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = gameObjectT.gameObject;
			gameObjectT.parent = GUILib.currentGUIGroup.parentT;
		}
		return gameObjectT;
	}
	
	//addJText
	public static Transform addJText (float x, float y, float widthPercent, float heightPercent, string text, float fontSize = -1, TextAnchor textAnchor = TextAnchor.MiddleCenter) {
		depth -= depthPerGUIItem;
		tmpJText = Instantiate (jTextPrefab) as JText;
		tmpJText.textAnchor = textAnchor;
		if (fontSize > 0) {
			if (heightPercent < fontSize) {
				fontSize = heightPercent;
			}
		}else{
			fontSize = heightPercent;
		}
		tmpJText.letterHalfHeight = fontSize * subGroupHeight / 2;
		tmpJText.text = text;
		tmpT = tmpJText.myT;
		// Only UpperRight, MiddleLeft and MiddleCenter have their own placement. Every other
		// anchor puts the text's position at the box's top-left corner.
		switch (textAnchor) {
			case TextAnchor.UpperRight:
				tmpT.position = new Vector3 (subGroupLeft + subGroupWidth * x + widthPercent*subGroupWidth,
				                             subGroupTop - subGroupHeight*y,
				                             depth - currentGUILayer*2);
				break;

			case TextAnchor.MiddleLeft:
				tmpT.position = new Vector3 (subGroupLeft + subGroupWidth * x,
				                             subGroupTop - subGroupHeight*y - subGroupHeight*heightPercent/2,
				                             depth - currentGUILayer*2);
				break;

			case TextAnchor.MiddleCenter:
				tmpT.position = new Vector3 (subGroupLeft + subGroupWidth * x + widthPercent*subGroupWidth/2,
				                             subGroupTop - subGroupHeight*y - subGroupHeight*heightPercent/2,
				                             depth - currentGUILayer*2);
				break;

			default:
				tmpT.position = new Vector3 (subGroupLeft + subGroupWidth * x,
				                             subGroupTop - subGroupHeight*y,
				                             depth - currentGUILayer*2);
				break;
		}
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	/// <summary>
	/// Builds a box whose height fraction is widthPercent * widthToHeight. With width 4.004 and
	/// height 6, widthPercent 0.3 gives 0.2, so the box is about 1.2 by 1.2 units. It is square
	/// only while the sub-group has the same aspect as the root area.
	/// </summary>
	public static Transform addJText (float x, float y, float widthPercent, string text, float fontSize = -1, TextAnchor textAnchor = TextAnchor.MiddleCenter) {
		return addJText (x, y, widthPercent, widthPercent * widthToHeight, text, fontSize, textAnchor);
	}

	//addJTextSeparate
	public static Transform addJTextSeparate (float x, float y, float widthPercent, float heightPercent, string text, float fontSize = -1, TextAnchor textAnchor = TextAnchor.MiddleCenter) {
		depth -= depthPerGUIItem;
		tmpJTextSeparate = Instantiate (jTextSeparatePrefab) as JTextSeparate;
		tmpJTextSeparate.textAnchor = textAnchor;
		if (fontSize > 0) {
			if (heightPercent < fontSize) {
				fontSize = heightPercent;
			}
		}else{
			fontSize = heightPercent;
		}
		tmpJTextSeparate.letterHalfHeight = fontSize * subGroupHeight / 2;
		tmpJTextSeparate.text = text;
		tmpT = tmpJTextSeparate.myT;
		switch (textAnchor) {
			// UpperLeft moves right by half of the object's wWidth and down by half of
			// letterHalfHeight from the box's top-left corner.
			case TextAnchor.UpperLeft:
				tmpT.position = new Vector3 (subGroupLeft + subGroupWidth * x + tmpJTextSeparate.wWidth / 2,
				                             subGroupTop - subGroupHeight*y - tmpJTextSeparate.letterHalfHeight/2,
				                             depth - currentGUILayer*2);
				break;

			// Every other anchor centers the object in the box.
			default:
				tmpT.position = new Vector3 (subGroupLeft + subGroupWidth * x + widthPercent * subGroupWidth / 2,
				                             subGroupTop - subGroupHeight*y - heightPercent*subGroupHeight/2,
				                             depth - currentGUILayer*2);
				break;
		}
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}

	//addText
	public static Transform addText (float x, float y, float widthPercent, float heightPercent, string text, float fontSize = -1, TextAnchor textAnchor = TextAnchor.MiddleCenter) {
		depth -= depthPerGUIItem;
		// The prefab copy is activated because its bounds are read right away.
		tmpGO = Instantiate (textPrefab) as GameObject;
		tmpGO.SetActive (true);
		tmpTextMesh = tmpGO.GetComponent<TextMesh> ();
		tmpTextMesh.text = text;
		tmpTextMesh.anchor = textAnchor;
		tmpR = tmpGO.renderer;
		// Renderer bounds are measured after the text is set. The height is multiplied by
		// currentFontBoundSizeOffsetY before it is compared with the box.
		tmpVector3 = tmpR.bounds.size;
		tmpVector3 = new Vector3 (tmpVector3.x, tmpVector3.y * currentFontBoundSizeOffsetY, tmpVector3.z);
		// These are the measured text height and width as fractions of the sub-group. They are the
		// reference for the scale factors below.
		float heightPercentByFont = tmpVector3.y / subGroupHeight;
		float widthPercentByFont = tmpVector3.x / subGroupWidth;
		tmpT = tmpGO.transform;
		// A positive fontSize is a target height fraction, capped at heightPercent. Dividing it by
		// the measured fraction gives the characterSize multiplier. For a measured fraction of 0.1
		// and fontSize 0.05, the multiplier is 0.5.
		if (fontSize > 0) {
			if (heightPercent < fontSize) {
				fontSize = heightPercent;
			}
			fontSize /= heightPercentByFont;
			// If the text is wider than the box, the multiplier is capped at widthPercent /
			// widthPercentByFont. With a measured width fraction of 0.5 and widthPercent 0.2, 0.4
			// < 0.5, so 0.4 is used.
			if (widthPercent < widthPercentByFont) {
				if (widthPercent / widthPercentByFont < fontSize) {
					fontSize = widthPercent / widthPercentByFont;
				}
			}
			tmpTextMesh.characterSize *= fontSize;
		}else{
			// With no fontSize, the text is only ever shrunk, and only when it overflows. The
			// smaller of the two ratios is used, so both dimensions fit. Text that already fits
			// keeps the prefab size.
			if (heightPercentByFont > heightPercent || widthPercentByFont > widthPercent) {
				tmpTextMesh.characterSize *= heightPercent / heightPercentByFont < widthPercent / widthPercentByFont ? heightPercent / heightPercentByFont : widthPercent / widthPercentByFont;
			}
		}
		// Each anchor sets a matching TextAlignment and puts the anchor point at the matching
		// corner, edge middle or center of the box. localPosition equals the world position here
		// because the object has no parent yet.
		switch (textAnchor) {
			case TextAnchor.MiddleCenter:
				tmpTextMesh.alignment = TextAlignment.Center;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperLeft:
				tmpTextMesh.alignment = TextAlignment.Left;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperCenter:
				tmpTextMesh.alignment = TextAlignment.Center;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperRight:
				tmpTextMesh.alignment = TextAlignment.Right;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.MiddleLeft:
				tmpTextMesh.alignment = TextAlignment.Left;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.MiddleRight:
				tmpTextMesh.alignment = TextAlignment.Right;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerLeft:
				tmpTextMesh.alignment = TextAlignment.Left;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerCenter:
				tmpTextMesh.alignment = TextAlignment.Center;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerRight:
				tmpTextMesh.alignment = TextAlignment.Right;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
		}
		// Setting the parent keeps the world position, so the localPosition set above stays where
		// it is on screen.
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	/// <summary>
	/// Square-box TextMesh variant. The box height in world units is widthPercent times the
	/// sub-group width, and widthPercent is also the height cap for fontSize.
	/// </summary>
	public static Transform addText (float x, float y, float widthPercent, string text, float fontSize = -1, TextAnchor textAnchor = TextAnchor.MiddleCenter) {
		depth -= depthPerGUIItem;
		tmpGO = Instantiate (textPrefab) as GameObject;
		tmpTextMesh = tmpGO.GetComponent<TextMesh> ();
		tmpTextMesh.text = text;
		tmpTextMesh.anchor = textAnchor;
		tmpR = tmpGO.renderer;
		tmpVector3 = tmpR.bounds.size;
		tmpVector3 = new Vector3 (tmpVector3.x, tmpVector3.y * currentFontBoundSizeOffsetY, tmpVector3.z);
		float heightPercentByFont = tmpVector3.y / subGroupHeight;
		float widthPercentByFont = tmpVector3.x / subGroupWidth;
		// A positive fontSize is capped at widthPercent, converted to a multiplier through the
		// measured height fraction, then capped again by the width ratio if the text is too wide.
		if (fontSize > 0) {
			if (widthPercent < fontSize) {
				fontSize = widthPercent;
			}
			fontSize /= heightPercentByFont;
			if (widthPercent < widthPercentByFont) {
				if (widthPercent / widthPercentByFont < fontSize) {
					fontSize = widthPercent / widthPercentByFont;
				}
			}
			tmpTextMesh.characterSize *= fontSize;
		}else{
			// With no fontSize, widthPercent is used as both the height limit and the width limit,
			// and the smaller ratio is chosen.
			if(heightPercentByFont>widthPercent || widthPercentByFont>widthPercent){
				tmpTextMesh.characterSize *= widthPercent / heightPercentByFont < widthPercent / widthPercentByFont ? widthPercent / heightPercentByFont : widthPercent / widthPercentByFont;
			}
		}
		tmpT = tmpGO.transform;
		// The vertical offsets for middle and lower anchors use widthPercent * subGroupWidth as
		// the box height.
		switch (textAnchor) {
			case TextAnchor.MiddleCenter:
				tmpTextMesh.alignment = TextAlignment.Center;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperLeft:
				tmpTextMesh.alignment = TextAlignment.Left;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperCenter:
				tmpTextMesh.alignment = TextAlignment.Center;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperRight:
				tmpTextMesh.alignment = TextAlignment.Right;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.MiddleLeft:
				tmpTextMesh.alignment = TextAlignment.Left;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.MiddleRight:
				tmpTextMesh.alignment = TextAlignment.Right;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerLeft:
				tmpTextMesh.alignment = TextAlignment.Left;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerCenter:
				tmpTextMesh.alignment = TextAlignment.Center;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerRight:
				tmpTextMesh.alignment = TextAlignment.Right;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth,
					                              depth - currentGUILayer * 2);
				break;
		}
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}

	//addTKText
	public static Transform addTKText (float x, float y, float widthPercent, float heightPercent, string text, float fontSize = -1, TextAnchor textAnchor = TextAnchor.MiddleCenter) {
		float tmpFontSize = fontSize;
		i = 0;
		// Each '\n' adds the original fontSize once more, so the target height grows with the line
		// count. For fontSize 0.05 and "a\nb", it becomes 0.1. A negative fontSize only gets more
		// negative, so the automatic fit is still used.
		while (i < text.Length) {
			if (text [i] == '\n') {
				fontSize += tmpFontSize;
			}
			i++;
		}
		// maxChars is raised to at least the text length so the mesh has room for every character.
		currentTKTextMesh = Instantiate (TKTextMesh) as tk2dTextMesh;
		currentTKTextMesh.text = text;
		currentTKTextMesh.anchor = textAnchor;
		if (currentTKTextMesh.maxChars < text.Length) {
			currentTKTextMesh.maxChars = text.Length;
		}
		depth -= depthPerGUIItem;
		tmpR = currentTKTextMesh.renderer;
		// Commit rebuilds the mesh, so the renderer bounds read next describe the new text.
		currentTKTextMesh.Commit ();
		tmpVector3 = tmpR.bounds.size;
		// Measured height and width as fractions of the sub-group. They play the same part as in
		// addText.
		float heightPercentByFont = tmpVector3.y / subGroupHeight;
		float widthPercentByFont = tmpVector3.x / subGroupWidth;
		// The same capping rules as addText, applied to the tk2d scale vector instead of
		// characterSize.
		if (fontSize > 0) {
			if (heightPercent < fontSize) {
				fontSize = heightPercent;
			}
			fontSize /= heightPercentByFont;
			if (widthPercent < widthPercentByFont) {
				if (widthPercent / widthPercentByFont < fontSize) {
					fontSize = widthPercent / widthPercentByFont;
				}
			}
			currentTKTextMesh.scale *= fontSize;
		}else{
			if (heightPercentByFont > heightPercent || widthPercentByFont > widthPercent) {
				currentTKTextMesh.scale *= heightPercent / heightPercentByFont < widthPercent / widthPercentByFont ? heightPercent / heightPercentByFont : widthPercent / widthPercentByFont;
			}
		}
		// Rebuilds the mesh at the new scale before it is placed.
		currentTKTextMesh.Commit ();
		tmpT = currentTKTextMesh.transform;
		switch (textAnchor) {
			case TextAnchor.MiddleCenter:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperLeft:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperCenter:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperRight:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.MiddleLeft:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.MiddleRight:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerLeft:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerCenter:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerRight:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
		}
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = currentTKTextMesh.gameObject;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		// A final Commit after parenting and positioning.
		currentTKTextMesh.Commit();
		return tmpT;
	}
	/// <summary>
	/// Square-box tk2d variant. widthPercent is both the cap for fontSize and the limit for the
	/// automatic fit, and the vertical offsets use widthPercent * subGroupWidth as the box height.
	/// </summary>
	public static Transform addTKText (float x, float y, float widthPercent, string text, float fontSize = -1, TextAnchor textAnchor = TextAnchor.MiddleCenter) {
		float tmpFontSize = fontSize;
		i = 0;
		while (i < text.Length) {
			if (text [i] == '\n') {
				fontSize += tmpFontSize;
			}
			i++;
		}
		currentTKTextMesh = Instantiate (TKTextMesh) as tk2dTextMesh;
		currentTKTextMesh.text = text;
		currentTKTextMesh.anchor = textAnchor;
		if (currentTKTextMesh.maxChars < text.Length) {
			currentTKTextMesh.maxChars = text.Length;
		}
		depth -= depthPerGUIItem;
		tmpR = currentTKTextMesh.renderer;
		currentTKTextMesh.Commit ();
		tmpVector3 = tmpR.bounds.size;
		float heightPercentByFont = tmpVector3.y / subGroupHeight;
		float widthPercentByFont = tmpVector3.x / subGroupWidth;
		// A positive fontSize is capped at widthPercent, then limited by the width ratio when the
		// measured text is wider than the box.
		if (fontSize > 0) {
			if (widthPercent < fontSize) {
				fontSize = widthPercent;
			}
			fontSize /= heightPercentByFont;
			if (widthPercent < widthPercentByFont) {
				if (widthPercent / widthPercentByFont < fontSize) {
					fontSize = widthPercent / widthPercentByFont;
				}
			}
			currentTKTextMesh.scale *= fontSize;
		}else{
			if (heightPercentByFont > widthPercent || widthPercentByFont > widthPercent) {
				currentTKTextMesh.scale *= widthPercent / heightPercentByFont < widthPercent / widthPercentByFont ? widthPercent / heightPercentByFont : widthPercent / widthPercentByFont;
			}
		}
		tmpT = currentTKTextMesh.transform;
		switch (textAnchor) {
			case TextAnchor.MiddleCenter:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperLeft:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperCenter:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperRight:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.MiddleLeft:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.MiddleRight:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerLeft:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerCenter:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerRight:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth,
					                              depth - currentGUILayer * 2);
				break;
		}
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = currentTKTextMesh.gameObject;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		currentTKTextMesh.Commit();
		return tmpT;
	}

	//addAutoAlignText
	public static Transform addAutoAlignText (float x, float y, float widthPercent, float heightPercent, string text, float fontSize = 0.1f, TextAnchor textAnchor = TextAnchor.UpperLeft) {
		// The wrapping limit in world units.
		float parentWidth = widthPercent * subGroupWidth;
		depth -= depthPerGUIItem;
		tmpGO = Instantiate (textPrefab) as GameObject;
		tmpTextMesh = tmpGO.GetComponent<TextMesh> ();
		tmpR = tmpGO.renderer;
		// At most 60 words and 35 rows fit in these fixed arrays. Longer input runs past them and
		// throws IndexOutOfRangeException.
		string[] text_Separate = new string[60];
		float[] width_Separate = new float[60];
		float spaceWidth;
		int text_Separate_Counter = 0;
		tmpTextMesh.text = text;
		// Scales characterSize so that the adjusted bound height becomes fontSize of the root
		// height. If the adjusted height is 0.3 and height is 6 (a fraction of 0.05), fontSize 0.1
		// doubles the size.
		tmpTextMesh.characterSize *= fontSize / (tmpR.bounds.size.y * currentFontBoundSizeOffsetY / height);
		// The width of one space is measured as the width of "1 1" minus the width of "11".
		tmpTextMesh.text = "1 1";
		spaceWidth = tmpR.bounds.size.x;
		tmpTextMesh.text = "11";
		spaceWidth -= tmpR.bounds.size.x;
		// j marks where the current word starts. Each word is cut to include its trailing space,
		// and further spaces in a row only move j forward, so they produce no empty words.
		int j = 0;
		i = 0;
		while (i < text.Length) {
			if (text [i] == ' ') {
				if (i - j != 0) {
					text_Separate [text_Separate_Counter] = text.Substring (j, i - j + 1);
					tmpTextMesh.text = text_Separate[text_Separate_Counter];
					width_Separate [text_Separate_Counter] = tmpR.bounds.size.x;
					text_Separate_Counter++;
					j = i + 1;
				}else{
					j ++;
				}
			}
			i ++;
		}
		// The last word has no trailing space and is added only if characters remain after the
		// last space.
		if (i - j != 0) {
			text_Separate [text_Separate_Counter] = text.Substring (j, i - j);
			tmpTextMesh.text = text_Separate[text_Separate_Counter];
			width_Separate [text_Separate_Counter] = tmpR.bounds.size.x;
			text_Separate_Counter++;
		}
		int[] rowNumInfo = new int[35];
		int rowNum;
		rowNum = 0;
		int rowCounter = 0, rowStart = 0;
		// Greedy packing: each row takes its first word whatever its width, then adds the next
		// words while the running width plus a space plus the next word stays below parentWidth.
		// For "aa bb cc" where two words fit, the row counts are 2 and 1.
		while (rowCounter < text_Separate_Counter) {
			rowStart = rowCounter;
			float totalWidth = width_Separate [rowCounter];
			rowCounter++;
			while (totalWidth + spaceWidth + width_Separate[rowCounter] < parentWidth && rowCounter < text_Separate_Counter) {
				totalWidth += spaceWidth + width_Separate[rowCounter];
				rowCounter ++;
			}
			rowNumInfo[rowNum++] = rowCounter - rowStart;
		}

		tmpT = tmpGO.transform;
		string singleWorld = "";
		int line = 0, l = 0;
		int all = 0;
		// Joins the rows with a newline between rows but not after the last. For the example, the
		// result is "aa bb \ncc". Empty text gives zero rows and an empty string.
		while (true) {
			l = 0;
			while (l < rowNumInfo[line]) {
				singleWorld += text_Separate[all++];
				l ++;
			}
			line ++;
			if (line < rowNum) {
				singleWorld += "\n";
			}else{
				break;
			}
		}
		// The wrapped text is set back on the same TextMesh that was used for measuring, so its
		// size is the one computed at the start.
		tmpTextMesh.text = singleWorld;
		switch (textAnchor) {
			case TextAnchor.MiddleCenter:
				tmpTextMesh.alignment = TextAlignment.Center;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
				                                  subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperLeft:
				tmpTextMesh.alignment = TextAlignment.Left;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
				                                  subGroupTop - y * subGroupHeight,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperCenter:
				tmpTextMesh.alignment = TextAlignment.Center;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
				                                  subGroupTop - y * subGroupHeight,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperRight:
				tmpTextMesh.alignment = TextAlignment.Right;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
				                                  subGroupTop - y * subGroupHeight,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.MiddleLeft:
				tmpTextMesh.alignment = TextAlignment.Left;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
				                                  subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.MiddleRight:
				tmpTextMesh.alignment = TextAlignment.Right;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
				                                  subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerLeft:
				tmpTextMesh.alignment = TextAlignment.Left;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
				                                  subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerCenter:
				tmpTextMesh.alignment = TextAlignment.Center;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
				                                  subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerRight:
				tmpTextMesh.alignment = TextAlignment.Right;
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
				                                  subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
				                                  depth - currentGUILayer * 2);
				break;
		}
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}

	//addAutoAlignTKText
	public static Transform addAutoAlignTKText (float x, float y, float widthPercent, float heightPercent, string text, float fontSize = 0.1f, TextAnchor textAnchor = TextAnchor.UpperLeft) {
		// As in addTKText, each '\n' adds the original fontSize again before the scale is worked
		// out.
		float tmpFontSize = fontSize;
		i = 0;
		while (i < text.Length) {
			if (text [i] == '\n') {
				fontSize += tmpFontSize;
			}
			i++;
		}
		float parentWidth = widthPercent * subGroupWidth;
		depth -= depthPerGUIItem;
		currentTKTextMesh = Instantiate (TKTextMesh) as tk2dTextMesh;
		tmpR = currentTKTextMesh.renderer;
		currentTKTextMesh.maxChars = text.Length;
		currentTKTextMesh.text = text;
		currentTKTextMesh.Commit();
		string[] text_Separate = new string[60];
		float[] width_Separate = new float[60];
		float spaceWidth;
		int text_Separate_Counter = 0;
		tk2dTextMesh tKTextMesh;
		tKTextMesh = currentTKTextMesh;
		// Scales the mesh so that the full text's measured height becomes fontSize times the root
		// height.
		tKTextMesh.scale *= fontSize * height / tmpR.bounds.size.y;
		
		// Here the space width is the bounds width of a single " ".
		currentTKTextMesh.text = " ";
		currentTKTextMesh.Commit();
		spaceWidth = tmpR.bounds.size.x;
		int j = 0;
		i = 0;
		while (i < text.Length) {
			// A '\n' ends a word just like a space, and it stays inside that word's text.
			if (text [i] == ' ' || text [i] == '\n') {
				if (i - j != 0) {
					text_Separate [text_Separate_Counter] = text.Substring (j, i - j + 1);
					currentTKTextMesh.text = text_Separate[text_Separate_Counter];
					currentTKTextMesh.Commit();
					width_Separate [text_Separate_Counter] = tmpR.bounds.size.x;
					text_Separate_Counter++;
					j = i + 1;
				}else{
					j ++;
				}
			}
			i ++;
		}
		if (i - j != 0) {
			text_Separate [text_Separate_Counter] = text.Substring (j, i - j);
			currentTKTextMesh.text = text_Separate[text_Separate_Counter];
			currentTKTextMesh.Commit();
			width_Separate [text_Separate_Counter] = tmpR.bounds.size.x;
			text_Separate_Counter++;
		}
		int[] rowNumInfo = new int[35];
		int rowNum;
		rowNum = 0;
		int rowCounter = 0, rowStart = 0;
		while (rowCounter < text_Separate_Counter) {
			rowStart = rowCounter;
			float totalWidth = width_Separate [rowCounter];
			rowCounter++;
			while (totalWidth + spaceWidth + width_Separate[rowCounter] < parentWidth && rowCounter < text_Separate_Counter) {
				totalWidth += spaceWidth + width_Separate[rowCounter];
				rowCounter ++;
			}
			rowNumInfo[rowNum++] = rowCounter - rowStart;
		}
		string singleWorld = "";
		int line = 0, l = 0;
		int all = 0;
		while (true) {
			l = 0;
			while (l < rowNumInfo[line]) {
				singleWorld += text_Separate[all++];
				l ++;
			}
			line ++;
			if (line < rowNum) {
				singleWorld += "\n";
			}else{
				break;
			}
		}
		// maxChars is set to the wrapped length, newlines included, before the final text is
		// assigned and committed.
		currentTKTextMesh.maxChars = singleWorld.Length;
		currentTKTextMesh.text = singleWorld;
		currentTKTextMesh.anchor = textAnchor;
		tmpT = currentTKTextMesh.transform;
		currentTKTextMesh.Commit ();
		switch (textAnchor) {
			case TextAnchor.MiddleCenter:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
				                                  subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperLeft:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
				                                  subGroupTop - y * subGroupHeight,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperCenter:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
				                                  subGroupTop - y * subGroupHeight,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperRight:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
				                                  subGroupTop - y * subGroupHeight,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.MiddleLeft:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
				                                  subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.MiddleRight:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
				                                  subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerLeft:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
				                                  subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerCenter:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
				                                  subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
				                                  depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerRight:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
				                                  subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
				                                  depth - currentGUILayer * 2);
				break;
		}
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = currentTKTextMesh.gameObject;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		
		return tmpT;
	}

	//addAutoAlignColorTKText
	public static GUIItem addAutoAlignColorTKText (float x, float y, float widthPercent, float heightPercent, string text, float fontSize = 0.1f, TextAnchor textAnchor = TextAnchor.UpperLeft) {
		float parentWidth = widthPercent * subGroupWidth;
		depth -= depthPerGUIItem;
		currentTKTextMesh = Instantiate (TKTextMesh) as tk2dTextMesh;
		tmpR = currentTKTextMesh.renderer;
		currentTKTextMesh.maxChars = text.Length;
		currentTKTextMesh.text = text;
		currentTKTextMesh.Commit();
		string[] text_Separate = new string[60];
		float[] width_Separate = new float[60];
		// The color index of each word, parallel to text_Separate and width_Separate.
		int[] text_Color_Separate = new int[60];
		currentTextColor = 7;
		float spaceWidth;
		int text_Separate_Counter = 0;
		// tmpScale makes the full text's measured height equal to fontSize times the root height.
		// tmpHeight is therefore fontSize * height, for example 0.1 * 6 = 0.6 units per row.
		float tmpScale = fontSize * height / tmpR.bounds.size.y;
		float tmpHeight = tmpR.bounds.size.y * tmpScale;
		currentTKTextMesh.scale *= tmpScale;
		
		currentTKTextMesh.text = " ";
		currentTKTextMesh.Commit();
		spaceWidth = tmpR.bounds.size.x;
		// Prints the row height and space width to the log.
		print (" " + tmpHeight + " " + spaceWidth);
		int j = 0;
		// A slash followed by r, g, b, y, c, m, k, w or z selects color index 0 to 8. For "/rHot
		// /wday", the words are "Hot " in index 0 and "day" in index 7. A slash before any other
		// character stays as plain text. A slash must not be the last character, because the next
		// character is read.
		for (i=0; i < text.Length; i++) {
			int oldColor = currentTextColor;
			if (text [i] == '/') {
				switch(text[i+1]){
				case 'r':
					currentTextColor = 0;
					break;
					
				case 'g':
					currentTextColor = 1;
					break;
					
				case 'b':
					currentTextColor = 2;
					break;
					
				case 'y':
					currentTextColor = 3;
					break;
					
				case 'c':
					currentTextColor = 4;
					break;
					
				case 'm':
					currentTextColor = 5;
					break;
					
				case 'k':
					currentTextColor = 6;
					break;
					
				case 'w':
					currentTextColor = 7;
					break;
					
				case 'z':
					currentTextColor = 8;
					break;
					
				// For an unknown code, continue moves to the next character and leaves j alone, so
				// the slash stays part of the current word.
				default:
					continue;
				}
				// When a code follows a non-space character, the text before it becomes its own
				// word in the old color, so the color can change in the middle of a word.
				if(i > 0 && text[i-1]!=' '){
					text_Color_Separate [text_Separate_Counter] = oldColor;
					if(i+2==32){
						text_Separate [text_Separate_Counter] = text.Substring (j, i - j) + ' ';
					}else{
						text_Separate [text_Separate_Counter] = text.Substring (j, i - j);
					}
					currentTKTextMesh.text = text_Separate[text_Separate_Counter];
					currentTKTextMesh.Commit();
					width_Separate [text_Separate_Counter] = tmpR.bounds.size.x;
					text_Separate_Counter++;
				}
				// Skips the two-character code: j moves past it, and i++ together with the loop's
				// own i++ step over both characters.
				j = i + 2;
				i ++;
			}else if (text [i] == ' ') {
				if (i - j != 0) {
					text_Color_Separate [text_Separate_Counter] = currentTextColor;
					text_Separate [text_Separate_Counter] = text.Substring (j, i - j + 1);
					currentTKTextMesh.text = text_Separate[text_Separate_Counter];
					currentTKTextMesh.Commit();
					width_Separate [text_Separate_Counter] = tmpR.bounds.size.x;
					text_Separate_Counter++;
					j = i + 1;
				}else{
					j ++;
				}
			}
		}
		// The last word takes the current color.
		if (i - j != 0) {
			text_Color_Separate [text_Separate_Counter] = currentTextColor;
			text_Separate [text_Separate_Counter] = text.Substring (j, i - j);
			currentTKTextMesh.text = text_Separate[text_Separate_Counter];
			currentTKTextMesh.Commit();
			width_Separate [text_Separate_Counter] = tmpR.bounds.size.x;
			text_Separate_Counter++;
		}
		int[] rowNumInfo = new int[35];
		int rowNum;
		rowNum = 0;
		int rowCounter = 0, rowStart = 0;
		while (rowCounter < text_Separate_Counter) {
			rowStart = rowCounter;
			float totalWidth = width_Separate [rowCounter];
			rowCounter++;
			while (totalWidth + spaceWidth + width_Separate[rowCounter] < parentWidth && rowCounter < text_Separate_Counter) {
				totalWidth += spaceWidth + width_Separate[rowCounter];
				rowCounter ++;
			}
			rowNumInfo[rowNum++] = rowCounter - rowStart;
		}
		// The mesh used for measuring is destroyed, and each word is then created again as its own
		// mesh.
		Destroy (currentTKTextMesh.gameObject);
		// The GUIItem starts with one row's height and gains tmpHeight for each further row.
		GUIItem tmpGUIItem = new GUIItem ();
		tmpGUIItem.height += tmpHeight;
		tmpGUIItem.myGO = new GameObject ();
		tmpGUIItem.myT = tmpGUIItem.myGO.transform;
		int rowCounter2 = 0;
		int rowCounter3 = 0;
		int rowCounter4 = 0;
		int rowCounter5 = 0;
		// The first row's center line is half a row below the top of the box, at the box's left
		// edge.
		float fromX = subGroupLeft + x * subGroupWidth;
		float fromY = subGroupTop - y * subGroupHeight - tmpHeight / 2;
		while (true) {
			// Each word gets a fresh mesh at the shared scale and its own color, placed at the
			// running x. rowCounter5 and rowCounter3 both go up once per word, so they stay in
			// step.
			for (; rowCounter4 < rowNumInfo[rowCounter2]; rowCounter4 ++) {
				currentTKTextMesh = Instantiate (TKTextMesh) as tk2dTextMesh;
				currentTKTextMesh.scale *= tmpScale;
				currentTKTextMesh.maxChars = text_Separate[rowCounter5].Length;
				currentTKTextMesh.text = text_Separate[rowCounter5++];
				currentTKTextMesh.color = ColorLib.colors[text_Color_Separate[rowCounter3]];
				currentTKTextMesh.Commit();
				tmpT = currentTKTextMesh.transform;
				// World position is set before parenting, and parenting keeps it.
				tmpT.position = new Vector3 (fromX, fromY, depth - currentGUILayer * 2);
				tmpT.parent = tmpGUIItem.myT;
				// The next word starts after this word's measured width plus one space width.
				fromX += width_Separate[rowCounter3++] + spaceWidth;
			}
			rowCounter2 ++;
			// A new row goes back to the left edge and one row height lower.
			if (rowCounter2 < rowNum) {
				fromX = subGroupLeft + x * subGroupWidth;
				fromY -= tmpHeight;
				tmpGUIItem.height += tmpHeight;
			}else{
				break;
			}
			rowCounter4 = 0;
		}
		return tmpGUIItem;
	}
	
	//AddPicWithFullScreenUV
	public static Transform AddPicWithFullScreenUV (float x, float y, float widthPercent, float heightPercent, Texture pic = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, subGroupHeight * heightPercent / 2, pic,
			new Float4 (x * subGroupWidth / width,
			            y * subGroupHeight / height,
			            widthPercent * subGroupWidth / width,
			            heightPercent * subGroupHeight / height));
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	
	//AddFlexibleBorder
	public static Transform AddFlexibleBorder (float x, float y, float widthPercent, float heightPercent, float cornerWidth, float cornerHeight, Texture pic = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateMesh.CreateFlexibleBorder (subGroupWidth * widthPercent / 2, subGroupHeight * heightPercent / 2, cornerWidth * width / 2, cornerHeight * height / 2, pic);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
		                             subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
		                             depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	
	//AddFlexibleBorderVert
	public static Transform AddFlexibleBorderVert (float x, float y, float widthPercent, float heightPercent, float cornerHeight, Texture pic = null) {
		depth -= depthPerGUIItem;
		tmpGO = CreateMesh.CreateFlexibleBorderVert (subGroupWidth * widthPercent / 2, subGroupHeight * heightPercent / 2 + 0.05f, cornerHeight * height, pic);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
			                         subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
			                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	/// <summary>
	/// Same fitting and anchor placement as addText, but for a Name_Prefab copy. It is measured
	/// through GetWidth and GetHeight, scaled through its localScale, and committed at the end.
	/// </summary>
	public static Transform AddHText (float x, float y, float widthPercent, float heightPercent, string text, float fontSize = -1, TextAnchor textAnchor = TextAnchor.MiddleCenter) {
		// Null text becomes an empty string, so the measuring calls always receive a string.
		if (text == null) {
			text = string.Empty;
		}
		float tmpFontSize = fontSize;
		tmpName_Prefab = (Name_Prefab)Instantiate (name_Prefab);
		tmpName_Prefab.SetLineBreak (true, 500, false);
		tmpName_Prefab.text = text;
		tmpT = tmpName_Prefab.transform;
		tmpName_Prefab.SetAnchor (textAnchor);
		depth -= depthPerGUIItem;
		// The measured size in world units is turned into fractions of the sub-group, as in
		// addText.
		tmpVector3 = new Vector3 (tmpName_Prefab.GetWidth (), tmpName_Prefab.GetHeight (), 0);
		float heightPercentByFont = tmpVector3.y / subGroupHeight;
		float widthPercentByFont = tmpVector3.x / subGroupWidth;
		// A positive fontSize is capped at heightPercent, turned into a multiplier, and capped
		// again by the width ratio when the text is too wide.
		if (fontSize > 0) {
			if (heightPercent < fontSize) {
				fontSize = heightPercent;
			}
			fontSize /= heightPercentByFont;
			if (widthPercent < widthPercentByFont) {
				if (widthPercent / widthPercentByFont < fontSize) {
					fontSize = widthPercent / widthPercentByFont;
				}
			}
			tmpT.localScale *= fontSize;
		}else{
			// With no fontSize, the object shrinks only when it overflows, using the smaller
			// ratio.
			if (heightPercentByFont > heightPercent || widthPercentByFont > widthPercent) {
				tmpT.localScale *= heightPercent / heightPercentByFont < widthPercent / widthPercentByFont ? heightPercent / heightPercentByFont : widthPercent / widthPercentByFont;
			}
		}
		switch (textAnchor) {
			case TextAnchor.MiddleCenter:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperLeft:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperCenter:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.UpperRight:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.MiddleLeft:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.MiddleRight:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerLeft:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerCenter:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
			
			case TextAnchor.LowerRight:
				tmpT.localPosition = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth,
					                              subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight,
					                              depth - currentGUILayer * 2);
				break;
		}
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpName_Prefab.gameObject;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		// Commit runs after scaling, parenting and positioning.
		tmpName_Prefab.Commit ();
		return tmpT;
	} 
	//addPic
	public static Transform addPic (float x, float y, float widthPercent, float heightPercent, Material material, Vector2[] uv) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, subGroupHeight * heightPercent / 2, material, uv);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
		                                         subGroupTop - y * subGroupHeight - heightPercent * subGroupHeight / 2,
		                                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	/// <summary>
	/// Square picture with an explicit UV array. The side is widthPercent of the sub-group width.
	/// </summary>
	public static Transform addPic (float x, float y, float widthPercent, Material material, Vector2[] uv) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, material, uv);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
		                                         subGroupTop - y * subGroupHeight - widthPercent * subGroupWidth / 2,
		                                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	
	//addPicRelateToWidth
	public static Transform addPicRelateToWidth (float x, float y, float widthPercent, float heightPercent, Material material, Vector2[] uv) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, subGroupWidth * heightPercent / 2, material, uv);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
		                                         subGroupTop - y * subGroupWidth - heightPercent * subGroupWidth / 2,
		                                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	/// <summary>
	/// Square picture with an explicit UV array, measured in sub-group widths.
	/// </summary>
	public static Transform addPicRelateToWidth (float x, float y, float widthPercent, Material material, Vector2[] uv) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (subGroupWidth * widthPercent / 2, material, uv);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth + widthPercent * subGroupWidth / 2,
		                                         subGroupTop - y * subGroupWidth - widthPercent * subGroupWidth / 2,
		                                         depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	
	//addPicRelateToWorldPos
	public static Transform addPicRelateToWorldPos (float x, float y, float width, float height, Material material, Vector2[] uv) {
		depth -= depthPerGUIItem;
		tmpGO = CreateRect.Create (width / 2, height / 2, material, uv);
		tmpGO.layer = 8;
        tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (x + width / 2, y - height / 2, depth - currentGUILayer * 2);
		if (GUILib.isWithinGUIGroup) {
			GUILib.currentGUIGroup.gameObjects[GUILib.currentGUIGroup.gameObjectsCounter++] = tmpGO;
			tmpT.parent = GUILib.currentGUIGroup.parentT;
		}
		return tmpT;
	}
	
	//startGUILayer
	private static int tmpGUILayer;
	/// <summary>
	/// Changes the layer used for z by later add calls and saves the previous one for endGUILayer.
	/// For example, layer 12 puts items at z near -24.
	/// </summary>
	public static void startGUILayer (int guiLayer) {
		tmpGUILayer = currentGUILayer;
		currentGUILayer = guiLayer;
	}
	
	//endGUILayer
	public static void endGUILayer () {
		currentGUILayer = tmpGUILayer;
	}
	
	//startUsePureColorShader
	public static void startUsePureColorShader () {
		currentGUIShader = pureColorShader;
	}
	
	//startUseGUIShader
	public static void startUseGUIShader (Shader shader) {
		currentGUIShader = shader;
	}
	
	//endUseGUIShader
	public static void endUseGUIShader () {
		currentGUIShader = staticGUIShader;
	}
	
	//beginGroup
	public static void beginGroup (float x, float y, float widthPercent = 1f, float heightPercent = 1f) {
		// Size is the parent's size times the fractions. For a parent 4 by 6 at left 0 and top 0,
		// beginGroup(0.5, 0.1, 0.5, 0.5) gives 2 by 3 with left 2, top -0.6, right 4 and bottom
		// -3.6.
		tmpSubGroupWidth[tmpSubGroupCounter] = subGroupWidth = tmpSubGroupWidth[tmpSubGroupCounter - 1] * widthPercent;
		tmpSubGroupHalfWidth[tmpSubGroupCounter] = subGroupHalfWidth = subGroupWidth / 2;
		tmpSubGroupHeight[tmpSubGroupCounter] = subGroupHeight = tmpSubGroupHeight[tmpSubGroupCounter - 1] * heightPercent;
		tmpSubGroupHalfHeight[tmpSubGroupCounter] = subGroupHalfHeight = subGroupHeight / 2;
		// y is measured down from the parent's top, so top goes down as y grows. x is measured
		// right from the parent's left.
		tmpSubGroupTop[tmpSubGroupCounter] = subGroupTop = tmpSubGroupTop[tmpSubGroupCounter - 1] - y * tmpSubGroupHeight[tmpSubGroupCounter - 1];
		tmpSubGroupBottom[tmpSubGroupCounter] = subGroupBottom = subGroupTop - subGroupHeight;
		tmpSubGroupLeft[tmpSubGroupCounter] = subGroupLeft = tmpSubGroupLeft[tmpSubGroupCounter - 1] + x * tmpSubGroupWidth[tmpSubGroupCounter - 1];
		tmpSubGroupRight[tmpSubGroupCounter] = subGroupRight = subGroupLeft + subGroupWidth;
		
		// The counter now points one past the new top, which is why endGroup reads index counter -
		// 2.
		tmpSubGroupCounter ++;
	}
	
	//endGroup
	public static void endGroup () {
		subGroupWidth = tmpSubGroupWidth[tmpSubGroupCounter - 2];
		subGroupHalfWidth = tmpSubGroupHalfWidth[tmpSubGroupCounter - 2];
		subGroupHeight = tmpSubGroupHeight[tmpSubGroupCounter - 2];
		subGroupHalfHeight = tmpSubGroupHalfHeight[tmpSubGroupCounter - 2];
		subGroupTop = tmpSubGroupTop[tmpSubGroupCounter - 2];
		subGroupBottom = tmpSubGroupBottom[tmpSubGroupCounter - 2];
		subGroupLeft = tmpSubGroupLeft[tmpSubGroupCounter - 2];
		subGroupRight = tmpSubGroupRight[tmpSubGroupCounter - 2];
		tmpSubGroupCounter --;
	}
	
	//endAllGroup
	public static void endAllGroup () {
		subGroupWidth = width;
		subGroupHalfWidth = halfWidth;
		subGroupHeight = height;
		subGroupHalfHeight = halfHeight;
		subGroupTop = top;
		subGroupBottom = bottom;
		subGroupLeft = left;
		subGroupRight = right;
		tmpSubGroupCounter = 1;
	}
	
	//screenToGUIWorldPos
	public static Vector3 screenToGUIWorldPos (Vector2 mousePosition, float zPos = -1) {
		// x: left + fraction across * width. y: top - (1 - fraction up) * height. With a pixel
		// position of (0, 0), the result is the bottom-left corner of the whole screen.
		return new Vector3 (
		                    wholeScreenLeft + mousePosition.x / wholeScreenWidthInPixel * wholeScreenWidth,
		                    wholeScreenTop - (1f - mousePosition.y / wholeScreenHeightInPixel) * wholeScreenHeight,
		                    zPos);
	}
	public static Vector3 screenToGUIWorldPos (float mousePositionX, float mousePositionY, float zPos = -1) {
		return new Vector3 (
		                    wholeScreenLeft + mousePositionX / wholeScreenWidthInPixel * wholeScreenWidth,
		                    wholeScreenTop - (1f - mousePositionY / wholeScreenHeightInPixel) * wholeScreenHeight,
		                    zPos);
	}

	//camera1ToCamera2Pos
	public static Vector3 camera1ToCamera2Pos (Camera camera1, Camera camera2, Vector3 worldPos) {
		return camera2.ScreenToWorldPoint(camera1.WorldToScreenPoint(worldPos));
	}
	
	//guiCameraToCameraPos
	public static Vector3 guiCameraToCameraPos (Camera camera, Vector3 worldPos) {
		return camera.ScreenToWorldPoint(guiCamera.WorldToScreenPoint(worldPos));
	}
	/// <summary>
	/// Same, with GUI3DLib.theCamera as the target camera.
	/// </summary>
	public static Vector3 guiCameraToCameraPos (Vector3 worldPos) {
		return GUI3DLib.theCamera.ScreenToWorldPoint(guiCamera.WorldToScreenPoint(worldPos));
	}
	
	//cameraPosToGUICameraPos
	public static Vector3 cameraPosToGUICameraPos (Camera camera, Vector3 worldPos) {
		return guiCamera.ScreenToWorldPoint(camera.WorldToScreenPoint(worldPos));
	}
	public static Vector3 cameraPosToGUICameraPos (Vector3 worldPos) {
		return guiCamera.ScreenToWorldPoint(GUI3DLib.theCamera.WorldToScreenPoint(worldPos));
	}
	/// <summary>
	/// Like the two-argument version, but z is replaced by guiDepthLayer * 2 (positive), while
	/// getLayerZPos returns -guiDepthLayer * 2.
	/// </summary>
	public static Vector3 cameraPosToGUICameraPos (Camera camera, Vector3 worldPos, int guiDepthLayer) {
		tmpVector3 = guiCamera.ScreenToWorldPoint(camera.WorldToScreenPoint(worldPos));
		return new Vector3 (tmpVector3.x, tmpVector3.y, guiDepthLayer * 2);
	}
	/// <summary>
	/// Same, with GUI3DLib.theCamera as the source camera.
	/// </summary>
	public static Vector3 cameraPosToGUICameraPos (Vector3 worldPos, int guiDepthLayer) {
		tmpVector3 = guiCamera.ScreenToWorldPoint(GUI3DLib.theCamera.WorldToScreenPoint(worldPos));
		return new Vector3 (tmpVector3.x, tmpVector3.y, guiDepthLayer * 2);
	}

	//start
	public static GUIGroup start(int guiLayer = 0){
		currentGUILayer = guiLayer;
		depth = 0;
		currentGUIGroup = new GUIGroup();
		currentGUIGroup.parentGO = new GameObject();
		currentGUIGroup.parentT = currentGUIGroup.parentGO.transform;
		isWithinGUIGroup = true;
		// The group remembers its slot so disable and delete can remove it in one step.
		currentGUIGroup.enabledArrayPos = enabledGUIGroupsCounter;
		enabledGUIGroups [enabledGUIGroupsCounter++] = currentGUIGroup;
		return currentGUIGroup;
	}
	
	//end
	public static void end(bool enable = false){
		isWithinGUIGroup = false;
		if (!enable) {
			disable (currentGUIGroup);
		}
	}
	
	//disable
	public static void disable(GUIGroup guiGroup){
		// Disabling an already disabled group does nothing, so the counter is never lowered twice.
		if (!guiGroup.isEnabled) {
			return;
		}
		guiGroup.isEnabled = false;
		enabledGUIGroupsCounter --;
		enabledGUIGroups [guiGroup.enabledArrayPos] = enabledGUIGroups [enabledGUIGroupsCounter];
		enabledGUIGroups [guiGroup.enabledArrayPos].enabledArrayPos = guiGroup.enabledArrayPos;
		guiGroup.enabledArrayPos = -1;
		// Deactivates the root and every child object.
		guiGroup.parentGO.SetActiveRecursively(false);
	}
	
	//disableAll
	public static void disableAll(){
		for(int i=0; i<enabledGUIGroupsCounter; i++){
			enabledGUIGroups [i].isEnabled = false;
			enabledGUIGroups [i].parentGO.SetActiveRecursively(false);
			enabledGUIGroups [i].enabledArrayPos = -1;
		}
		enabledGUIGroupsCounter = 0;
	}

	//disableAllExcept
	public static void disableAllExcept(GUIGroup guiGroup){
		for(int i=0; i<enabledGUIGroupsCounter; i++){
			if(enabledGUIGroups[i] != guiGroup){
				enabledGUIGroups [i].isEnabled = false;
				enabledGUIGroups [i].parentGO.SetActiveRecursively(false);
				enabledGUIGroups [i].enabledArrayPos = -1;
			}
		}
		// If the given group was not enabled, enable is called with the counter still at its value
		// from before the loop.
		if (guiGroup.isEnabled) {
			enabledGUIGroups [0] = guiGroup;
			enabledGUIGroups [0].enabledArrayPos = 0;
			enabledGUIGroupsCounter = 1;
		}else{
			enable(guiGroup);
		}
	}
	
	//enable
	public static void enable(GUIGroup guiGroup){
		if (guiGroup.isEnabled) {
			return;
		}
		guiGroup.isEnabled = true;
		guiGroup.parentGO.SetActiveRecursively(true);
		guiGroup.enabledArrayPos = enabledGUIGroupsCounter;
		enabledGUIGroups[enabledGUIGroupsCounter++] = guiGroup;
	}
	
	//delete
	public static void delete(GUIGroup guiGroup){
		if (guiGroup.enabledArrayPos != -1) {
			enabledGUIGroupsCounter --;
			enabledGUIGroups [guiGroup.enabledArrayPos] = enabledGUIGroups [enabledGUIGroupsCounter];
			enabledGUIGroups [guiGroup.enabledArrayPos].enabledArrayPos = guiGroup.enabledArrayPos;
		}

		// Unity's Destroy removes the root and all its children, including every object registered
		// through the add methods.
		Destroy (guiGroup.parentGO);
		guiGroup.gameObjects = null;
	}
	
	//ChangeLayer
	public static void changeLayer (Transform t, int newGUILayer) {
		tmpInt = (int)t.position.z - 1;
		tmpInt /= 2;
		tmpFloat = t.position.z - tmpInt * 2;
		t.position = new Vector3 (t.position.x, t.position.y, -(newGUILayer * 2) - tmpFloat);
	}
	/// <summary>
	/// Same as above, with the new layer given as a GUIDepthLayer value.
	/// </summary>
	public static void changeLayer (Transform t, GUIDepthLayer newGUILayer) {
		tmpInt = (int)t.position.z - 1;
		tmpInt /= 2;
		tmpFloat = t.position.z - tmpInt * 2;
		t.position = new Vector3 (t.position.x, t.position.y, -((int)newGUILayer * 2) - tmpFloat);
	}
	
	/// <summary>
	/// A single member set to the int value of GUIDepthLayer.background2.
	/// </summary>
	public enum EventLayerYPos { smallDecoration1 = (int)GUIDepthLayer.background2 }

	//getLayerZPos
	public static float getLayerZPos(int guiDepthLayer){
		return -guiDepthLayer * 2;
	}
	/// <summary>
	/// Same, for a GUIDepthLayer value.
	/// </summary>
	public static float getLayerZPos(GUIDepthLayer guiDepthLayer){
		return -(int)guiDepthLayer * 2;
	}
	
	//ExchangeZPos
	public static void ExchangeZPos(Transform a, Transform b){
		tmpFloat = a.position.z;
		a.position = new Vector3 (a.position.x, a.position.y, b.position.z);
		b.position = new Vector3 (b.position.x, b.position.y, tmpFloat);
	}

	//ChangeScrollViewRect
	public static void ChangeScrollViewRect (float x, float y, float widthPercent, float heightPercent) {
		scrollViewCamera.rect = new Rect ((subGroupLeft + x * subGroupWidth) / width * width / wholeScreenWidth + (GUILib.left - GUILib.wholeScreenLeft) / wholeScreenWidth,
		                                  1 - (subGroupTop + y * subGroupHeight) / height - heightPercent * subGroupHeight / height,
			                              widthPercent * subGroupWidth / width * width / wholeScreenWidth,
			                              heightPercent * subGroupHeight / height);
	}
	
	//DrawMask
	public static Transform DrawMask (float x, float y, float widthPercent, float heightPercent, float blurBorderWidth = 0.1f) {
		// z uses layer 11 at the current depth.
		currentGUILayer = 11;
		tmpT = CreateMesh.CreateMask (new Float4 (left, top, right, bottom), new Float4 (x*subGroupWidth, -y*subGroupHeight, (x + widthPercent)*subGroupWidth, (-y - heightPercent)*subGroupHeight), blurBorderWidth, 0.8f).transform;
		tmpT.position = new Vector3 (tmpT.position.x, tmpT.position.y, depth - currentGUILayer * 2);
		// The MeshCollider on layer 8 plus a GUI_Button let GetGUIButton's raycast return the
		// mask, so taps over it are caught.
		CreateMesh.tmpGO.AddComponent<MeshCollider> ();
		CreateMesh.tmpGO.layer = 8;
		CreateMesh.tmpGO.AddComponent<GUI_Button> ();
		return tmpT;
	}
	
	//DrawPuzzleMask
	public static Transform DrawPuzzleMask (float x, float y, float widthPercent, float heightPercent, float blurBorderWidth = 0.1f) {
		tmpT = CreateMesh.CreateMask (new Float4 (left, top - 0.44444f * height, right, bottom), new Float4 (x*subGroupWidth, top - 0.44444f * height - y*subGroupHeight, (x + widthPercent)*subGroupWidth, top - 0.44444f * height - (y + heightPercent)*subGroupHeight), blurBorderWidth, 0.5f).transform;
		tmpT.position = new Vector3 (tmpT.position.x, tmpT.position.y, depth - currentGUILayer * 2);
		CreateMesh.tmpGO.AddComponent<MeshCollider> ();
		CreateMesh.tmpGO.AddComponent<GUI_Button> ();
		CreateMesh.tmpGO.layer = 8;
		return tmpT;
	}

	//DrawPuzzleMask
	public static Transform DrawPuzzleMask(int outterX, int outterY, int outterWidth, int outterHeight, float x, float y, float widthPercent, float heightPercent, float blurBorderWidth = 0.1f){
		tmpT = CreateMesh.CreateMask (new Float4 (left + outterX * Puzzle.puzzleWorldWidth, bottom + Puzzle.puzzleWorldWidth * (5-outterY), left + (outterX + outterWidth) * Puzzle.puzzleWorldWidth, bottom + (5-outterHeight-outterY) * Puzzle.puzzleWorldWidth), new Float4 (left + x*Puzzle.puzzleWorldWidth, bottom + (5f-y)*Puzzle.puzzleWorldWidth, left + (x + widthPercent)*Puzzle.puzzleWorldWidth, bottom + (5f-heightPercent-y)*Puzzle.puzzleWorldWidth), blurBorderWidth, 0.5f).transform;
		tmpT.position = new Vector3 (tmpT.position.x, tmpT.position.y, depth - currentGUILayer * 2);
		CreateMesh.tmpGO.AddComponent<MeshCollider> ();
		CreateMesh.tmpGO.AddComponent<GUI_Button> ();
		CreateMesh.tmpGO.layer = 8;
		return tmpT;
	}
	
	//DrawMask
	public static void DrawMask (Rect outterRect, Rect innerRect, float blurBorderWidth = 0.2f) {
		CreateMesh.CreateMask (new Float4 (outterRect.x, outterRect.y, outterRect.x+outterRect.width, outterRect.y+outterRect.height), new Float4 (innerRect.x, -innerRect.y, innerRect.x+innerRect.width, -innerRect.y-innerRect.height), blurBorderWidth, 0.8f);
	}
	
	//GetGUIButton
	public static GUI_Button GetGUIButton () {
		RaycastHit hitButton;
		// With no touch or more than one touch, null is returned, and mouse input is not read.
		if(Input.touchCount==1){
			// The mask (1 << 8) | (1 << 9) limits hits to layers 8 and 9. If the hit object has no
			// GUI_Button, GetComponent gives null.
			if (Physics.Raycast (guiCamera.ScreenPointToRay (Input.touches[0].position), out hitButton, Mathf.Infinity, (1<<8) | (1<<9))) {
				return hitButton.transform.GetComponent<GUI_Button>();
			}
		}
		return null;
	}
}
