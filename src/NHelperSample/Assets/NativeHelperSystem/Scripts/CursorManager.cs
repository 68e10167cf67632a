/*
 * Spawns a copy of PrefabEffect on each left-button press, at the clicked screen point posZ units
 * in front of the main camera. Each copy becomes a child of this object and takes the inspector
 * sorting layer, sorting order and start colour. Each copy is destroyed after effectDuration
 * seconds.
 */
using UnityEngine;

namespace Garvevik
{
	/// <summary>
	/// Fast clicks create overlapping effects, each with its own destroy timer. The prefab needs a
	/// ParticleSystem with a Renderer on the same object, or the setup lines throw.
	/// </summary>
	public class CursorManager : MonoBehaviour
	{
		//パーティクルのPrefabを取得するための変数。
		public GameObject PrefabEffect;
		//ソートレイヤーレイヤー名を取得する変数。
		public string SotringLayerName;
		//設定したソートレイヤーで"何番目に表示させるか"を指定する変数。
		public int SotringOrder;
		//パーティクルの色を設定する変数。
		public UnityEngine.Color ParticleColor;
		//カメラから"プレイヤーの位置"と"エフェクトするオブジェクトの位置"の差分が5だったためpostZにいれている。
		private float posZ = 5f;
		//ShurinkRing(シュリンクリング)のエフェクトの持続時間に合わせた値。
		private float effectDuration = 2.3f;

		// Update is called once per frame
		void Update ()
		{
			//マウスの左クリックが押されているか
			if (UnityEngine.Input.GetMouseButtonDown (0)) {
				//マウスの位置をスクリーン座標系からワールド座標系に変換。
				UnityEngine.Vector3 mousePosition = UnityEngine.Camera.main.ScreenToWorldPoint (new UnityEngine.Vector3 (UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y, posZ));
				//エフェクトの設定
				UnityEngine.GameObject targetEffect = UnityEngine.Object.Instantiate (PrefabEffect, mousePosition, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
				//親子関係を付ける(CursorManagerの子にする)
				targetEffect.transform.parent = transform;
				//スクリーン座標をワールド座標に変換した位置座標に、エフェクトを表示。
				//Quaternion.identityは無回転を意味し、エフェクトの角度を初期値のままにしてます。
				//ソートレイヤー名の設定をインスペクター上で設定できるように^^ (変数:SotringLayerName{string型の変数})
				targetEffect.GetComponent<ParticleSystem>().GetComponent<Renderer> ().sortingLayerName = SotringLayerName;
				//ソートレイヤーで"何番目に表示させるか"(Order In Layer)を設定できる^^ (変数:SotringOrder{int型の変数})
				targetEffect.GetComponent<ParticleSystem>().GetComponent<Renderer> ().sortingOrder = SotringOrder;
				//パーティクルカラーの設定
				targetEffect.GetComponent<ParticleSystem>().startColor = ParticleColor;
				//エフェクトの持続時間(2.3秒間のparticle)を超えたら、エフェクトのオブジェクトを廃棄する。
				UnityEngine.Object.Destroy (targetEffect, effectDuration);//2.3秒間
			}
		}
	}
}
