/*
 * A purchase row. Init stores the PurchaseOption through base.Init, then shows its title, its
 * formatted price in the localized LABEL_9_1 template and the buy label, and creates menu icon
 * index 0 under cardIconContainer_T.
 */
using UnityEngine;

public class ScrollMenuOptionBuyDiamond : ScrollMenuOption {
	public TextMesh title_TM;
	public TextMesh price_TM;
	public TextMesh buy_TM;
	public Transform cardIconContainer_T;
	

	MenuIcon menuIcon;
	public string title
	{
		set { title_TM.text = value; }
	}
	public string formattedPrice
	{
		// The price string fills the @num placeholder of the localized template.
		set { price_TM.text = Locale.t("LABEL_9_1", new string[] { "@num", value}); }
	}
	
    public override void Init(object data)
    {
        base.Init(data);

        // The cast throws if data is not a PurchaseOption.
        PurchaseOption purchaseOption = (PurchaseOption)data;
		title = purchaseOption.title;
		formattedPrice = purchaseOption.formattedPrice;
		
        buy_TM.text = Locale.t("LABEL_7");
		
		MenuIcon.Create(0, cardIconContainer_T);
	}
}
