using UnityEngine;

public class DEBUG_CLEAR : MonoBehaviour {

	public GameManager gameManager;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Forces a stage clear with zero enemies left and 5000 added to the score.
	/// </summary>
	public void Click(){
		SystemManagerSingleton.EnemyNum = 0;
		SystemManagerSingleton.score += 5000;
		gameManager.SetGameStatus( GAMESTATUS.GAMECLEAR );
	}
}
