using UnityEngine;
using UnityEngine.UI;

// ステージ選択のポップアップ (章の6ステージ)
public class SelectPanelManager : MonoBehaviour {

	public GameObject popup;
	public Button[] stageButtons;
	public NormalExtraSwitchButton switchButton;

	void Update () {
		// エクストラはその章を全部クリアしてから。ステージはクリアした数まで選べる
		switchButton.isExtraEnabled = (SystemManagerSingleton.stageNo + 1) * 6 <= SystemManagerSingleton.clearCount;
		for (int i = 0; i < stageButtons.Length; i++) {
			stageButtons [i].interactable = SystemManagerSingleton.hardFlg || SystemManagerSingleton.stageNo * 6 + i <= SystemManagerSingleton.clearCount;
		}
	}

	// すぐにポップアップを上げる
	public void ForceUP () {
		popup.SetActive (true);
	}

	public void Down () {
		popup.SetActive (false);
	}

	// ステージボタンで選んだステージ
	public void SelectStage (int id) {
		SystemManagerSingleton.stageId = id;
	}
}
