/*
 * Holds a guild's id, name, description, members and a message queue whose 50 is an initial
 * capacity, not a limit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Guild{
	public int gid;
	public string name;
	public string description;
	public List<User> members = new List<User>();

	private DateTime lastMessageUpdate;

	private Queue<string> _messages = new Queue<string> (50);

	public Guild(GameJSON.Guild json){
	}

	public Queue<string> messages {
		get{
			return _messages;
		}
	}
}
