/*
 * Click handler that adds one to the in-memory clear count, which PushScheduler reads; this does
 * not save it.
 */
using UnityEngine;

public class DEBUG_IncrementClearCount : MonoBehaviour {

	public void Click(){
		SystemManagerSingleton.clearCount++;
	}
}
