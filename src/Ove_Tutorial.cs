/*
 * Shows a stage gimmick image that fades in while its flag is set. Once the flag clears, it hides
 * with a sound, counts down, moves back to its UV position and sets the flag again. All of this
 * per-frame work runs only while the global pause flag is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ove_Tutorial:GimickBase{
	[SerializeField] private Image imageComponent;
	float alpha;
	int respawnCount = 360;

	void Start(){
		//ギミックの大きさを親の大きさにあわせる
		gimickRectComponent.localScale = _parent.localScale;

		// Re-applied every frame so the gimmick keeps the sibling index one below its parent's.
		gimickRectComponent.transform.SetSiblingIndex(_parent.GetSiblingIndex()-1);

		//親オブジェクトのサイズを取得
		parentSize = new Vector2(_parent.rect.width ,_parent.rect.height);

		//指定されたUV座標に合わせて生成する
		gimickRectComponent.anchoredPosition3D = ConvertPosition(nowUvPos,parentSize);

		imageComponent.color = new Color(1,1,1,alpha);
		destUvPos = nowUvPos;
	}

	void Update(){
		if(SystemManagerSingleton.pauseFlg){
			UpdateNormal();
		}else{
			UpdatePause();
		}
	}

	void UpdateNormal(){
		gimickRectComponent.transform.SetSiblingIndex(_parent.GetSiblingIndex()-1);

		if(flg){
			AlphaControl();
		}else{
			if(alpha != 0){
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)E_SE.HUGE);
				alpha = 0;
				imageComponent.color = new Color(1,1,1,alpha);
			}
			respawnCount--;
			// 360 frames pass before it reappears, and the counter restarts at 360 for the next
			// disappearance.
			if(respawnCount <= 0){
				gimickRectComponent.anchoredPosition3D = ConvertPosition(nowUvPos,parentSize);
				respawnCount = 360;
				flg = true;
			}
		}
	}

	void UpdatePause(){
	}

	void AlphaControl(){
		if(alpha < 1){
			alpha+=0.05f;
			imageComponent.color = new Color(1,1,1,alpha);
		}
	}
}
