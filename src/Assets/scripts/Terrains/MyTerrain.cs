/*
 * Abstract base for terrains: Awake publishes this instance and its transform in static fields,
 * and moveSpeed and timePerMove are static, so every terrain shares them.
 */
using UnityEngine;

public abstract class MyTerrain : MonoBehaviour {
	public const float MOVESPEED = 5;

	public static MyTerrain instance;

	public static Transform myT;

	public static GamePlay gameplay;
	public static float moveSpeed = 5;
	public static float timePerMove = 2.5f;

	void Awake() {
		instance = this;
		gameplay = GamePlay.getInstance();
		myT = transform;
	}
	public abstract void Create();
	
	public abstract void MoveToNextPoint();
	public virtual void Destroy() {
		Destroy(instance.gameObject);
	}
}
