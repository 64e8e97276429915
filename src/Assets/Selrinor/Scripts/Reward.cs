/*
 * Wraps a JSON reward entry. rewardValue is parsed from a string and becomes -1 when it is not an
 * integer. For card rewards that value is read as a monster id, and a new level-1 Card is built on
 * each access.
 */
using System;
using GameJSON;
using UnityEngine;

public class Reward {
	
	public enum Type {
		NONE = 0,
		DIAMOND,
		COIN,
		CARD,
		FRIENDPOINT,
		RECOVERY,
        LUCKYDRAW
	}
	
	public int rewardId;
	public Type rewardType;
	public string title;
	public string message;
	public bool isNew;
	public bool claimed;
	public int rewardValue;
	
	public Reward(GameJSON.Reward json){
		rewardId = json.rewardId;
		rewardType = (Type)json.rewardType;
		if(!int.TryParse(json.rewardValue, out rewardValue)) {
			rewardValue = -1;
		}
		title = json.title;
		message = json.title;
		claimed = (json.claimed == 1);
	}

	public Card rewardCard {
		get{
			if(rewardType == Type.CARD){
				return new Card(rewardValue, 1);
			}
			return null;
		}
	}
}
