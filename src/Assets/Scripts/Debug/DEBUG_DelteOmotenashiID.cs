/*
 * Click handler that deletes both the install ID and the app viewer ID through OmotePlugin.
 */
using UnityEngine;

public class DEBUG_DelteOmotenashiID : MonoBehaviour {

	public void Click(){
		OmotePlugin.deleteInstallId();
		OmotePlugin.DeleteAppViewerId();
	}
}
