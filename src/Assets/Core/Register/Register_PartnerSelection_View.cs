/*
 * Partner selection step. PreWalkIn creates three selection entries stacked vertically under
 * container_T, binds them to water, fire and grass, and creates a cancel button. Tapping an entry
 * stores its element in runtimeData.selectedPartner and switches to the confirm view, which reads
 * that value. WalkIn clears the selection and staggers the entrance animations, and back returns
 * to name input.
 */
using UnityEngine;

public class Register_PartnerSelection_View : View 
{
	public ContainerObject onlyTitleBar;
	public TextMesh onlyTitle_TM;
	
	public GameObject p_Selection;
	public Transform container_T;
	
	public Register_ParnterSelection_Prefab[] btn_Selections = new Register_ParnterSelection_Prefab[3];
	
	private SingleButton_Prefab onlyBackBtn;
	
	public GameObject p_Button;
	
	public override bool PreWalkIn()
	{
		int localY = -100;
		GameObject tmpGO;
		// The fixed count of 3 matches the array size and the three SetUp calls below; entries
		// land at y = -100, -325 and -550.
		for (int i = 0; i < 3; i++)
		{
			tmpGO = Object.Instantiate(p_Selection) as GameObject;
			tmpGO.transform.parent = container_T;
			tmpGO.transform.localPosition = new Vector3(0, localY, 0);
			btn_Selections[i] = tmpGO.GetComponent<Register_ParnterSelection_Prefab>();
			localY-=225;
		}
		
		// Index order is water, fire, grass, and each tap stores the element of its own index.
		btn_Selections[0].SetUp( Locale.t("MONSTER_1") , Element.ID.WATER);
		btn_Selections[0].onTap += delegate {
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			Game.runtimeData.selectedPartner = Element.ID.WATER;
			ViewController.SwitchView( ViewIndex.REGISTER_PARTNERCONFIRM ); 
		};
		btn_Selections[1].SetUp( Locale.t("MONSTER_5") , Element.ID.FIRE);
		btn_Selections[1].onTap += delegate {
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			Game.runtimeData.selectedPartner = Element.ID.FIRE;
			ViewController.SwitchView( ViewIndex.REGISTER_PARTNERCONFIRM );
		};
		btn_Selections[2].SetUp( Locale.t("MONSTER_9") , Element.ID.GRASS);
		btn_Selections[2].onTap += delegate {
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			Game.runtimeData.selectedPartner = Element.ID.GRASS;
			ViewController.SwitchView( ViewIndex.REGISTER_PARTNERCONFIRM );
		};

		GameObject btnObj = Object.Instantiate(p_Button) as GameObject;
		btnObj.transform.parent = transform;
		btnObj.transform.localPosition = new Vector3(0, -880, 0);
		onlyBackBtn = btnObj.GetComponent<SingleButton_Prefab>();
		onlyBackBtn.ORIGIN_X = 960;
		onlyBackBtn.TARGET_X = 320;

		onlyBackBtn.SetUp(Locale.t("LABEL_CANCEL"));
		onlyBackBtn.onTap += ()=>{
			this.BackPressed();

		};


		return base.PreWalkIn();
	}

	public override float WalkIn()
	{
		// Reset on each walk-in so no earlier choice remains set until a tap stores a new one.
		Game.runtimeData.selectedPartner = Element.ID.NONE;

		onlyTitleBar.WalkIn();

		// Delays rise by 0.025 per entry (0.025, 0.05, 0.075, then 0.1 for the cancel button), so
		// the items enter one after another.
		btn_Selections[0].gameObject.GetComponent<ContainerObject>().WalkIn(0.025f, 0, 0);
		btn_Selections[1].gameObject.GetComponent<ContainerObject>().WalkIn(0.05f, 0, 0);
		btn_Selections[2].gameObject.GetComponent<ContainerObject>().WalkIn(0.075f, 0, 0);

		onlyBackBtn.WalkIn(0.1f, 0, 0);

		return 0.375f;
	}

	public override float WalkOut()
	{
		onlyTitleBar.WalkOut();

		btn_Selections[0].gameObject.GetComponent<ContainerObject>().WalkOut(0.025f, 0, 0);
		btn_Selections[1].gameObject.GetComponent<ContainerObject>().WalkOut(0.05f, 0, 0);
		btn_Selections[2].gameObject.GetComponent<ContainerObject>().WalkOut(0.075f, 0, 0);

		onlyBackBtn.WalkOut(0.1f, 0, 0);
		
		return 0.375f;
	}

	public override void BackPressed()
	{
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView(ViewIndex.REGISTER_NAMEINPUT);
	}
}
