/*
 * A MonoBehaviour whose Awake is empty, so attaching it has no effect.
 */
using UnityEngine;

public class moveCurtainUp : MonoBehaviour {
	void Awake () {
	}
}
