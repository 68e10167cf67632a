using UnityEngine;
using UnityEngine.UI;

public class TutorialAYes:MonoBehaviour{
	
	public TutorialAYes () {}

	void Start () {
		
	}

	void Update () {
	}

}
