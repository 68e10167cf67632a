/*
 * Click handler that deletes the stored user ID, then persists the save data.
 */
using UnityEngine;
using Garvevik;

public class DEBUG_DeleteUserID : MonoBehaviour {

	public void Click(){
		SaveDataManager.DeleteUserId();
		SaveDataManager.Save();
	}
}
