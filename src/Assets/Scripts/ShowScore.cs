/*
 * Shows the current score and the stage's three saved ranking values on enable, then saves them
 * back in descending order.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowScore : MonoBehaviour {

    public GameObject score;
    public GameObject rank1;
    public GameObject rank2;
    public GameObject rank3;

	void OnEnable () {
        // The unfilled fourth slot stays 0, so after the ascending sort indices 3, 2 and 1 hold
        // the three largest values.
        int[] ranking = new int[4];
        string s = Garvevik.SaveDataManager.GetString("Ranking" + SystemManagerSingleton.stageNo, "");
        // The saved string needs three comma-separated integers; for example "30,50,10" sorts to
        // 0,10,30,50 and displays 50, 30, 10.
        if (s != "") {
            string[] sArray = s.Split(',');
            ranking[0] = int.Parse(sArray[0]);
            ranking[1] = int.Parse(sArray[1]);
            ranking[2] = int.Parse(sArray[2]);
        }
        System.Array.Sort(ranking);
        score.gameObject.GetComponent<Text>().text = SystemManagerSingleton.score.ToString();
        rank1.gameObject.GetComponent<Text>().text = ranking[3].ToString();
        rank2.gameObject.GetComponent<Text>().text = ranking[2].ToString();
        rank3.gameObject.GetComponent<Text>().text = ranking[1].ToString();
        string result = ranking[3] + "," + ranking[2] + "," + ranking[1];
        Garvevik.SaveDataManager.SetString("Ranking" + SystemManagerSingleton.stageNo, result);
        Garvevik.SaveDataManager.Save();

    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
