/*
 * Places flat pictures and existing objects on a virtual screen plane in front of a camera, so
 * that layout given as fractions of the view becomes 3D world positions. setCamera must run first.
 * It records the camera's position, field of view, pitch and yaw, and works out the world-space
 * width, height and top-left corner of the view at a chosen depth. changeDepth and
 * changeDeltaDepth move that plane, and endChangeDepth restores the rectangle saved by setCamera
 * or ResetCamera. Each add method lays out in the unrotated plane z = cameraPos.z + depth, then
 * swings the result around the camera by its pitch and yaw so it sits in front of the view.
 */
using UnityEngine;

public class GUI3DLib : JO {
	
	/// <summary>
	/// Snapshot of the camera position taken by setCamera or ResetCamera; later camera moves have
	/// no effect until ResetCamera runs again.
	/// </summary>
	public static Vector3 cameraPos;
	/// <summary>
	/// Camera pitch and yaw in degrees as Unity reports them (0 to 360). The camera's roll
	/// (eulerAngles.z) is never read, so placed objects ignore it.
	/// </summary>
	public static float cameraLookDownAngle;
	public static float cameraLookRightAngle;
	/// <summary>
	/// Both sides share the 2·tan(fov/2)·depth factor, so widthToHeight is always the camera aspect
	/// (for example 1.777 at 16:9), whatever the depth.
	/// </summary>
	public static float widthToHeight;
	public static float heightToWidth;
	/// <summary>
	/// These mirror the subGroup values after each recompute. The add methods read only the
	/// subGroup fields, so changing those moves placement while these stay as they are.
	/// </summary>
	public static float top;
	public static float width;
	public static float height;
	public static float left;
	/// <summary>
	/// Rectangle in world units that all fractional placement uses: subGroupLeft is the x of its
	/// left edge and subGroupTop the y of its top edge, both before rotation.
	/// </summary>
	public static float subGroupTop;
	public static float subGroupWidth;
	public static float subGroupHeight;
	public static float subGroupLeft;
	
	/// <summary>
	/// Needed by ResetCamera, changeDepth and changeDeltaDepth for the field of view and aspect; it
	/// stays null until setCamera has run.
	/// </summary>
	public static Camera theCamera;
	private static float fieldOfView;
	
	/// <summary>
	/// Saved depth and rectangle that endChangeDepth restores; only setCamera writes oriDepth.
	/// </summary>
	private static float oriDepth;
	private static float depth;
	private static float oriTop;
	private static float oriWidth;
	private static float oriHeight;
	private static float oriLeft;
	
	/// <summary>
	/// Depth is a distance along the unrotated forward axis; the rectangle is the part of the view
	/// that exactly fills the screen at that distance.
	/// </summary>
	public static void setCamera (Camera camera, float picDepth) {
		theCamera = camera;
		fieldOfView = camera.fieldOfView;
		cameraPos = camera.transform.position;
		cameraLookDownAngle = camera.transform.eulerAngles.x;
		cameraLookRightAngle = camera.transform.eulerAngles.y;
		oriDepth = depth = picDepth;
		// Frustum size at a distance: with fov 60, depth 10 and aspect 1.5, height = 2·tan(30°)·10
		// ≈ 11.55 and width ≈ 17.32.
		subGroupWidth = 2.0f * Mathf.Tan (fieldOfView / 2 * Mathf.Deg2Rad)
			* depth * camera.aspect;
		subGroupHeight = 2.0f * Mathf.Tan (fieldOfView / 2 * Mathf.Deg2Rad)
			* depth;
		width = subGroupWidth;
		height = subGroupHeight;
		// Centring on cameraPos assumes a camera looking straight along +z; the per-object
		// RotateAround calls later apply the real orientation.
		top = subGroupTop = cameraPos.y + subGroupHeight / 2;
		left = subGroupLeft = cameraPos.x - subGroupWidth / 2;
		oriHeight = height;
		oriWidth = width;
		oriTop = top;
		oriLeft = left;
		widthToHeight = width / height;
		heightToWidth = height / width;
	}
	
	/// <summary>
	/// Re-reads the stored camera but keeps the current depth, not oriDepth. The saved rectangle
	/// therefore becomes the one at whatever depth is active, while oriDepth keeps its setCamera
	/// value.
	/// </summary>
	public static void ResetCamera () {
		fieldOfView = theCamera.fieldOfView;
		cameraPos = theCamera.transform.position;
		cameraLookDownAngle = theCamera.transform.eulerAngles.x;
		cameraLookRightAngle = theCamera.transform.eulerAngles.y;
		subGroupWidth = 2.0f * Mathf.Tan (fieldOfView / 2 * Mathf.Deg2Rad)
			* depth * theCamera.aspect;
		subGroupHeight = 2.0f * Mathf.Tan (fieldOfView / 2 * Mathf.Deg2Rad)
			* depth;
		width = subGroupWidth;
		height = subGroupHeight;
		top = subGroupTop = cameraPos.y + subGroupHeight / 2;
		left = subGroupLeft = cameraPos.x - subGroupWidth / 2;
		oriHeight = height;
		oriWidth = width;
		oriTop = top;
		oriLeft = left;
		widthToHeight = width / height;
		heightToWidth = height / width;
	}
	
	/// <summary>
	/// The parameter shadows the field, hence the qualified assignment. The saved ori values are
	/// left alone, so endChangeDepth can still return to them; the ratio fields need no update
	/// because they do not depend on depth.
	/// </summary>
	public static void changeDepth (float depth) {
		GUI3DLib.depth = depth;
		subGroupWidth = 2.0f * Mathf.Tan (fieldOfView / 2 * Mathf.Deg2Rad)
			* depth * theCamera.aspect;
		subGroupHeight = 2.0f * Mathf.Tan (fieldOfView / 2 * Mathf.Deg2Rad)
			* depth;
		width = subGroupWidth;
		height = subGroupHeight;
		top = subGroupTop = cameraPos.y + subGroupHeight / 2;
		left = subGroupLeft = cameraPos.x - subGroupWidth / 2;
	}
	
	public static void changeDeltaDepth (float depthDelta) {
		// Deltas add up across calls; reaching a depth of zero shrinks the rectangle to a point at
		// the camera.
		depth += depthDelta;
		subGroupWidth = 2.0f * Mathf.Tan (fieldOfView / 2 * Mathf.Deg2Rad)
			* depth * theCamera.aspect;
		subGroupHeight = 2.0f * Mathf.Tan (fieldOfView / 2 * Mathf.Deg2Rad)
			* depth;
		width = subGroupWidth;
		height = subGroupHeight;
		top = subGroupTop = cameraPos.y + subGroupHeight / 2;
		left = subGroupLeft = cameraPos.x - subGroupWidth / 2;
	}
	
	/// <summary>
	/// Restores the saved depth and rectangle without re-reading the camera.
	/// </summary>
	public static void endChangeDepth () {
		depth = oriDepth;
		top = subGroupTop = oriTop;
		width = subGroupWidth = oriWidth;
		height = subGroupHeight = oriHeight;
		left = subGroupLeft = oriLeft;
	}
	
	/// <summary>
	/// x and y give the top-left corner as fractions of the rectangle (0,0 is the top-left corner,
	/// 1,1 the bottom-right). widthPercent and heightPercent give the size as fractions of its
	/// width and height.
	/// </summary>
	public static Transform addPic (float x, float y, float widthPercent, float heightPercent, Texture
		pic = null, Float4 UV = null) {
		// CreateRect receives half the target width and height.
		tmpGO = CreateRect.Create (subGroupWidth*widthPercent/2, subGroupHeight*heightPercent / 2, pic, UV, 64);
		// Layer 0 is Unity's Default layer.
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		// Centre = corner plus half the size. With width 10, height 5, left -5, top 2.5, x 0.1, y
		// 0.2, wp 0.3 and hp 0.4: x = -5+1+1.5 = -2.5 and y = 2.5-1-1 = 0.5.
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                           subGroupTop - y * subGroupHeight
			- heightPercent * subGroupHeight / 2,
		                           cameraPos.z + depth);
		// Pitch about world right first, then yaw about world up, both around the camera, to match
		// Unity's Euler order for the recorded camera angles. Swapping the two calls would place
		// items off the view whenever both angles are non-zero.
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}
	
	/// <summary>
	/// Single-size form: the vertical centre offset also uses widthPercent·subGroupWidth, so the
	/// centre is placed as for a square whose side is that fraction of the width, while y still
	/// counts in subGroupHeight.
	/// </summary>
	public static Transform addPic (float x, float y, float widthPercent, Texture
		pic = null, Float4 UV = null) {
		tmpGO = CreateRect.Create (subGroupWidth*widthPercent/2, pic, UV);
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                           subGroupTop - y * subGroupHeight
			 - widthPercent * subGroupWidth / 2,
		                           cameraPos.z + depth);
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}
	
	/// <summary>
	/// Vertical position and size are measured in units of the rectangle width, so a heightPercent
	/// equal to widthPercent gives a square on any aspect; with width 10, y = 0.1 moves the corner
	/// 1 unit down.
	/// </summary>
	public static Transform addPicRelateToWidth (float x, float y, float widthPercent, float heightPercent, Texture
		pic = null, Float4 UV = null) {
		tmpGO = CreateRect.Create (subGroupWidth*widthPercent/2, subGroupWidth * heightPercent / 2, pic, UV, 64);
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                           subGroupTop - y * subGroupWidth
			- heightPercent * subGroupWidth / 2,
		                           cameraPos.z + depth);
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}
	
	/// <summary>
	/// Square form of the width-relative layout: both offsets and the size come from
	/// widthPercent·subGroupWidth.
	/// </summary>
	public static Transform addPicRelateToWidth (float x, float y, float widthPercent, Texture
		pic = null, Float4 UV = null) {
		tmpGO = CreateRect.Create (subGroupWidth*widthPercent/2, pic, UV);
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                             subGroupTop - y * subGroupWidth
			 - widthPercent * subGroupWidth / 2,
		                             cameraPos.z + depth);
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}

	/// <summary>
	/// x and y are the world coordinates of the top-left corner, and width and height are world
	/// sizes; only the depth plane and the rotation come from the camera state.
	/// </summary>
	public static Transform addPicRelateToWorldPos (float x, float y, float width, float height, Texture
		pic = null, Float4 UV = null) {
		tmpGO = CreateRect.Create (width / 2, height / 2, pic, UV, 64);
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (x + width / 2,
		                             y - height / 2,
		                             cameraPos.z + depth);
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}

	/// <summary>
	/// The Material overloads repeat the Texture ones exactly, including the rotation step.
	/// </summary>
	public static Transform addPic (float x, float y, float widthPercent, float heightPercent, Material
		pic = null, Float4 UV = null) {
		tmpGO = CreateRect.Create (subGroupWidth*widthPercent/2, subGroupHeight*heightPercent / 2, pic, UV, 64);
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                           subGroupTop - y * subGroupHeight
			- heightPercent * subGroupHeight / 2,
		                           cameraPos.z + depth);
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}
	
	/// <summary>
	/// As with the Texture version, y is scaled by subGroupHeight but the half-size offset uses the
	/// width.
	/// </summary>
	public static Transform addPic (float x, float y, float widthPercent, Material
		pic = null, Float4 UV = null) {
		tmpGO = CreateRect.Create (subGroupWidth*widthPercent/2, pic, UV);
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                           subGroupTop - y * subGroupHeight
			- widthPercent * subGroupWidth / 2,
		                           cameraPos.z + depth);
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}
	
	/// <summary>
	/// Same width-relative layout as the Texture overload, with a Material.
	/// </summary>
	public static Transform addPicRelateToWidth (float x, float y, float widthPercent, float heightPercent, Material
		pic = null, Float4 UV = null) {
		tmpGO = CreateRect.Create (subGroupWidth*widthPercent/2, subGroupWidth * heightPercent / 2, pic, UV, 64);
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                           subGroupTop - y * subGroupWidth
			- heightPercent * subGroupWidth / 2,
		                           cameraPos.z + depth);
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}
	
	public static Transform addPicRelateToWidth (float x, float y, float widthPercent, Material
		pic = null, Float4 UV = null) {
		tmpGO = CreateRect.Create (subGroupWidth*widthPercent/2, pic, UV);
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                             subGroupTop - y * subGroupWidth
			 - widthPercent * subGroupWidth / 2,
		                             cameraPos.z + depth);
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}
	

	/// <summary>
	/// World-unit layout with a Material; the depth plane and the rotation still follow the camera
	/// state.
	/// </summary>
	public static Transform addPicRelateToWorldPos (float x, float y, float width, float height, Material
		pic = null, Float4 UV = null) {
		tmpGO = CreateRect.Create (width / 2, height / 2, pic, UV, 64);
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (x + width / 2,
		                             y - height / 2,
		                             cameraPos.z + depth);
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}
	
	/// <summary>
	/// These overloads take explicit per-vertex UVs; pic and uv have no defaults.
	/// </summary>
	public static Transform addPic (float x, float y, float widthPercent, float heightPercent, Material
		pic, Vector2[] uv) {
		tmpGO = CreateRect.Create (subGroupWidth*widthPercent/2, subGroupHeight*heightPercent / 2, pic, uv, 64);
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                           subGroupTop - y * subGroupHeight
			- heightPercent * subGroupHeight / 2,
		                           cameraPos.z + depth);
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}
	
	/// <summary>
	/// Square form with explicit UVs; the vertical offset again uses widthPercent·subGroupWidth.
	/// </summary>
	public static Transform addPic (float x, float y, float widthPercent, Material
		pic, Vector2[] uv) {
		tmpGO = CreateRect.Create (subGroupWidth*widthPercent/2, pic, uv);
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                           subGroupTop - y * subGroupHeight
			- widthPercent * subGroupWidth / 2,
		                           cameraPos.z + depth);
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}
	
	/// <summary>
	/// Width-relative layout with explicit UVs.
	/// </summary>
	public static Transform addPicRelateToWidth (float x, float y, float widthPercent, float heightPercent, Material
		pic, Vector2[] uv) {
		tmpGO = CreateRect.Create (subGroupWidth*widthPercent/2, subGroupWidth * heightPercent / 2, pic, uv, 64);
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                           subGroupTop - y * subGroupWidth
			- heightPercent * subGroupWidth / 2,
		                           cameraPos.z + depth);
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}
	
	public static Transform addPicRelateToWidth (float x, float y, float widthPercent, Material
		pic, Vector2[] uv) {
		tmpGO = CreateRect.Create (subGroupWidth*widthPercent/2, pic, uv);
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                             subGroupTop - y * subGroupWidth
			 - widthPercent * subGroupWidth / 2,
		                             cameraPos.z + depth);
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}
	

	/// <summary>
	/// World-unit layout with explicit UVs.
	/// </summary>
	public static Transform addPicRelateToWorldPos (float x, float y, float width, float height, Material
		pic, Vector2[] uv) {
		tmpGO = CreateRect.Create (width / 2, height / 2, pic, uv, 64);
		tmpGO.layer = 0;
		tmpT = tmpGO.transform;
		tmpT.position = new Vector3 (x + width / 2,
		                             y - height / 2,
		                             cameraPos.z + depth);
		tmpT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		tmpT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return tmpT;
	}

	/// <summary>
	/// Moves an existing object's pivot to the fractional point with no size offset, because
	/// centerX and centerY name the centre, not a corner.
	/// </summary>
	public static Transform addGO (float centerX, float centerY, Transform gameObjectT) {
		gameObjectT.position = new Vector3 (subGroupLeft + centerX * subGroupWidth,
		                           subGroupTop - centerY * subGroupHeight,
		                           cameraPos.z + depth);
		// RotateAround also turns the object's own rotation, so any rotation it already has is
		// kept and the camera pitch and yaw are added on top. Calling this twice on one transform
		// resets the position but compounds the rotation.
		gameObjectT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		gameObjectT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return gameObjectT;
	}
	
	public static Transform addGO (float x, float y, float widthPercent, float heightPercent, Transform gameObjectT) {
		// The transform needs a renderer; bounds.size is its world-space box, measured before this
		// method's rotation.
		tmpVector3 = gameObjectT.renderer.bounds.size;
		// Scale is multiplied by target/current size: bounds 2 wide, target 10·0.3 = 3 and
		// localScale.x 1 give 1.5. z scale is forced to 1, and a zero bounds extent makes the
		// division yield Infinity or NaN.
		gameObjectT.localScale = new Vector3 (gameObjectT.localScale.x * (subGroupWidth * widthPercent / tmpVector3.x),
		                                      gameObjectT.localScale.y * (subGroupHeight * heightPercent / tmpVector3.y),
		                                      1);
		gameObjectT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                                    subGroupTop - y * subGroupHeight
			- heightPercent * subGroupHeight / 2,
		                                    cameraPos.z + depth);
		gameObjectT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		gameObjectT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return gameObjectT;
	}
	
	/// <summary>
	/// The target height is widthPercent·subGroupWidth, so the object is stretched to a square
	/// footprint whatever its own proportions.
	/// </summary>
	public static Transform addGO (float x, float y, float widthPercent, Transform gameObjectT) {
		tmpVector3 = gameObjectT.renderer.bounds.size;
		gameObjectT.localScale = new Vector3 (gameObjectT.localScale.x * (subGroupWidth * widthPercent / tmpVector3.x),
		                                      gameObjectT.localScale.y * (subGroupWidth * widthPercent / tmpVector3.y),
		                                      1);
		gameObjectT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                                    subGroupTop - y * subGroupHeight
			- widthPercent * subGroupWidth / 2,
		                                    cameraPos.z + depth);
		gameObjectT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		gameObjectT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return gameObjectT;
	}
	
	/// <summary>
	/// Size and vertical position are in units of the rectangle width, matching
	/// addPicRelateToWidth.
	/// </summary>
	public static Transform addGORelateToWidth (float x, float y, float widthPercent, float heightPercent, Transform gameObjectT) {
		tmpVector3 = gameObjectT.renderer.bounds.size;
		gameObjectT.localScale = new Vector3 (gameObjectT.localScale.x * (subGroupWidth * widthPercent / tmpVector3.x),
		                                      gameObjectT.localScale.y * (subGroupWidth * heightPercent / tmpVector3.y),
		                                      1);
		gameObjectT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                                    subGroupTop - y * subGroupWidth
			- heightPercent * subGroupWidth / 2,
		                                    cameraPos.z + depth);
		gameObjectT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		gameObjectT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return gameObjectT;
	}
	
	/// <summary>
	/// Square, width-relative form: both axes are scaled to widthPercent·subGroupWidth.
	/// </summary>
	public static Transform addGORelateToWidth (float x, float y, float widthPercent, Transform gameObjectT) {
		tmpVector3 = gameObjectT.renderer.bounds.size;
		gameObjectT.localScale = new Vector3 (gameObjectT.localScale.x * (subGroupWidth * widthPercent / tmpVector3.x),
		                                      gameObjectT.localScale.y * (subGroupWidth * widthPercent / tmpVector3.y),
		                                      1);
		gameObjectT.position = new Vector3 (subGroupLeft + x * subGroupWidth
			+ widthPercent * subGroupWidth / 2,
		                                    subGroupTop - y * subGroupWidth
			- widthPercent * subGroupWidth / 2,
		                                    cameraPos.z + depth);
		gameObjectT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		gameObjectT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		return gameObjectT;
	}
	
	/// <summary>
	/// Width and height are world sizes and x and y the world top-left corner before rotation.
	/// </summary>
	public static Transform addGORelateToWorldPos (float x, float y, float width, float height, Transform gameObjectT) {
		tmpVector3 = gameObjectT.renderer.bounds.size;
		gameObjectT.localScale = new Vector3 (gameObjectT.localScale.x * (width
		                                      / tmpVector3.x),
		                                      gameObjectT.localScale.y * (height
		                                      / tmpVector3.y),
		                                      1);
		gameObjectT.position = new Vector3 (x + width / 2,
		                             y - height / 2,
		                             cameraPos.z + depth);
		// Logs the position before and after the rotation, through the print method available to
		// this class.
		print (gameObjectT.position);
		gameObjectT.RotateAround (cameraPos, Vector3.right, cameraLookDownAngle);
		gameObjectT.RotateAround (cameraPos, Vector3.up, cameraLookRightAngle);
		print (gameObjectT.position);
		return gameObjectT;
	}
}
