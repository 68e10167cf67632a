/*
 * Shows an image at full colour when clearCount/5 reaches its stageNo, and makes it fully
 * transparent otherwise. The check runs again every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class VectorManager : MonoBehaviour {



    Image imageComponent;

    public int stageNo;
	void Start () {

        imageComponent = GetComponent<Image>();
        // Uses groups of five, not six: with clearCount 10, 10/5 = 2, so stageNo 0 to 2 are shown.
        if (SystemManagerSingleton.clearCount / 5 >= stageNo) {
            imageComponent.color = new Color(1, 1, 1, 1);
        }
        else {
            imageComponent.color = new Color(0, 0, 0, 0f);
        }
	}
	
	void Update () {
        imageComponent = GetComponent<Image>();

        if (SystemManagerSingleton.clearCount / 5 >= stageNo) {
            imageComponent.color = new Color(1, 1, 1, 1);
        }
        else {
            imageComponent.color = new Color(0, 0, 0, 0f);
        }
	}
}
