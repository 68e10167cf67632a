/*
 * Each frame, shows the saved user ID split into three groups, or nothing when the ID is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowUserID : MonoBehaviour {

    public Text userID;

	void Start () {
	}
	
	void Update () {
        string id = Garvevik.SaveDataManager.user_id;
        if (id != "") {
            // Needs at least nine characters; "123456789" shows as "ID: 123 456 789".
            string start = id.Substring(0, 3);
            string mid = id.Substring(3, 3);
            string end = id.Substring(6, 3);
            userID.text = "ID: " + start + " " + mid + " " + end;
        } else {
            userID.text = "";
        }
	}
}
