/*
 * Click handler that starts a Lobi recording only when LobiManager reports itself enabled.
 */
using UnityEngine;
using Garvevik;

public class DEBUG_Record : MonoBehaviour {

	public void Click(){
		if (LobiManager.IsEnabled()) {
			LobiManager.StartRecording();
		}
	}
}
