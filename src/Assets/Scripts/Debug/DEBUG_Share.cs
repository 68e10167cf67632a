/*
 * Click handler that opens the Lobi view with "Test" strings, 0 and two empty strings.
 */
using UnityEngine;
using Garvevik;

public class DEBUG_Share : MonoBehaviour {

	public void Click(){
		LobiManager.ShowView("Test", "Test", 0, string.Empty, string.Empty);
	}
}
