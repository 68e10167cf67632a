using UnityEngine;
using Garvevik;

public class ResultButton:MonoBehaviour
{
	public GameObject player;
	public GameObject[] Enemy;

	// Use this for initialization
	void Start()
	{
		if (player) {
			GameObject obj = Instantiate (player);
		}
	}

	// Update is called once per frame
	void Update()
	{
	
	}

	public void Click()
	{
	}
}
