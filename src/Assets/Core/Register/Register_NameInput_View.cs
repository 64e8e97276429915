/*
 * Registration step where the player types a name using the platform touch-screen keyboard. Setup
 * wires the cancel, text-field and OK taps, and WalkedIn opens the keyboard. While a keyboard is
 * open, Update polls it every frame, copies its text into str, shows a length-limited version in
 * name_TM and closes the keyboard once it reports done. Confirm rejects an empty name; otherwise
 * it asks for confirmation, then stores the name in runtimeData and moves on to partner selection.
 * Back returns to the landing screen and queues a restart of registration.
 */
using UnityEngine;

public class Register_NameInput_View : View 
{
	public const int MAXLENGTH = 8;
	TouchScreenKeyboard keyboard;

	public string str = string.Empty;

	public TextMesh name_TM;
	public TapButton textField;
	public SingleButton_Prefab btn_OK;

	public TapButton wholeScreen;

	public ContainerObject onlyTitleBar;
	public TextMesh onlyTitle_TM;

	public ContainerObject container;
	public TextMesh dialogTitle_TM;

	public GameObject p_Button;

	public SingleButton_Prefab onlyBackBtn;

	public override void Setup()
	{
		base.Setup ();

		// The cancel button is created from p_Button only when none was assigned, so a repeated
		// Setup reuses the existing one.
		if(onlyBackBtn == null){
			GameObject btnObj = Object.Instantiate(p_Button) as GameObject;
			btnObj.transform.parent = transform;
			btnObj.transform.localPosition = new Vector3(0, -740, 0);
			onlyBackBtn = btnObj.GetComponent<SingleButton_Prefab>();
		}
		onlyBackBtn.SetUp(Locale.t("LABEL_CANCEL"));
		onlyBackBtn.onTap += ()=>{
			this.BackPressed();
		};
		textField.onTap += _OpenKeyboard;
		textField.onTap += () =>{
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
		};

		btn_OK.SetUp( Locale.t("LABEL_OK") );
		btn_OK.onTap += Confirm;
		btn_OK.onTap += () =>{
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
		};

		wholeScreen.gameObject.SetActive(false);
		wholeScreen.transform.localPosition = new Vector3(wholeScreen.transform.localPosition.x,wholeScreen.transform.localPosition.y,-1500f);
	}

	void Update()
	{
		// keyboard is non-null only between _OpenKeyboard and _CloseKeyboard, so polling stops as
		// soon as the keyboard is closed.
		if(keyboard != null)
		{
			str = keyboard.text;
			if(str.Length > 0){
				updateTM();
			}
			else
				name_TM.text = string.Empty;
			if(keyboard.done)
				_CloseKeyboard();
		}
		
	}

	public void updateTM(){
		// The displayed text is cut to Core.Config.nameLength by the header's TextContent, so
		// name_TM can hold less than str; Confirm later reads name_TM, not str.
		name_TM.text = MenuLayer.GetHeader().name_TM.GetComponent<TextContent>().GetStringWithinLength(str, Core.Config.nameLength);
	}

	void _OpenKeyboard()
	{
		// Opens with the current displayed text, so reopening continues editing the existing name
		// instead of starting blank.
		keyboard = TouchScreenKeyboard.Open(name_TM.text);
	}

	void _CloseKeyboard()
	{
		if(keyboard != null)
		{
			keyboard.active = false;
			keyboard = null;
		}
	}

	public void Confirm(){

		// Validation checks the displayed, length-limited text, so a keyboard string that displays
		// as empty is refused.
		if (name_TM.text.Length == 0)
		{
			new DialogBuilder (Locale.t("DIALOG_2")).Show();
		}
		else
		{
			DialogBuilder builder = new DialogBuilder();
			builder.SetTitle(Locale.t("DIALOG_53"));
			builder.AddButton(Locale.t("LABEL_OK"), () =>
			{
				// The name is read when OK is tapped, not when the dialog was built.
				Game.runtimeData.registerName = name_TM.text;
				ViewController.SwitchView (ViewIndex.REGISTER_PARTNERSELECTION);
			}, false, true);
			builder.AddButton(Locale.t("LABEL_CANCEL"), null, false, true);
			builder.Show();
			// Closing the keyboard stops Update from overwriting name_TM while the confirmation
			// dialog is open.
			_CloseKeyboard();
		}
	}

	public override float WalkIn()
	{
		base.WalkIn();
		// The field is cleared on every walk-in, so returning from partner selection starts with
		// an empty name.
		ResetNameField();
		onlyTitleBar.WalkIn(0, 0, 0);
		container.WalkIn(0.025f, 0, 0);
		return 0.3f;
	}

	public override void WalkedIn()
	{
		_OpenKeyboard();
		base.WalkedIn();
	}

	public override float WalkOut()
	{
		base.WalkOut();

		onlyTitleBar.WalkOut(0, 0, 0);
		container.WalkOut(0.025f, 0, 0);

		return 0.3f;
	}

	public override void BackPressed()
	{
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView(ViewIndex.LANDING_START);
		// The callback is assigned after the switch; it restarts registration on the landing view
		// with an empty completion action.
		Landing_TouchScreenToStartView.onStandBy = ()=>{
			Landing_TouchScreenToStartView.StartWithRegister(()=>{});
		};
	}

	public void ResetNameField()
	{
		str = string.Empty;
		name_TM.text = str;
	}
}
