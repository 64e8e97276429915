// Keys of the texts that Locale.t looks up, each the key itself.
namespace I2
{
	public static class tk
	{
		public const string DIALOG_145 = "DIALOG_145";
		public const string DIALOG_146 = "DIALOG_146";
		public const string DIALOG_147 = "DIALOG_147";
		public const string DIALOG_152 = "DIALOG_152";
		public const string DIALOG_24 = "DIALOG_24";
		public const string LABEL_OK = "LABEL_OK";
		public const string MENU_76 = "MENU_76";
		public const string MENU_77 = "MENU_77";
	}
}
