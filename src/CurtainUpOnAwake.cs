/*
 * Raises the shared curtain when its scene starts if the static flg is set; OpenCurtain raises it
 * and sets flg for later scenes.
 */
using UnityEngine;

public class CurtainUpOnAwake : MonoBehaviour {
	public static bool flg = true;

	// Use this for initialization
	void Start () {
		if ( flg ){
            CurtainManagerSingleton.SetUp();
        }
	}

	public static void OpenCurtain(){
		CurtainManagerSingleton.SetUp();
		flg = true;
	}
}
