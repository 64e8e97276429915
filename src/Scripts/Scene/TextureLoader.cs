using System.Collections.Generic;
using UnityEngine;

// Loads the monsters' textures on demand and keeps them by monster id. While a game is played, the menu's monster
// icon sheets (64 monsters each) are let go, the ones the team needs staying as the game's icon materials.
public class TextureLoader : MonoBehaviour
{
	public string monsterTexturePath = "Monsters/";	// Resources folder of the monster textures, named by monster id
	public Material[] monsterIconMaterials;			// the menu's icon sheets (CardIcon's avatar materials)

	private static TextureLoader _instance;
	private static Dictionary<int, Texture> _monsterTextures = new Dictionary<int, Texture>();

	public void Setup()
	{
		_instance = this;
	}

	public static Texture GetMonsterTexture(int monsterId)
	{
		Texture texture;
		if (!_monsterTextures.TryGetValue(monsterId, out texture)) {
			texture = Resources.Load(_instance.monsterTexturePath + monsterId, typeof(Texture)) as Texture;
			_monsterTextures[monsterId] = texture;
		}
		return texture;
	}

	public static void Reset()
	{
		_monsterTextures.Clear();
	}

	// Copies the icon sheets of the team and helper into the game's player monster materials.
	public static void CopyCurrentTeamIcons()
	{
		List<Card> cards = new List<Card>(Game.runtimeData.currentTeam.cards.Values);
		if (Game.runtimeData.currentSelectedHelper != null && Game.runtimeData.currentSelectedHelper.helperCard != null) {
			cards.Add(Game.runtimeData.currentSelectedHelper.helperCard);
		}
		foreach (Card card in cards) {
			if (card == null) continue;
			int sheet = (card.monsterId - 1) / 64;
			MaterialLib.playerMonsterMat[sheet] = new Material(_instance.monsterIconMaterials[sheet]);
		}
	}

	public static void UnloadTextureBeforeGamePlay()
	{
		Resources.UnloadUnusedAssets();
	}

	public static void ReleaseMonsterIcons()
	{
		foreach (Material material in _instance.monsterIconMaterials) {
			material.mainTexture = null;
		}
		Resources.UnloadUnusedAssets();
	}

	// Gives the menu's icon sheets their textures back (MaterialLib loads them).
	public static void ApplyMonsterIcons()
	{
		for (int sheet = 0; sheet < _instance.monsterIconMaterials.Length; sheet++) {
			_instance.monsterIconMaterials[sheet].mainTexture = MaterialLib.GetPlayerMonsterMaterial(sheet * 64 + 1).mainTexture;
		}
	}
}
