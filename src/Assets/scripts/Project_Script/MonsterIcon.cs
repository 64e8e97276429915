using UnityEngine;
using Alrilin.Util;

// Note: inherited from Button while unattached its background createSprite, it still works just like an normal gameObject
public class MonsterIcon : Button {

	// Derived in SetCard
	public Card card;
	public GameObject textureObjects;
	public int iconID;

    private bool _isRemoveIcon = false;
    public bool IsRemoveIcon {
        get {
            return _isRemoveIcon;
        }
        set {
            _isRemoveIcon = value;
        }
    }

    // use by CardSelection_View for initializing
	public virtual void SetCard(Card card){
		this.card = card;
		if(card != null){
			SetImage();
		}
	}

	private void SetImage(){
		textureObjects.renderer.material.mainTexture = MonsterLibrary.getInstance().getIcon(card.monsterId);
    }

    /// <summary>
    /// Both the texture holder and each direct child are switched, so children hidden separately
    /// are turned back on too.
    /// </summary>
    public virtual void activate(){
        textureObjects.gameObject.SetActive(true);
        foreach (Transform child in textureObjects.transform) {
            child.gameObject.SetActive(true);
        }
    }
    
    public virtual void deactivate(){
        textureObjects.gameObject.SetActive(false);
        foreach (Transform child in textureObjects.transform) {
            child.gameObject.SetActive(false);
        }
    }
}
