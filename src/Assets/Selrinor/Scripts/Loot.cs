/*
 * Turns a JSON loot item into a typed reward. Money and diamond keep the JSON amount, and monster
 * builds a Card from the JSON card with amount 1. None, or any unrecognized type, becomes NONE
 * with amount 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Loot {
	public enum Type : int {
		NONE = 0,
		COIN,
		DIAMOND,
		MONSTER
	}

	private static Dictionary<string, int> toType = new Dictionary<string, int> () {
		{"none"			, 0},
		{"money"		, 1},
		{"diamond"		, 2},
		{"monster"		, 3}
	};

	public Type type;
	public Card card;
	public int amount 	= 1;

	public Loot(GameJSON.LootItem json) {
		switch (json.type) {
			case "money":
				this.type 		= Type.COIN;
				this.amount 	= json.amount;
				break;
			case "diamond":
				this.type 		= Type.DIAMOND;
				this.amount 	= json.amount;
				break;
			case "monster":
				this.type 		= Type.MONSTER;
				this.card 		= new Card (json.card);
				this.amount 	= 1;
				break;
			case "none":
			default:
				this.type 		= Type.NONE;
				this.amount 	= 0;
				break;
		}
	}
}
