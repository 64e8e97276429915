/*
 * Shows the rewards gathered this run as a dialog. PreWalkIn builds it with the total money and
 * one icon per collected card, chosen by rarity, and WalkIn shows it. OK and back both return to
 * the pause menu.
 */
using SY;
using UnityEngine; 

public class Overlay_GamePlay_Reward_View : View
{
  private DialogBuilder db = new DialogBuilder();

  public override void Setup()
  {
    base.Setup();
  }

  public override bool PreWalkIn()
  {
    // A fresh builder on every entry, so icons and buttons from an earlier visit are not added a
    // second time.
    db = new DialogBuilder();
    db.SetTitle(Locale.t("DIALOG_78"));
    db.SetMessage(Locale.t("DIALOG_79_1","@num",Labyrinth.totalGotMoney.ToString()));

    // A null card list gives a dialog with only the money line and no icons.
    if (Labyrinth.totalGotCard != null)
    {
      foreach(var card in Labyrinth.totalGotCard)
      {
        MenuIcon menuIcon;
        // Bronze, silver, gold and platinum map to icon indexes 5 to 8; any other rarity gets 4.
        switch(card.rare)
        {
          case Monster.RareType.BRONZE:
            menuIcon = MenuIcon.Create(5);
            break;
          case Monster.RareType.SILVER:
            menuIcon = MenuIcon.Create(6);
            break;
          case Monster.RareType.GOLD:
            menuIcon = MenuIcon.Create(7);
            break;
          case Monster.RareType.PLATINUM:
            menuIcon = MenuIcon.Create(8);
            break;
          default:
            menuIcon = MenuIcon.Create(4);
            break;
        }
        db.AddSubView(menuIcon.gameObject);
      }
    }

    db.AddButton(Locale.t("LABEL_OK"), 
                 ()=>{
                   ViewController.SwitchView(ViewIndex.OVERLAY_GAMEPLAY_MAINMENU);
                 });

    return base.PreWalkIn();
  }

  public override float WalkIn ()
  {
    db.Show(false);

    return base.WalkIn();
  }

  public override void WalkedOut ()
  {
    base.WalkedOut ();
  }

  public override void BackPressed ()
  {
    AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
    ViewController.SwitchView(ViewIndex.OVERLAY_GAMEPLAY_MAINMENU);
    base.BackPressed ();
  }

 


}
