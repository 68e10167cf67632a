using UnityEngine;

// ステージ選択のポップアップ (章の6ステージ)
public class SelectPanelManager : MonoBehaviour {

	// すぐにポップアップを上げる
	public void ForceUP () {
	}
}
