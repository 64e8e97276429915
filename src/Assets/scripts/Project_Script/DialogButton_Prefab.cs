// A dialog's button (the one PopUpDialog lays out) used in other prefabs, as the game intro's back button.
public class DialogButton_Prefab : SingleButton_Prefab
{
}
