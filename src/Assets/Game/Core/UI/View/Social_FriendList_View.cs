using System;
using System.Collections.Generic;
using System.Linq;

public class Social_FriendList_View : ListView
{

    public Social_FriendList_View()
    {
        _availableSortType = new List<SortType>
        {
            SortType.ATTRIBUTE,
            SortType.HP,
            SortType.ATTACK,
            SortType.RECOVER,
            SortType.LAST_ONLINE,
        };     

        adapter = new ListViewAdapter();
    }
    
    private List<SortType> _availableSortType;

    private MenuTitleBarSize _size;

    /// <summary>
    /// Static so the scroll position outlives this instance and is restored the next time the list
    /// is built.
    /// </summary>
    private static float _storedPosition = 0;

    /// <summary>
    /// Reads the sort stored in shared runtime data and falls back to the first available sort when
    /// the stored value is not one this list offers. Setting it stores the value back, so the
    /// choice persists across visits.
    /// </summary>
    private SortType _sortType
    {
        get
        {
            SortType sortType = (SortType)Game.runtimeData.currentSortingType.friends;
            return (_availableSortType.Contains(sortType)) ? sortType : _availableSortType[0];
        }

        set
        {
            Game.runtimeData.currentSortingType.friends=(int)value;
        }
    }

    public override void Setup()
    {
        base.Setup();

        _titleName = Locale.t("MENU_37"); //最愛列表

    }

    public override void SetupTitleBar()
    {
        base.SetupTitleBar();

        SortingOptions.Setup(_CreateSortingOptions());
        titleBar.EnableButton(Common.GetSortingTypeName(_sortType), MenuTitleBar.ButtonType.LIST, SortingOptions.Prompt);
    }

    /// <summary>
    /// Returns false to stop entry when there are no friends; the dialog's button then takes the
    /// user back to the social menu.
    /// </summary>
    public override bool PreWalkIn()
    {
        #region #### If friend amount <= 0 redirect back to SOCIAL-Menu ####

        if (Game.runtimeData.user.friends.Count <= 0)
        {
            DialogBuilder builder = new DialogBuilder();
            builder.SetMessage(Locale.t("DIALOG_39"));
            builder.AddButton(Locale.t("LABEL_BACK"), () => ViewController.SwitchView(ViewIndex.SOCIAL_MENU), false, true, 500f);
            builder.Show();

            return false;
        }

        #endregion

        // The adapter must be rebuilt before the list prefab is created, because Setup binds
        // whatever adapter exists at that point.
        _RenewAdapter();

        listPrefab = ListPrefab.Create(transform, (float position) => { _storedPosition = position; });
        listPrefab.scrollAreaRect = new UnityEngine.Rect(0, 260f, 640, 490f);
        listPrefab.Setup(adapter, Core.globalPrefab.ScrollMenuOptionHelper,_storedPosition);

        #region #### 設置MenuTitleBarSize Size ####

        // The size badge is parented to the title bar. WalkedOut moves it back under this view.
        UnityEngine.GameObject SizeObj = UnityEngine.Object.Instantiate(Core.globalPrefab.MenuTitleBarSize) as UnityEngine.GameObject;
        SizeObj.transform.parent = titleBar.transform;
        SizeObj.transform.localPosition = new UnityEngine.Vector3(-250f, -85f, -30f);

        _size = SizeObj.GetComponent<MenuTitleBarSize>();
        // Shows the friend count against capacity, e.g. "12 / 50".
        _size.Setup((Game.runtimeData.user.friends.Count).ToString() + " / " + Game.runtimeData.user.friendsCapacity, "box");
        #endregion
        return base.PreWalkIn();
    }

    public override void BackPressed()
    {
        ViewController.SwitchView(ViewIndex.SOCIAL_MENU);
        AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
        base.BackPressed();
    }

    public override void OnItemTapped(object data, ScrollMenuOption listOption)
    {
        AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
        ScrollMenuOptionHelper.Content content = data as ScrollMenuOptionHelper.Content;

        Helper helper = content.helper;

        List<CardOptions_View.Option> option = new List<CardOptions_View.Option>();

        option.Add(new CardOptions_View.Option(Locale.t("MENU_40"), () => { CardInfo_View.Prompt(helper.helperCard); },false)); //卡片資料
        option.Add(new CardOptions_View.Option(Locale.t("MENU_97"), () => { _Chat(helper); },true)); //說話
        option.Add(new CardOptions_View.Option(Locale.t("MENU_50"), () => { _RemoveFriend(helper); },true)); //移除

        // Each option's lambda captures this tapped helper. The third argument differs: false for
        // card info, true for chat and remove.
        CardOptions_View.Prompt(helper as BaseUser, helper.helperCard, option);

    }

    /// <summary>
    /// On success this clears the helper's new-message flag before opening native chat, then
    /// returns to this view. On failure it only returns.
    /// </summary>
    public void _Chat(Helper helper)
    {
        ViewController.SwitchView(() =>
            Game.StartConversation(helper.uid, (string url) =>
            {
                helper.newMessage = false;
                NativePlugins.Chat(url);
                ViewController.SwitchView(viewIdentifier);
            },
            () => { ViewController.SwitchView(viewIdentifier); }));
    }
    
    private void _RemoveFriend(Helper helper)
    {
        DialogBuilder builder = new DialogBuilder();
        builder.SetTitle(Locale.t("DIALOG_11"));

        UnityEngine.GameObject go = UnityEngine.Object.Instantiate(Core.globalPrefab.ScrollMenuOptionHelper ) as UnityEngine.GameObject;
        ScrollMenuOptionHelper scrollmenu = go.GetComponent<ScrollMenuOptionHelper>();
        // Shows a one-row preview of the friend being removed. ATTRIBUTE is passed as the sort for
        // that row.
        scrollmenu.Init(new ScrollMenuOptionHelper.Content(helper,SortType.ATTRIBUTE,ScrollMenuOptionHelper.Content.Type.FRIEND));
        builder.AddSubView(scrollmenu.gameObject);

        builder.AddButton(Locale.t("DIALOG_35"), () =>
        {
            ViewController.SwitchView(() =>
            {
                Game.RemoveFriend(helper.uid, () =>
                {
                    // Re-fetches friends after removal. If none remain, it goes to the social
                    // menu, since PreWalkIn here would refuse entry anyway.
                    Game.GetFriends(() =>
                    {
                        if (Game.runtimeData.user.friends.Count <= 0)
                        {
                            ViewController.SwitchView(ViewIndex.SOCIAL_MENU);
                        }
                        else
                        {
                            ViewController.SwitchView(viewIdentifier);
                        }
                    });
                });
            });
        }, false, true, 500f);
        builder.AddButton(Locale.t("LABEL_CANCEL"),null, false, true, 500f);
        builder.Show();
        
    }

    protected void _RefreshList()
    {
        _RenewAdapter();
        listPrefab.Refresh(adapter);
    }

    private ListViewAdapter adapter;

    /// <summary>
    /// Applies the current sort to the title button and to the friend data before copying
    /// sortedFriend, so row order and label match.
    /// </summary>
    private void _RenewAdapter()
    {
        titleBar.SetButtonTitle(Common.GetSortingTypeName(_sortType));
        Game.SortFriends(_sortType);
        adapter = new ListViewAdapter();
        foreach (Helper helper in Game.runtimeData.sortedFriend)
        {
            adapter.Add(new ScrollMenuOptionHelper.Content(helper, _sortType, ScrollMenuOptionHelper.Content.Type.FRIEND));
        }
    }

    public override void WalkedOut()
    {
        // Moves the badge off the title bar so it does not stay there after this view leaves.
        if (_size != null)
        {
            _size.transform.parent = transform;
        }
        
        base.WalkedOut();
    }

    private List<SortingOptions.Option> _CreateSortingOptions()
    {
        List<SortingOptions.Option> options = new List<SortingOptions.Option>();

        // The loop variable shadows the _sortType property, which is why the lambda writes
        // this._sortType.
        foreach (SortType _sortType in _availableSortType)
        {
            // A per-iteration copy gives each closure its own sort type however foreach capture
            // behaves.
            SortType tempSortType = _sortType;
            options.Add(new SortingOptions.Option(Common.GetSortingTypeName(tempSortType), () =>
                {
                    this._sortType = tempSortType;
                    // Jumps to the top before refilling, since the old scroll offset does not
                    // correspond to the new order.
                    listPrefab.ForceTop();
                    _RefreshList();
                },0f
                ));
        }
        return options;
    }
}
