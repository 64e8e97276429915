/*
 * Base class for menu screens that share one title bar, back button and pair of side menu buttons
 * owned by ViewController. Setup picks which of those widgets this view uses, from the have*
 * flags. PreWalkIn then parents and positions each chosen widget under this view. WalkIn and
 * WalkOut animate whichever widgets are non-null and return 0.25. Subclasses override the virtual
 * hooks for button presses, item taps and transition stages.
 */
using System;
using UnityEngine;

public class View : iMonoBehaviour
{
	public ViewIndex viewIdentifier;

	public bool haveLeftButton = false;
	public bool haveRightButton = false;

	public bool blockFooter = false;

	public bool haveTitleBar = true;
	public bool haveBackButton = true;

	public MenuTitleBar titleBar;
	public MenuTitleBarBackButton backBtn;

	public MenuButton_Prefab menuBtn_L;
	public MenuButton_Prefab menuBtn_R;

	public Texture2D[] texturesUnloadWhenDestory;
	
	/// <summary>
	/// Left at this default, SetupTitleBar logs a warning naming viewIdentifier, so subclasses
	/// should assign it before the title bar is set up.
	/// </summary>
	protected string _titleName = "NOT SET YET!";
	public bool isRequireUI = true;

	//Left and right button name could be changed afterwards.
	protected string _rightBtnName
	{
		get
		{
			if(ViewController.menuBtn_Right != null)
			{
				return ViewController.menuBtn_Right.title_TC.Text;
			}

			return String.Empty;

		}
		// The write happens only when ViewController has a shared right button. It updates that
		// button and, if assigned, this view's own menuBtn_R.
		set
		{
			if(ViewController.menuBtn_Right != null)
			{
				ViewController.menuBtn_Right.presetTitle = value;
				if(menuBtn_R != null)
				{
					menuBtn_R.presetTitle = value;
				}
			}
		}
	}
	protected string _leftBtnName
	{
		get
		{
			if(ViewController.menuBtn_Left != null)
			{
				return ViewController.menuBtn_Left.title_TC.Text;
			}
			
			return string.Empty;
		}
		set
		{
			if(ViewController.menuBtn_Left != null)
			{
				ViewController.menuBtn_Left.presetTitle = value;
				if(menuBtn_L != null)
				{
					menuBtn_L.presetTitle = value;
				}
			}
		}
	}

	public virtual void BackPressed ()
    {}
	public virtual void RightPressed ()
    {}
	public virtual void LeftPressed ()
    {}
	
	public virtual void OnItemTapped(GameObject in_go){}
	
	public virtual void SetupTutorial()
	{
		
	}
	
	/// <summary>
	/// Each widget is set up only if Setup left it non-null, so Setup must run before this
	/// (PreWalkIn calls it).
	/// </summary>
	public virtual void SetupBasicComponents()
	{
		if(titleBar != null)
		{
			SetupTitleBar();
		}
		
		if(backBtn != null)
		{
			Setup_BackBtn();
		}
		
		if(menuBtn_R != null)
		{
			Setup_MenuBtn_R();
		}
		
		if(menuBtn_L != null)
		{
			Setup_MenuBtn_L();
		}
	}
	
	public virtual void Setup_BackBtn()
	{
		backBtn.transform.parent = transform;
		backBtn.transform.localPosition = new Vector3(0, -75.0f, -180.0f);
	}
	
	public virtual void SetupTitleBar()
	{
		titleBar.transform.parent = transform;
		titleBar.transform.localPosition = new Vector3(640.0f, -115.0f, 50.0f);
		titleBar.Setup(_titleName);
		
		if(_titleName.Equals("NOT SET YET!"))
		{
			Debug.LogWarning("The Title is not set yet! Fix it ASAP... ["+viewIdentifier+"]");
		}
		
		titleBar.haveButton = false;
	}
	
	public virtual void Setup_MenuBtn_L(){
		
		menuBtn_L.transform.parent = transform;

		// The shared button is reset before SetUp, so the label passed in is read from it after
		// the reset.
		ViewController.ResetLeftButton();
		menuBtn_L.SetUp(_leftBtnName, true, true);
		menuBtn_L.onTap += () => AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
	}
	
	public virtual void Setup_MenuBtn_R(){
		
		menuBtn_R.transform.parent = transform;
		
		ViewController.ResetRightButton();
		menuBtn_R.SetUp(_rightBtnName, false, true);
		menuBtn_R.onTap += () => AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
	}
	
	/// <summary>
	/// For each widget, a true flag keeps an already assigned instance or falls back to
	/// ViewController's shared one. A false flag nulls the field, which turns off its setup and
	/// walk animations.
	/// </summary>
	public virtual void Setup()
	{
		if(haveTitleBar)
		{
			if(titleBar == null) 
			{
				titleBar = ViewController.titleBar;
			}
		}
		else 
		{
			titleBar = null;
		}
		
		if(haveBackButton)
		{
			if(backBtn == null) 
			{
				backBtn = ViewController.backBtn;
			}
		}
		else 
		{
			backBtn = null;
		}
		
		if(haveRightButton)
		{
			if(menuBtn_R == null) 
			{
				menuBtn_R = ViewController.menuBtn_Right;
			}
		}
		else 
		{
			menuBtn_R = null;
		}
		
		if(haveLeftButton)
		{
			if(menuBtn_L == null) 
			{
				menuBtn_L = ViewController.menuBtn_Left;
			}
		}
		else 
		{
			menuBtn_L = null;
		}
		
	}
	
	public System.Action onSwitchingView;

	public void SwitchingView () {
		if(onSwitchingView != null)
			onSwitchingView (); // Called when you want to walk out the current view
		else
			ViewController.waiting = false; // If new view not found, then manually unlock view controller on next frame
	}

	public virtual bool PreWalkIn ()
	{
		SetupBasicComponents();
		
		return true;
	}
	
	/// <summary>
	/// The 0.25 returned here is also what ScrollGridView returns through base.WalkIn.
	/// </summary>
	public virtual float WalkIn ()
	{
		if(titleBar != null) titleBar.WalkIn(0.0f);
		if(backBtn != null) backBtn.WalkIn(0.0f);
		if(menuBtn_L != null) {
			menuBtn_L.WalkIn(0.0f);
		}
		
		if(menuBtn_R != null) menuBtn_R.WalkIn(0.0f);
		
		return 0.25f;
	}
	
	public virtual void WalkedIn()
	{
		
	}
	
	public virtual bool PreWalkOut ()
	{
		return true;
	}
	
	public virtual float WalkOut ()
	{
		if(titleBar != null) titleBar.WalkOut(0.0f);
		if(backBtn != null) backBtn.WalkOut(0.0f);
		if(menuBtn_L != null) menuBtn_L.WalkOut(0.0f);
		if(menuBtn_R != null) menuBtn_R.WalkOut(0.0f);
		
		return 0.25f;
	}
	
	
	public virtual void WalkedOut()
	{
		
	}
}
