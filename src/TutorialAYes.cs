/*
 * An empty MonoBehaviour whose Start and Update do no work.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialAYes:MonoBehaviour{
	

	void Start () {
		
	}

	void Update () {
	}

}
