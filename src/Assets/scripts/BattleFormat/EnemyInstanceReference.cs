using UnityEngine;

//	EnemyAI からMonsterInfoにある敵のスプライトをいじるとき、
//	MonsterIndex.Instance.monsters[ monsterIndex ] および EnemyInstance.sprite[] が参照できないので、単体で参照する用のクラス。

public class EnemyInstanceReference : MonoBehaviour {
	
	/// <summary>
	/// Assigned from outside; nothing in this class sets it, so it is null until then.
	/// </summary>
	public	EnemyInstance	enemyInstance;

}
