using System;
using System.Collections.Generic;
using System.Linq;
using GameJSON;
using UnityEngine;

/// <summary>
/// Player state built from server JSON. The card inventory is filled before the user info because
/// team slots are resolved by card id through the inventory.
/// </summary>
public class User : BaseUser
{
    #region Private
    private int exp;                        // user's level (exp)
    private int _currentStamina;            // stamina that user current have 
    private int _inventoryCapacity;          // inventory slot
    #endregion

    #region Public

    public int maxStamina;                  // user's max stamina that can be possessed (maximum value)
    public DateTime lastStaminaRecharge;            // time of the user's last stamina recharge
    public int coin;                        // user's gold coin
    public int diamond;                     // user's diamond
    public int friendPoint;                 // user's friend point
    public int teamSize;                    // user's total team/user possessed cost
    public List<Helper> friends = new List<Helper>();
    public int timeZone;
    public string session;
    public bool banned;
    public List<Helper> friendRequests = new List<Helper>();
    public int newFriend;
    public int newFriendRequest;
    public int newReward;
    public Team[] teams = new Team[]{ new Team(), new Team(), new Team(), new Team(), new Team() };
    public int dailyUpdateExpire;
    public int teamRoom = 1;                // current team slot in used (default to 1 on register)
    private Team[] teamsBackUp = new Team[]{ new Team(), new Team(), new Team(), new Team(), new Team() };
    
    #endregion

    //Constructor
    public User(BaseJson json)
    {
        // Must come before SetInfo, because SetInfo looks up team card ids with inventory.GetCard.
        SetInventory(json.cards);
        SetInfo(json.user);
    }
    
    #region Get (calculation)
    /// <summary>
    /// Get LEVEL NEXT - NOW >> Used in STATUS SCENE ( Exp Bar )
    /// </summary>
    public int nextLevelExp
    {
        // expTable holds cumulative exp thresholds indexed by level, so it needs an entry at
        // level+1.
        get { return Game.database.expTable[level+1]; }
    }
    
    /// <summary>
    /// Get LEVEL NOW - OLD LEVEL
    /// </summary>
    public int currentLevelExp
    {
        // Exp earned inside the current level, e.g. exp 160 with expTable[level] 100 gives 60.
        get { return exp-Game.database.expTable[level]; }
    }

    public int accumulativeLevelExp
    {
        get { return exp; }
        set { exp = value; }
    }

    /// <summary>
    /// Get LEVEL NOW
    /// </summary>
    public int currentLevelMaxExp
    {
        // Size of the current level's bar, e.g. thresholds 100 and 250 give 150.
        get { return nextLevelExp - Game.database.expTable[level]; }
    }

    /// <summary>
    /// Get LEVEL NEXT
    /// </summary>
    public int accumulativeLevelMaxExp
    {
        get { return Game.database.expTable[level+1]; }
    }

    /// <summary>
    /// Get user's current stamina
    /// </summary>
    public int currentStamina
    {
        // The getter clamps as well, so lowering maxStamina later never exposes a value above it.
        // For example, with maxStamina 50 a raw 70 reads as 50 and -3 reads as 0.
        get { return Mathf.Max(0, Mathf.Min(maxStamina, _currentStamina)); }
        // Clamps against maxStamina at the time of the set, so maxStamina has to be assigned
        // first.
        set { this._currentStamina = Mathf.Max(0, Mathf.Min(maxStamina, value)); }
    }
    #endregion

    #region Get & Set (basic)
    /// <summary>
    /// Get user's current inventory capacity
    /// </summary>
    public int inventoryCapacity
    { 
        get { return this._inventoryCapacity; }
        // Pushes the capacity into the inventory before caching it.
        set { this.inventory.SetCapacity(value); this._inventoryCapacity = value; } 
    }

    ///<summary>
    ///Get the user's possessed team total cost
    ///If a team costs more >> Return the index of that team
    ///If not >> return a -1 value
    ///</summary>
    public int teamOverCost
    {
        get
        {
            // Checks only the first teamRoom teams of the runtime user, which must be at most 5.
            // Returns the first over-cost index, or -1 when every team fits.
            for (int i = 0; i < Game.runtimeData.user.teamRoom; i++)
            {
                if (teams[i].totalCost > teamSize) { return i; }
            }
            return -1;
        }
    }    

    /// <summary>
    /// Returns a completed stage that has been storage
    /// </summary>
    public List<int> completedStageIds
    {
        // These lists live in Game.runtimeData and are not stored per User instance.
        get { return Game.runtimeData.completedStageIds; }
    }

    /// <summary>
    /// Returns a completed floor id that has been storaga
    /// </summary>
    public List<int> completedFloorIds
    {
        get { return Game.runtimeData.completedFloorIds; }
    }

    /// <summary>
    /// Returns a played floor id that has been storaga
    /// </summary>
    public List<int> playedFloorIds
    {
        get { return Game.runtimeData.playedFloorIds; }
    }

    /// <summary>
    /// Returns a monster that has been collected via game saving
    /// </summary>
    public List<int> collectedMonsterIds
    {
        get { return Game.runtimeData.collectedMonsterIds; }
    }

    /// <summary>
    /// Returns a monster that has appeared via game saving
    /// </summary>
    public List<int> appearedMonsterIds
    {
        get { return Game.runtimeData.appearedMonsterIds; }
    }

    /// <summary>
    /// Returns current team
    /// </summary>
    public Team currentTeam
    {
        // currentTeamIndex must be 0 to 4.
        get { return teams[Game.runtimeData.currentTeamIndex]; }
    }
    
    /// <summary>
    /// Returns new slot of team had been used
    /// </summary>
    public int newSlot
    {
        // Slots gained since the stored baseline, which defaults to 1. For example, teamRoom 3
        // with a stored 1 gives 2. Writing teamRoom here makes this read 0.
        get { return this.teamRoom - PlayerPrefs.GetInt("GAME_USER_PREVIOUS_SLOT", 1); }
        set { PlayerPrefs.SetInt("GAME_USER_PREVIOUS_SLOT", value); }
    }

    /// <summary>
    /// Returns a lockey draw
    /// </summary>
    public int newLuckyDraw
    {
        // One draw per 200 friend points, rounded down, so 450 gives 2.
        get { return Mathf.FloorToInt(friendPoint/200f); }
    }

    /// <summary>
    /// Returns a new monster
    /// </summary>
    public int newCard
    {
        get { return inventory.cards.Values.Where(card => (card.isNew == true)).Count(); }
    }
    #endregion
    
    #region Set
    /// <summary>
    /// Set a current team/user possessed team back to default
    /// </summary>
    public void ResetTeam()
    {
        // Rebuilds all five teams from the snapshot taken in SetInfo. Each card is looked up again
        // by id in the inventory, and empty slots become null.
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (teamsBackUp[i].cards[j] != null)
                {
                    teams[i].cards[j] = inventory.GetCard(teamsBackUp[i].cards[j].cardId);
                }
                else
                {
                    teams[i].cards[j] = null;
                }
            }
        }
    }

    /// <summary>
    /// Replaces user's information by the given user data
    /// </summary>
    /// <param name="user"></param>
    public void SetInfo(GameJSON.User user)
    {
        base.SetInfo(user);

        /// Set numeric value
        exp                 = user.exp;
        maxStamina          = user.maxStamina;
        // Must follow maxStamina, since the setter clamps to 0..maxStamina.
        currentStamina      = user.currentStamina;
        lastStaminaRecharge = Common.getDateTime(user.lastStaminaRecharge);
        coin                = user.coin;
        diamond             = user.diamond;
        friendPoint         = user.friendPoint;
        teamSize            = user.teamSize;
        teamRoom            = user.teamRoom;

        // Inventory capacity & friends capacity
        inventory.SetCapacity(user.inventoryCapacity);
        // The property setter also calls SetCapacity on the inventory.
        inventoryCapacity         = user.inventoryCapacity;
        friendsCapacity     = user.friendsCapacity;

        // Session for authentication
        session             = user.session;
        // The server sends banned as an int, and only 1 counts as banned.
        banned              = user.banned == 1;

        // Update timer timeStamp
        dailyUpdateExpire   = user.dailyUpdateExpire;

        // Set time zone
        timeZone            = user.timezone;

        // Set stars
        if(user.bookmarks != null) { Game.SetStar(user.bookmarks); }

        // New friend
        newFriend           = user.newFriend > 0 ? -1 : 0;
        // Any positive count becomes -1 and anything else becomes 0; the count itself is not kept.
        newFriendRequest    = user.newRequest > 0 ? -1 : 0;
        newReward           = user.newReward > 0 ? -1 : 0;

        // Set completed stage
        if (user.completedStageIds != null) { Game.SetCompletedStage(user.completedStageIds, false); }
        
        // Set completed floor
        if (user.completedFloorIds != null) { Game.SetCompletedFloor(user.completedFloorIds, false); }
        
        // Set played floor
        if (user.playedFloorIds != null) { Game.SetPlayedFloor(user.playedFloorIds, false); }
        
        // Set locked floor
        if (user.lockedFloorIds != null) { Game.SetLockedFloor(user.lockedFloorIds, false); }
        
        // Set Collected monster
        if (user.collectedMonsterIds != null) { Game.SetCollectedMonster(user.collectedMonsterIds, false); }

        // Set Appeared monster
        if (user.appearedMonsterIds != null) { Game.SetAppearedMonster(user.appearedMonsterIds, false); }

        // Set team (card only)
        Game.SetTeamCardIds(user);

        //Start set value for team Transaction
        for (int i = 0; i < 5; i++)
        {
            // Replaced by Split. Each teamN string is a comma list of card ids. Fewer than five
            // entries makes teamValue[j] throw, and int.Parse throws on a non-number.
            string[] teamValue = new string[5];
            switch (i)
            {
                case 0: { teamValue = user.team0Array.Split(','); } break;
                case 1: { teamValue = user.team1Array.Split(','); } break;
                case 2: { teamValue = user.team2Array.Split(','); } break;
                case 3: { teamValue = user.team3Array.Split(','); } break;
                case 4: { teamValue = user.team4Array.Split(','); } break;
            }

            //Set team transaction by array value
            for (int j = 0; j < 5; j++)
            {
                // Teams and the backup get the same lookups, which is the state ResetTeam restores
                // later.
                teams[i].cards[j] = inventory.GetCard(int.Parse(teamValue[j]));
                teamsBackUp[i].cards[j] = inventory.GetCard(int.Parse(teamValue[j]));
            }
        }
    }
    #endregion

    #region Clone
    public User Clone()
    {
        // Shallow copy: teams, friends and the backup arrays stay shared with the original.
        return (User)this.MemberwiseClone();
    }
    #endregion
}
