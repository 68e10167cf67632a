/*
 * Holds three Animator references and two counters, while Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForestTutorial:MonoBehaviour{
	public Animator knightAnim;
	public Animator knightEffect;
	public Animator slimeAnim;

	int counter1;
	int counter2;


	void Start () {
	}

	void Update () {
	}

}
