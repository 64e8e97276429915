/*
 * A text-only menu row. Init takes a Content and writes its title into the TextContent on
 * title_TM; Content also carries isSpecial, which this class never reads.
 */
using UnityEngine;

public class ScrollMenuOptionBasic : ScrollMenuOption {
	
	public TextMesh title_TM;
	
	public override void Init(object data)
	{
		// Non-Content data makes the cast null and this line throw. base.Init is not called, so
		// myData is not set.
		title_TM.GetComponent<TextContent>().Text = (data as Content).title;
	}
	
	public class Content 
	{
		public string title;
		public bool isSpecial;

		public Content(string title)
		{
			this.title = title;
			this.isSpecial = false;
		}

		public Content(string title , bool isSpecial)
		{
			this.title = title;
			this.isSpecial = isSpecial;
		}
	}
}
