using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns one copy of prefab on the first frame, then one every interval seconds. Each copy is
/// destroyed destroyDelay seconds after it spawns. With interval 1 and delay 5, about five copies
/// are alive at once.
/// </summary>
public class EffectSpawner : MonoBehaviour
{
	//	Prefabファイル
	public GameObject prefab;
	//	モノの移動速度
	public float speed = 0.5f;
	//	次にスポーンする時間
	private float mNextSpawnTime;
	//	出現間隔
	public float interval = 1;
	//	削除までの時間
	public float destroyDelay = 5;
	
	//	活性化(表示)中のオブジェクト
	List<GameObject> goList = new List<GameObject>( );

	// Update is called once per frame
	void Update()
	{
		//	次にスポーンする時間に来た場合
		if ( mNextSpawnTime < Time.time )
		{
			//	生成
			Spawn( );
			// 次にスポーンする時間をずらす
			mNextSpawnTime = Time.time + interval;
		}
	}

	/// <summary>
	/// prefab must carry an EffectMover, or GetComponent returns null here. The local transform is
	/// reset after SetParent because SetParent keeps the world position by default.
	/// </summary>
	void Spawn()
	{
		//	Prefabをインスタンス化(オブジェクトを生成)して、goに格納
		GameObject go = GameObject.Instantiate( prefab );

		//	生成したオブジェクトをリストに格納
		goList.Add( go );

		//	生成したオブジェクトの親にこのオブジェクトをセットする
		go.transform.SetParent( this.transform );

		//	生成したオブジェクトの初期位置を調整
		go.transform.localPosition = Vector3.zero;
		//	生成したオブジェクトの初期Rotを調整
		go.transform.localRotation = Quaternion.identity;
		//	生成したオブジェクトの初期スケールを調整
		go.transform.localScale = Vector3.one;

		//	生成したオブジェクトのゲームオブジェクトから
		//	移動を制御するスクリプトの移動速度を調整
		go.GetComponent<EffectMover>( ).speed = speed;
		//	生成したオブジェクトのゲームオブジェクトから
		//	移動を制御するスクリプトを活性化
		go.GetComponent<EffectMover>( ).enabled = true;

		//	コルーチン
		StartCoroutine( UnSpawn ( go ) );
	}

	//	コルーチン
	IEnumerator UnSpawn( GameObject go )
	{
		//	消えるまでの時間待機
		yield return new WaitForSeconds( destroyDelay );
		//	オブジェクトを削除
		goList.Remove( go );
		Destroy( go );
	}
}
