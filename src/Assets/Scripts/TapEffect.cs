/*
 * Spawns a tap effect that fades in, fades out and grows, then destroys itself. Awake takes and
 * resets the global click flag, which later selects a yellow or a white tint. Update drives the
 * alpha and the scale by the same per-frame step.
 */
using UnityEngine;

//クリックした際に出るエフェクトのクラス
public class TapEffect : MonoBehaviour {

	//カスタムソーティングレイヤーの名前
	string EFFECT_SORTING_LAYER_NAME = "Effect";

	private Renderer rendererComponent;
    private SpriteRenderer spriteComponent;

	//不透明度を上げていくときはfalse,下げるときはtrue
	private bool alphaFlg;
	//クリックされた際にはこっちで
	private bool clickFlg;

	private float alpha;
	private float rate = 0.2f;

	private void Awake(){
		// Reading and then clearing the shared flag means only the next effect spawned gets the
		// yellow tint.
		if (SystemManagerSingleton.clickFlg) {
			clickFlg = true;
			SystemManagerSingleton.clickFlg = false;
		} else {
			clickFlg = false;
		}

		DontDestroyOnLoad(this.gameObject);
		// A GameObject named "Camera" must exist, because Find returns null otherwise and this
		// line throws.
		this.transform.parent = GameObject.Find ("Camera").transform;
	}

	// Use this for initialization
	void Start () {
	    spriteComponent = this.GetComponent<SpriteRenderer>();
		spriteComponent.color = new Color(1, 1, 1, 0);

		rendererComponent = this.gameObject.GetComponent<Renderer>();
		rendererComponent.sortingLayerName = EFFECT_SORTING_LAYER_NAME;
	}

	// Update is called once per frame
	void Update () {
		//不透明度上げているか下げているか
		float localRate = (1/rate)*Time.deltaTime;

		// With rate 0.2, localRate is 5 × deltaTime. At 60 fps, alpha changes by about 0.083 per
		// frame, taking about 0.2 s up and 0.2 s down before the object is destroyed.
		if (!alphaFlg) {
			alpha += localRate;

			if (alpha >= 1){
				alphaFlg = true;
			}
		}
		else {
			alpha -= localRate;
		}

		if (alphaFlg && alpha <= 0) {
			Destroy(this.gameObject);
		}

		if (clickFlg) {
			spriteComponent.color = new Color(0.8f, 0.8f, 0, alpha);
		} else {
			spriteComponent.color = new Color(1, 1, 1, alpha);
		}
		// Scale grows by the same step on both axes, about 5 units per second.
		transform.localScale = new Vector2(transform.localScale.x + localRate, transform.localScale.y + localRate);
	}

	public void SetClickFlg(){
	}
}
