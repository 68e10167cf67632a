/*
 * When Lobi is enabled, this stops recording and opens the share view only if a recording was
 * running before the stop call.
 */
using UnityEngine;
using Garvevik;

public class DEBUG_Stop : MonoBehaviour {

	public void Click(){
		if (LobiManager.IsEnabled()) {
			bool wasRecording = LobiManager.IsRecording();
			LobiManager.StopRecording();
			if (wasRecording) {
				LobiManager.ShowView("Test", "Test", 0, string.Empty, string.Empty);
			}
		}
	}
}
