/*
 * Spawns a firework prefab in front of the main camera at a tapped viewport position, tints it
 * with the next color in the list, and pushes it away from the camera and slightly upward. Tap
 * only acts while isActive is true, and Awake sets that flag to false through UpdateFlag.
 */
using UnityEngine;

public class ShootFirework : MonoBehaviour {

	public GameObject fireworkPrefab;
	public Color[] colors;

	private int count = 0;
	private bool isActive = false;

	void Awake () {
		this.UpdateFlag();
	}

	private void UpdateFlag() {
		this.isActive = false;
	}
	
	/// <summary>
	/// viewPosition is a viewport point; its z is replaced so the firework appears half a world
	/// unit in front of the camera.
	/// </summary>
	private void Tap(Vector3 viewPosition) {
		
		if(!this.isActive) {
			return;
		}
		
		//タッチした位置から、どれだけ前方にオブジェクトを出現させるか
		viewPosition.z = 0.5f;
		
		//このカメラから見て、どのあたりの場所に生成するか
		Vector3 position = Camera.main.ViewportToWorldPoint(viewPosition);
		
		//その位置に、プレハブからゲームオプジェクトを生成
		GameObject firework = Instantiate(this.fireworkPrefab, position, Quaternion.identity) as GameObject;
		
		//色の設定
		if( this.colors.Length > 0 ) {
			// The count moves on before it is used, so with three colors the taps use index 1,
			// then 2, then 0.
			count = (count + 1) % this.colors.Length;
			firework.GetComponent<Renderer>().material.SetColor("_Color", this.colors[count]);
		}
		
		//このカメラから、生成したオブジェクトまでのベクトル
		Vector3 vector = position - Camera.main.transform.position;
		
		//このカメラの回転情報を逆転したクォータニオン
		Quaternion rot = Quaternion.Inverse(Camera.main.transform.rotation);
		
		//ベクトルを回転（この向きは、カメラから見て奥))
		vector = rot * vector;
		
		//垂直成分は除いておく
		vector.y = 0;
		
		//少し上向きに回転(カメラから見て)
		vector = Quaternion.Euler(-25,0,0) * vector;
		
		//カメラの向きに回転
		vector = Camera.main.transform.rotation * vector;

		//はね上げるために、生成したオブジェクトに加えるベクトルを正規化
		vector.Normalize();
		
		//生成したオブジェクトをはね上げる力を加える
		firework.GetComponent<Rigidbody>().AddForce(vector * 100);
	}
}
