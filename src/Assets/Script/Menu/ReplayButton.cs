/*
 * Hides itself whenever it is enabled while stageClearFlg is set, so it stays visible only when
 * that flag is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplayButton : MonoBehaviour {
    

	void Start () {
	
	}
	
	void Update () {
	 

	}

    void OnEnable() {
        if (SystemManagerSingleton.stageClearFlg) {
            gameObject.SetActive(false);
        }
    }
}
