/*
 * Shows a fading notice image the first time the remaining enemy count falls to half of the
 * maximum, and again at a quarter, reading both counts from SystemManagerSingleton each frame.
 * Update picks a sprite, sets it fully opaque, then fades it out while keeping it drawn just above
 * target. While paused, the image is hidden without changing the fade state.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDownImage : MonoBehaviour {

	Image imageComponent;
	public GameObject target;
	float alpha;
	bool alphaflg;

	int maxEnemyNum;
	int switchFlg;

	public Sprite[] sprite;

	void Start () {

		alpha = 0.0f;
		alphaflg = false;
		switchFlg = 0;

		maxEnemyNum = SystemManagerSingleton.maxEnemyNum;

		imageComponent = GetComponent<Image>();

	}

	// Update is called once per frame
	void Update () {

		maxEnemyNum = SystemManagerSingleton.maxEnemyNum;

		if (SystemManagerSingleton.pauseFlg == false) {
	
			if (alphaflg == false)
			{
				// Integer division applies, so with a maximum of 10 this fires at 5 or fewer.
				// Because a quarter is also under half, a sudden drop still shows sprite[0] first,
				// and sprite[1] only after that fade ends.
				if (maxEnemyNum / 2 >= SystemManagerSingleton.EnemyNum && switchFlg < 1 && SystemManagerSingleton.EnemyNum > 0)
				{
					alpha = 1.0f;
					imageComponent.sprite = this.sprite [0];
					imageComponent.color = new Color (1f, 1f, 1f, alpha);
					switchFlg++;
					alphaflg = true;
				}
				else if (maxEnemyNum / 4 >= SystemManagerSingleton.EnemyNum && switchFlg < 2 && SystemManagerSingleton.EnemyNum > 0)
				{
					alpha = 1.0f;
					imageComponent.sprite = this.sprite [1];
					imageComponent.color = new Color (1f, 1f, 1f, alpha);
					switchFlg++;
					alphaflg = true;
				}
			}
			else
			{

				// The image is placed right after target among its siblings, so it renders over
				// target.
				transform.SetSiblingIndex(target.transform.GetSiblingIndex() + 1); 

				// The fade is fast above 0.3 and then slow, so the image lingers faintly.
				if (alpha > 0.3) {
					alpha -= 0.025f;
				} else{
					alpha -= 0.005f;
				}

				if (alpha <= 0)
				{
					alphaflg = false;
				}

			}

			imageComponent.color = new Color(1f, 1f, 1f, alpha);        

		} else {
			imageComponent.color = new Color(1f, 1f, 1f, 0);        
		}
		
	}
	
}
