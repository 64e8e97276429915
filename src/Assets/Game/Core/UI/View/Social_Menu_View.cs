/// <summary>
/// Social hub menu with four entries: friend ID search, friend list, friend confirmations and
/// rewards, each switching to its own view. The last three show badge counts taken from the user
/// data. Each passes a load action that fetches the data, clears ViewController.waiting, zeroes the
/// matching counter and calls Game.UserInfoUpdated. The list's scroll position is kept in a static
/// field, so it survives this view being rebuilt.
/// </summary>
public class Social_Menu_View : ListView
{
    public Social_Menu_View()
    {
    }

    /// <summary>
    /// Static so the scroll position outlives the instance; the callback given to ListPrefab.Create
    /// writes it, and listPrefab.Setup restores it.
    /// </summary>
    private static float _storedPosition = 0;
    public override void Setup()
    {
        base.Setup();
        _titleName = Locale.t("MENU_3");
        #region #### 設置ListView Item ####

        ListViewAdapter adapter = new ListViewAdapter();

        adapter.Add(new ScrollMenuOptionWithIcon.Content(Locale.t("MENU_34"), (int)ScrollMenuOptionWithIcon.Type.ID), () => ViewController.SwitchView(ViewIndex.SOCIAL_ID)); //好友請求                
        // The counter is zeroed only inside the GetFriends completion callback, so the badge
        // clears only after the list has loaded.
        adapter.Add(new ScrollMenuOptionWithIcon.Content(Locale.t("MENU_37"), (int)ScrollMenuOptionWithIcon.Type.FRIENDLIST, false, Game.runtimeData.user.newFriend), () => ViewController.SwitchView(ViewIndex.SOCIAL_FRIENDLIST, () => Game.GetFriends(() => { ViewController.waiting = false; Game.runtimeData.user.newFriend = 0; Game.UserInfoUpdated(); }))); //最愛列表
        adapter.Add(new ScrollMenuOptionWithIcon.Content(Locale.t("MENU_38"), (int)ScrollMenuOptionWithIcon.Type.FRIENDCONFIRM, false, Game.runtimeData.user.newFriendRequest), () => ViewController.SwitchView(ViewIndex.SOCIAL_FRIENDCONFIRM, () => Game.GetFriendRequests(() => { ViewController.waiting = false; Game.runtimeData.user.newFriendRequest = 0; Game.UserInfoUpdated(); }))); //好友請求        
        adapter.Add(new ScrollMenuOptionWithIcon.Content(Locale.t("MENU_43"), (int)ScrollMenuOptionWithIcon.Type.REWARD, false, Game.runtimeData.user.newReward), () => ViewController.SwitchView(ViewIndex.SOCIAL_REWARD, () => Game.GetRewardList(() =>{ Watchdog.Log("GetRewardList Complete"); ViewController.waiting = false; Game.runtimeData.user.newReward = 0; Game.UserInfoUpdated(); })));  //獎勵

        listPrefab = ListPrefab.Create(transform, (float position) => { _storedPosition = position; });
        listPrefab.Setup(adapter, Core.globalPrefab.ScrollMenuOptionWithIcon,_storedPosition);

        #endregion
    }

    public override void BackPressed()
    {
        AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
        ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP);
    }

    public override void OnItemTapped(object data, ScrollMenuOption listOption)
    {
        // Only plays the click sound; navigation comes from the actions registered with the
        // adapter.
        AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
    }
}
