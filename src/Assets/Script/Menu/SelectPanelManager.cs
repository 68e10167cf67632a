using UnityEngine;
using UnityEngine.UI;

// ステージ選択のポップアップ (章の6ステージ)
public class SelectPanelManager : MonoBehaviour {

	public GameObject popup;
	public Button[] stageButtons;
	public NormalExtraSwitchButton switchButton;
	public GameStartButton startButton;

	void Update () {
		// エクストラはその章を全部クリアしてから。ステージはクリアした数まで選べる
		switchButton.isExtraEnabled = IsExtraOpen ();
		for (int i = 0; i < stageButtons.Length; i++) {
			stageButtons [i].interactable = IsOpen (i);
		}
		// 2章からの最初のステージと魔王戦は、クリアするまでストーリーから
		int id = SystemManagerSingleton.stageId;
		// Story plays for the first stage of chapters after the first and for stage 5 of chapter
		// 7, only until cleared. For example, chapter stageNo 1, id 0 is index 6 and goes to Story
		// while clearCount ≤ 6.
		startButton.nextScene = (id == 0 && SystemManagerSingleton.stageNo > 0 || SystemManagerSingleton.stageNo == 7 && id == 5) && SystemManagerSingleton.stageNo * 6 + id >= SystemManagerSingleton.clearCount ? "Story" : "Stage";
	}

	bool IsExtraOpen () {
		// Needs the whole chapter cleared: stageNo 1 needs clearCount 12.
		return (SystemManagerSingleton.stageNo + 1) * 6 <= SystemManagerSingleton.clearCount;
	}

	bool IsOpen (int id) {
		// Hard mode opens every button. Otherwise index stageNo * 6 + id must not exceed
		// clearCount, so the next uncleared stage is selectable.
		return SystemManagerSingleton.hardFlg || SystemManagerSingleton.stageNo * 6 + id <= SystemManagerSingleton.clearCount;
	}

	// すぐにポップアップを上げる。エクストラが未開放の章はノーマル、開いていないステージは章の最初から
	public void ForceUP () {
		// Must run before IsOpen, which is always true in hard mode.
		SystemManagerSingleton.hardFlg &= IsExtraOpen ();
		if (SystemManagerSingleton.stageId > 5 || !IsOpen (SystemManagerSingleton.stageId)) {
			SystemManagerSingleton.stageId = 0;
		}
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
