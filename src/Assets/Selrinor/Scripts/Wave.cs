/*
 * Builds a wave's enemy list from JSON, converting each JSON enemy through the Enemy constructor.
 */
using System;
using System.Collections.Generic;
using GameJSON;
using UnityEngine;

public class Wave {
	public bool alert;
	public List<Enemy> enemies = new List<Enemy>();

	/// <summary>
	/// Marked obsolete as an error, so any call fails to compile, and it throws if reached at run
	/// time.
	/// </summary>
	[Obsolete("** Fade this out! **", true)]
	public Wave() {
		throw new Exception ("** Fade this out! **");
	}

	public Wave(GameJSON.Wave data) {
		alert = data.alert;
		foreach (GameJSON.Enemy enemy in data.enemies) {
			enemies.Add(new Enemy (enemy));
		}
	}

	[Obsolete("** Fade this out! **", true)]
	public Wave(List<Enemy> enemies) {
		throw new Exception ("** Fade this out! **");
	}
}
