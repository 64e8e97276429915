/*
 * Drives the play-confirm panel shown before entering a floor: it shows the five team rooms, the
 * selected team's cards, the chosen helper, both leader skills and, on cost-limited floors, the
 * team cost against the floor maximum. PreWalkIn borrows six icons from the shared
 * Game.runtimeData.teamCardsPool, wires the room buttons and selects the current room through
 * SwitchTeamRoom, which fills icons and skills via LoadDeck. The right button checks the team
 * against the leader and cost rules and then starts the floor. WalkIn and WalkOut slide the panel
 * between startPositionX and targetPositionX, and in tutorial mode a mask and arrow point at the
 * confirm button.
 */
using UnityEngine;
using System.Linq;

public class WorldMap_PlayConfirm_View : View
{
	/* Published variables */
	public GameObject playConfirmUI_GO;
	
	public float startPositionX;
	public float targetPositionX;
	public Transform teamRoot;
	
	/// <summary>
	/// Reassigned in PreWalkIn to the sixth pooled icon, so any Inspector value is replaced.
	/// </summary>
	public GridViewDataCardIcon helperItem;
	
	public TapButton[] teamRooms;
	public tk2dSprite spriteTexture;
	public TextContent mySkillName;
	public TextContent mySkillDesc;
	public TextContent friendSkillName;
	public TextContent friendSkillDesc;
	
	public GameObject p_Chain;
	
	public TextContent maxCost_TC;
	public TextContent currentCost_TC;
	
	
	/* Local variables */
	GridViewDataCardIcon[] teamItems = new GridViewDataCardIcon[5];
	/// <summary>
	/// -1 means no room has been selected yet; SwitchTeamRoom plays the click sound only when this
	/// is not -1.
	/// </summary>
	int _currentTeamIndex = -1;
	
	// Menu sprite
	string _tab1SpriteName = "tab_1";
	string _tab2SpriteName = "tab_2";
	string _tab3SpriteName = "tab_3";
	string _tab4SpriteName = "tab_4";
	string _tab5SpriteName = "tab_5";
	/// <summary>
	/// Sprite ids for the five tab images, resolved in PreWalkIn; ChangeTab indexes this by room
	/// number.
	/// </summary>
	int[] _tab_IDs = new int[5];
	
	
	/* Constructor */
	public WorldMap_PlayConfirm_View()
	{
	}
		
	
	/* Object Functions */
	#region Object Functions
	public override void Setup()
	{
		base.Setup();
		
		_titleName = Locale.t("MENU_20");
		_rightBtnName = Locale.t("MENU_21");
	}
	
	
	public void OnDestroy()
	{
		// The icons come from the shared teamCardsPool and are reparented under teamRoot, so they
		// go back to the cache area instead of being destroyed with this view.
		for (int i = 0; i < teamItems.Length; i++)
			if(teamItems[i] != null)
				ViewController.MoveViewToCacheObjectsArea(teamItems[i]);
		
		if(helperItem != null)
			ViewController.MoveViewToCacheObjectsArea(helperItem);
	}
	#endregion Object Functions
	
	
	/* Override */
	#region Override	
	public override bool PreWalkIn()
	{
		// The cost display and the left menu button are shown only on cost-limited floors.
		if(Game.runtimeData.currentFloor.isLimitedCost)
		{
			this.maxCost_TC.Text = Game.runtimeData.currentFloor.maxTeamCost.ToString();
			menuBtn_L.gameObject.SetActive(true);
		}
		else
		{
			menuBtn_L.gameObject.SetActive(false);
		}
		
		for(int i = 0; i < 5; i++)
		{
			// Copied so each closure captures its own room number rather than the shared loop
			// variable.
			var index = i;
			
			teamRooms[i].onTap += () =>
			{
				this.SwitchTeamRoom(index);
			};
		}
		
		float itemPosX = 0;
		// Pool entries 0 to 4 are the team slots, laid out 105 units apart (x = 0, 105, 210, 315,
		// 420); the pool grows only when short, so later visits reuse the same objects.
		for (int i = 0; i < 5; i++)
		{
			if(Game.runtimeData.teamCardsPool.Count < 5)
				Game.runtimeData.teamCardsPool.Add(Instantiate(Core.globalPrefab.GridViewDataCardIcon) as GameObject);
			
			teamItems[i] = Game.runtimeData.teamCardsPool[i].GetComponent<GridViewDataCardIcon>();
			teamItems[i].transform.parent = teamRoot;
			teamItems[i].transform.localPosition = new Vector3(itemPosX,0,0);
			teamItems[i].Init(new DataCardIcon(DataCardIcon.Type.NONE, 0));
			
			itemPosX += 105;
		}
		
		// Entry 5 is the helper icon, placed after the row at x = 525 + 4 = 529 and 30 units
		// lower.
		if(Game.runtimeData.teamCardsPool.Count < 6)
			Game.runtimeData.teamCardsPool.Add(Instantiate(Core.globalPrefab.GridViewDataCardIcon) as GameObject);
		
		helperItem = Game.runtimeData.teamCardsPool[5].GetComponent<GridViewDataCardIcon>();
		helperItem.transform.parent = teamRoot;
		helperItem.transform.localPosition = new Vector3(itemPosX + 4,-30,0);
		
		DataCardIcon helper = new DataCardIcon(Game.runtimeData.currentSelectedHelper.helperCard);
		helper.SetInitAction((data, prefab) =>
		{
			prefab.addOn.BotText_TC.gameObject.SetActive(true);
			// At max level the blue channel drops to 0.321, tinting the level label yellow; below
			// max it stays white.
			prefab.addOn.BotText_TC.SetColorText("Lv." + data.card.levelString, new Color(1f,1f, data.card.level >= data.card.maxLevel ? 0.321f : 1f, 1f));
		});
		helperItem.Init(helper);
        
		// These ids must be filled before SwitchTeamRoom below, which calls ChangeTab.
		_tab_IDs[0] = spriteTexture.GetSpriteIdByName(_tab1SpriteName);
        _tab_IDs[1] = spriteTexture.GetSpriteIdByName(_tab2SpriteName);
        _tab_IDs[2] = spriteTexture.GetSpriteIdByName(_tab3SpriteName);
        _tab_IDs[3] = spriteTexture.GetSpriteIdByName(_tab4SpriteName);
		_tab_IDs[4] = spriteTexture.GetSpriteIdByName(_tab5SpriteName);
		
		mySkillName.Text = string.Empty;
		mySkillDesc.Text = string.Empty;
		friendSkillName.Text = string.Empty;
		friendSkillDesc.Text = string.Empty;
		
		// Rooms from user.teamRoom up to 4 are locked and get a chain overlay; for example,
		// teamRoom 3 chains rooms 3 and 4, the same rooms SwitchTeamRoom rejects.
		for(int i = Game.runtimeData.user.teamRoom; i < 5; i++)
		{
			GameObject chain = Instantiate(p_Chain) as GameObject;
			chain.transform.parent = teamRooms[i].transform;
			chain.transform.localPosition = Vector3.zero + new Vector3(60, 5, -10);
		}
			
		
		// Reset so that the initial selection below plays no click sound.
		_currentTeamIndex = -1;
		SwitchTeamRoom(Game.runtimeData.currentTeamIndex);
		
		return base.PreWalkIn();
	}
	
	
	public override float WalkIn()
	{
		// Snap to startPositionX first so the slide always begins from the same place, then tween
		// to targetPositionX over 0.25 s.
		playConfirmUI_GO.transform.localPosition = new Vector3(
			startPositionX,
			playConfirmUI_GO.transform.localPosition.y,
			playConfirmUI_GO.transform.localPosition.z
		);
		
		iTween.MoveTo(
			playConfirmUI_GO,
			iTween.Hash(
				"x", targetPositionX,
				"islocal", true,
				"time", 0.25f
			)
		);
		
		return base.WalkIn();
	}
	
	
	public override void WalkedIn ()
	{
		if (Game.tutorialMode)
			this.SetupTutorial();
		
		base.WalkedIn();
	}
	
	
	public override float WalkOut()
	{
		// Stop any running slide-in so the two tweens do not fight, then slide from
		// targetPositionX back to startPositionX.
		iTween.Stop(playConfirmUI_GO);
		
		playConfirmUI_GO.transform.localPosition = new Vector3(
				targetPositionX,
				playConfirmUI_GO.transform.localPosition.y,
				playConfirmUI_GO.transform.localPosition.z
			);
		
		iTween.MoveTo(
			playConfirmUI_GO,
			iTween.Hash(
				"x", startPositionX,
				"islocal", true,
				"time", 0.25f
			)
		);
		
		base.WalkOut();
		// Returns 0.3 s instead of the base value, a little longer than the 0.25 s slide.
		return 0.3f;
	}
	#endregion Override
	
	
	/* Local functions */
	public void SwitchTeamRoom(int index)
	{
		// Rooms at or above user.teamRoom are locked: they only play the block sound and leave the
		// selection unchanged.
		if (index < Game.runtimeData.user.teamRoom)
		{
			if(_currentTeamIndex != -1)
				AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			
			Game.SetCurrentTeamIndex(index, false);
			_currentTeamIndex = index;
			LoadDeck(Game.runtimeData.currentTeamIndex);
			this.ChangeTab(index);
		}
		else
		{
			AudioController.PlayAudio(AudioList.AudioId.MENUITEM_BLOCK);
		}
	}
	
	
	void LoadDeck(int teamIndex)
	{
		Team team = Game.runtimeData.user.teams[teamIndex];
		// When any cards exist, the first five values are read by position, so a non-empty
		// collection needs at least five entries, with null marking an empty slot; empty slots get
		// a blank icon that is neither enabled nor hoverable.
		if(team.cards.Count > 0)
		{
            for (int i = 0; i < 5; i++)
            {
				if(team.cards.Values.ToArray()[i] != null){
					var d = new DataCardIcon( (Card)team.cards.Values.ToArray()[i]);
					d.SetInitAction((data, prefab) =>
					{
						prefab.addOn.BotText_TC.gameObject.SetActive(true);
						prefab.addOn.BotText_TC.SetColorText("Lv." + data.card.levelString, new Color(1f,1f, data.card.level >= data.card.maxLevel ? 0.321f : 1f, 1f));
					});
					teamItems[i].Init(d);
					teamItems[i].enable = true;
					teamItems[i].enableHover = true;
				}
				else
				{
					teamItems[i].Init(new DataCardIcon(DataCardIcon.Type.NONE, 0));
					teamItems[i].enable = false;
					teamItems[i].enableHover = false;
				}
			}
		}
		else
		{
			for (int i = 0; i < 5; i++)
			{
				teamItems[i].Init(new DataCardIcon(DataCardIcon.Type.NONE, 0));
				teamItems[i].enable = false;
				teamItems[i].enableHover = false;
			}
		}
		
		// Update Skill Info
		_SetLeaderSkill(Game.runtimeData.user.currentTeam.leaderCard);
		// Skills and cost read user.currentTeam, not the teams[teamIndex] loaded above;
		// SwitchTeamRoom calls Game.SetCurrentTeamIndex before LoadDeck.
		_SetHelperSkill(Game.runtimeData.currentSelectedHelper.helperCard);
		
		// display team cost
		if (Game.runtimeData.currentFloor.isLimitedCost)
		{	
			this.currentCost_TC.Text = Game.runtimeData.user.currentTeam.totalCost.ToString();
			// Over the floor limit the count gets the red beating material; otherwise any earlier
			// material is removed, so switching to a cheaper team clears it.
			if(Game.runtimeData.user.currentTeam.totalCost > Game.runtimeData.currentFloor.maxTeamCost)
			{
				this.currentCost_TC.SetSharedMaterial(PresetAnimation.redBeatText_M);
			}
			else
			{
				this.currentCost_TC.removeSharedMaterial();
			}
		}
	}
	
	
	public void ChangeTab(int i)
	{
		// i must be 0 to 4, and PreWalkIn must have filled _tab_IDs first.
		spriteTexture.spriteId = _tab_IDs[i];
	}
	
	
	public override void BackPressed()
	{
		ViewController.SwitchView(ViewIndex.WORLDMAP_HELPER_SELECTION);
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		base.BackPressed();
	}
	
	
	public override void RightPressed()
	{
		// The checks run in order and only the first that fails shows a dialog: missing leader,
		// then the floor cost limit, then the user's teamSize; only a team passing all three
		// enters the floor.
		if(Game.runtimeData.user.currentTeam.leaderCard == null)
		{
			new DialogBuilder(Locale.t("DIALOG_58")).Show();
		}
		else if(Game.runtimeData.currentFloor.isLimitedCost && Game.runtimeData.user.currentTeam.totalCost > Game.runtimeData.currentFloor.maxTeamCost)
		{
			DialogBuilder alert = new DialogBuilder();
			alert.SetTitle(Locale.t("DIALOG_216"));
			alert.SetMessage(Locale.t ("DIALOG_217", "@num",Game.runtimeData.currentFloor.maxTeamCost));
			alert.AddButton(Locale.t("LABEL_OK"), null);
			alert.Show();
		}
		else if( Game.runtimeData.user.currentTeam.totalCost > Game.runtimeData.user.teamSize )
		{
			// The dialog's callback sends the player to the team tab to change the team.
			PresetDialog.Create.PlayConfirm_Out_Of_Team_Cost(()=>{
				ViewController.SwitchView(ViewIndex.TEAM_TAB_TEAM);
			}).Show();
		}
		else
		{
			ViewController.SwitchView(() =>
			{
				// Clearing the right button's handler stops a second tap from starting another
				// floor entry.
				menuBtn_R.onTap = null;
				Game.runtimeData.enterGameplayLoadingFlag = true;
				Game.NetworkWaiting();
				// gamePlayDataReady is cleared here and set again only in EnterCurrentFloor's
				// callback, which also resets the helper list's stored scroll position;
				// GamePlayEnter is called right away without waiting for that callback.
				Core.gamePlayDataReady = false;
				Game.EnterCurrentFloor(() =>
				{
					WorldMap_HelperSelection_View._storedPosition = 0;
					Core.gamePlayDataReady = true;
				});
				Core.GamePlayEnter();
			});
		}
		
		base.RightPressed();
	}
	
	void _SetLeaderSkill(Card card)
	{
		// Both lines are emptied when there is no leader or the leader has no leader skill.
		if(card != null && card.leaderSkill != null)
		{
			mySkillName.Text = Locale.t ("LABEL_15_1", "@name", card.leaderSkill.name);
			mySkillDesc.Text = card.leaderSkill.description;
		}
		else
		{
			mySkillName.Text = string.Empty;
			mySkillDesc.Text = string.Empty;
		}
	}
	
	void _SetHelperSkill(Card card)
	{
		// An anonymous helper still shows its skill name, but the description becomes the
		// DIALOG_76 text and both lines use the red beating material.
		if(Game.runtimeData.currentSelectedHelper.anonymous)
		{
			friendSkillName.Text = (card != null && card.leaderSkill != null) ? Locale.t ("LABEL_15_1", "@name", card.leaderSkill.name) : string.Empty;
			friendSkillDesc.Text = Locale.t("DIALOG_76");
			friendSkillName.SetSharedMaterial(PresetAnimation.redBeatText_M);
			friendSkillDesc.SetSharedMaterial(PresetAnimation.redBeatText_M);
		}
		else if(card != null && card.leaderSkill != null)
		{
			// Removing the red material here undoes the anonymous styling left by an earlier call.
			friendSkillName.removeSharedMaterial();
			friendSkillDesc.removeSharedMaterial();
			friendSkillName.Text = Locale.t ("LABEL_15_1", "@name", card.leaderSkill.name);
			friendSkillDesc.Text = card.leaderSkill.description;
		}
		else
		{
			friendSkillName.Text = string.Empty;
			friendSkillDesc.Text = string.Empty;
		}
	}


    public override bool PreWalkOut()
    {
        // Removes the tutorial arrow created by SetupTutorial so it does not outlive the view.
        if (Arrow.instance != null)
        {
            Arrow.instance.Kill();
        }
		
		return base.PreWalkOut();
	}

    #region Tutorial
	public override void SetupTutorial()
	{
		switch(TutorialController.currentStep)
		{
		case TutorialController.Step.PHASE2_PLAY_CONFIRM:
		case TutorialController.Step.PHASE4_PLAY_CONFIRM:
			Common.CreateGameMenuMask(new Rect(430, 747, 210, 85));
			
			// When the view switches, the mask is removed and ViewController.waiting is cleared.
			onSwitchingView += () => {
				MenuLayer.KillTutorMask();
				ViewController.waiting = false;
			};
			
			// x = 535 is the middle of the mask rect (430 + 210 / 2), and y = -747 mirrors its
			// 747, so the downward arrow points at the masked area.
			Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(550 - 15, -930 + 183, -200), Arrow.direction.DOWN);
			Arrow.instance.PlayAnimation();
			
			TutorialController.Continue();
			break;
		}
	}
	#endregion Tutorial
}
