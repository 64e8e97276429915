/*
 * Shows a floating info panel with a player monster's name, element, attack, active skill name and
 * skill turn counter while a touch is held. Start builds the panel once and keeps static handles
 * to the text meshes that change. Display arms a short delayed coroutine and hooks UnDisplay to
 * the global mouse-up event. ActualDisplay fills the texts and fades the panel in. UnDisplay
 * cancels a pending display or fades out a shown one. All state is static, so there is one panel
 * shared by every caller.
 */
using UnityEngine;
using System.Collections;

public class ActiveSkillInfoBox : MonoBehaviour
{
	/// <summary>
	/// Handles to the text meshes that ActualDisplay rewrites; the static label texts are not kept.
	/// </summary>
	private static TextMesh _monsterNameTKText = null;
	private static TextMesh _attackTKText = null;
	private static TextMesh _elementTKText = null;
	private static TextMesh _skillNameTKText = null;
	private static TextMesh _turnLeftTKText = null;
	
	public static DialogBoxItem dialogBoxItem;
	/// <summary>
	/// True only while the panel is faded in; UnDisplay checks it before fading out.
	/// </summary>
	public static bool displayed = false;
	/// <summary>
	/// Set by Display and cleared by UnDisplay, so a mouse-up during the display delay stops
	/// ActualDisplay from showing the panel.
	/// </summary>
	public static bool canDisplay = false;
	public static PlayerMonsterInstance playerMonster = null;
	
	void Start(){
		float smallTextSize = 0.053f;
		float bigTextSize = 0.068f;
		
		dialogBoxItem = new DialogBoxItem();
		
		// The panel is drawn on GUI layer 27, inside a group spanning 62% by 22% of the screen.
		GUILibObject.currentGUILayer = 27;
		GUILib.beginGroup(0.19f, 0.07f, 0.62f, 0.22f);
		{
			// The background slot is filled and styled over three statements, and the counter only
			// advances on the last one, so the shader and colour calls below hit the same element.
			dialogBoxItem.myT[dialogBoxItem.myTCounter] = GUILib.addGO(
								0, 
								0, 
								1, 
								1, 
								Instantiate(AssetBank.skillInfoBoxT)as Transform, 
								ScaleMode.StretchToFill
								);
			dialogBoxItem.myT[dialogBoxItem.myTCounter].renderer.material.shader = ShaderLib.normalShader;
			dialogBoxItem.myT[dialogBoxItem.myTCounter++].renderer.material.color = new Color(1, 1, 1, 0.9019608f);
		
			dialogBoxItem.myT[dialogBoxItem.myTCounter++] = GUILib.addText(0.1f, 0.10f, 0.8f, 1, "Monster Name", bigTextSize, TextAnchor.UpperCenter);
			// GUILibObject.tmpTextMesh holds the mesh of the latest addText call, so it must be
			// read right after that call.
			_monsterNameTKText = GUILibObject.tmpTextMesh;
			
			dialogBoxItem.myT[dialogBoxItem.myTCounter++] = GUILib.addText(0.1f, 0.30f, 1, 1, Locale.t("LABEL_60"), smallTextSize, TextAnchor.UpperLeft);
			
			dialogBoxItem.myT[dialogBoxItem.myTCounter++] = GUILib.addText(0.1f, 0.45f, 1, 1, Locale.t("LABEL_13"), smallTextSize, TextAnchor.UpperLeft);
			
			dialogBoxItem.myT[dialogBoxItem.myTCounter++] = GUILib.addText(0.1f, 0.60f, 1, 1, Locale.t("LABEL_123"), smallTextSize, TextAnchor.UpperLeft);

			dialogBoxItem.myT[dialogBoxItem.myTCounter++] = GUILib.addText(0.1f, 0.75f, 10, 10, Locale.t("LABEL_65"), smallTextSize, TextAnchor.UpperLeft);
			
			dialogBoxItem.myT[dialogBoxItem.myTCounter++] = GUILib.addText(0.34f, 0.30f, 1, 1, Locale.t("LABEL_51"), smallTextSize, TextAnchor.UpperLeft);
			_elementTKText = GUILibObject.tmpTextMesh;
			
			// The placeholder digits are replaced by ActualDisplay before the panel is shown.
			dialogBoxItem.myT[dialogBoxItem.myTCounter++] = GUILib.addText(0.34f, 0.45f, 1, 1, "111111111", smallTextSize, TextAnchor.UpperLeft);
			_attackTKText = GUILibObject.tmpTextMesh;
			GUILibObject.tmpR.material.color = Color.green;
			
			dialogBoxItem.myT[dialogBoxItem.myTCounter++] = GUILib.addText(0.34f, 0.75f, 10, 10, "111111111", smallTextSize, TextAnchor.UpperLeft);
			_turnLeftTKText = GUILibObject.tmpTextMesh;
			GUILibObject.tmpR.material.color = Color.green;
			
			dialogBoxItem.myT[dialogBoxItem.myTCounter++] = GUILib.addText(0.34f, 0.6f, 1, 1, "1234567", smallTextSize, TextAnchor.UpperLeft);
			_skillNameTKText = GUILibObject.tmpTextMesh;
			GUILibObject.tmpR.material.color = Color.green;
		}
		// finishCreation is called inside the group, before endGroup.
		dialogBoxItem.finishCreation();
		GUILib.endGroup();
	}
	
	/// <summary>
	/// The first call waits 0.15 s before showing. While canDisplay stays true, later calls show at
	/// once. Each call adds UnDisplay to the mouse-up event.
	/// </summary>
	public static void Display(PlayerMonsterInstance playerMonster){
		ActiveSkillInfoBox.playerMonster = playerMonster;

		if(canDisplay == false){
			CoroutineControl.instance.StartCoroutine( ActualDisplay(0.15f) );
			canDisplay = true;
		}else{
			CoroutineControl.instance.StartCoroutine( ActualDisplay(0) );
		}

		DetectGUIButton.globalMouseUpEvent += UnDisplay;
	}
	
	public static IEnumerator ActualDisplay(float time){
		yield return new WaitForSeconds(time);
		// Shows nothing if the press was released during the wait, which clears canDisplay, or if
		// no touch remains.
		if(canDisplay && Input.touchCount != 0){
			displayed = true;
			
			// A monster without an active skill sets displayed but leaves the panel hidden.
			if(playerMonster.activeSkill != null){
				_monsterNameTKText.text = playerMonster.mData.mName;

				_elementTKText.text = Locale.t(Element.ELEMENTNAME[playerMonster.mData.mElement]);
				_elementTKText.renderer.material.color = Element.ELEMENTCOLOR[playerMonster.mData.mElement];
				
				// Attack is cast to int, so 152.8 shows as 152.
				_attackTKText.text = ((int)playerMonster.mData.mAttack).ToString();

				// Shows as, for example, "3  /  5".
				_turnLeftTKText.text = playerMonster.mData.currentActiveSkillRound + "  /  " + playerMonster.mData.totalActiveSkillRound;

				_skillNameTKText.text = playerMonster.mData.mActiveSkill.name;
				
				dialogBoxItem.Activate_Alpha();
			}
		}
	}
	
	/// <summary>
	/// Fades out only when the panel was shown. It always clears canDisplay and removes itself from
	/// the mouse-up event.
	/// </summary>
	public static void UnDisplay(){
		if(displayed){
			PlayerMonsterInstance.displayInfoStarted = false;
			dialogBoxItem.DeActivate_Alpha();
			displayed = false;
		}
		canDisplay = false;
		
		DetectGUIButton.globalMouseUpEvent -= UnDisplay;
	}
}
