/*
 * Stores monster icon textures and template monsters assigned in the inspector. A static reference
 * set in Awake lets other code reach them through getInstance.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterLibrary : MonoBehaviour {
	
	public static MonsterLibrary _monLib;
	
	public Texture2D[] mon_icon;
	public Texture2D remove_icon;
	
	
	public void Awake(){
		_monLib = this;
	}
	
	public List<Monster> templateMonster = new List<Monster>();
	
	public static MonsterLibrary getInstance() {
		// Only logs when Awake has not yet run; it still returns null.
		if(_monLib == null)
			Watchdog.Log("WTF");
		return _monLib;
	}
	
	public Texture2D getIcon(int id) {
		// Cycles through the first three icons; id 7 gives index 1.
		id%=3;
		return mon_icon[id];
	}

	public Monster getTemplateMonster(int templateID) {	
		return templateMonster[templateID];
	}
	
	public bool dirty =false;
	
}
