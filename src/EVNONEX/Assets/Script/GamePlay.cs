/*
 * Lazily created single shared object holding gameplay references. The private constructor leaves
 * getInstance as the only way to obtain it.
 */
using UnityEngine;

public class GamePlay{

	private static GamePlay _gamePlay;
	public ParticleSystem Money_PS;
	public MitarixAsset mitarixAsset;
	public SkillEffect skillEffect;
	public CameraMove CamMove;
	public EnemyInstance EI;
	private GamePlay(){}
	
	
	public static GamePlay getInstance(){
		if(_gamePlay == null){
			_gamePlay = new GamePlay();
		}
		return _gamePlay;
	}

}
