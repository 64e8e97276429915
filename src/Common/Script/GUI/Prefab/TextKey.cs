// Keys of the texts that Locale.t looks up, named as the keys themselves (TextKey.X.ToString() is the key).
public enum TextKey
{
	DIALOG_51,
	EXP_CURRENT_EXP,
	EXP_GOLD,
	EXP_NEXT_LEVEL,
	EXP_REMAIN,
	LABEL_10_1,
	LABEL_15_1,
	LABEL_18_1,
	LABEL_64,
	LABEL_OK,
	MENU_41,
	MENU_EDIT_ATTACK_VALUE,
}
