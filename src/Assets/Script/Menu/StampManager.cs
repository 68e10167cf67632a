/*
 * Shows a stage's stamp at full colour once clearCount/6 exceeds its stageNo, and makes it fully
 * transparent otherwise. The check runs again every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class StampManager : MonoBehaviour {

    Image imageComponent;
    public int stageNo;

	void Start () {
        imageComponent = GetComponent<Image>();

        // This needs one more step than the button unlock: with clearCount 12, 12/6 = 2, so only
        // stamps for stages 0 and 1 show.
        if (SystemManagerSingleton.clearCount  / 6 >= stageNo+1) {
            imageComponent.color = new Color(1, 1, 1, 1);
        }
        else {
            imageComponent.color = new Color(0, 0, 0, 0f);
        }
	}
	
	void Update () {

        if (SystemManagerSingleton.clearCount  / 6 >= stageNo+1) {
            imageComponent.color = new Color(1, 1, 1, 1);
        }
        else {
            imageComponent.color = new Color(0, 0, 0, 0f);
        }


    }
}
