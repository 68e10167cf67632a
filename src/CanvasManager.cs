/*
 * Binds the canvas to the scene object named "Camera", shows OmotePlugin ads chosen by the loaded
 * scene name, and removes them when the object is destroyed. Start fills slots of a five-element
 * promise array, and OnDestroy walks all five slots and calls remove on each non-null one, so
 * every ad requested here goes away with the canvas.
 */
using UnityEngine;

public class CanvasManager : MonoBehaviour {

	private const string ZUCKS_MEDIA_ID = "YOUR_ZUCKS_MEDIA_ID";
	/// <summary>
	/// Slot 0 holds the stage and tutorial icon ad, slot 3 the top banner and slot 4 the title
	/// popup; slots 1 and 2 stay null.
	/// </summary>
	private AdViewPromise[] promise = new AdViewPromise[5];

	/// <summary>
	/// Awake runs before Start, so the camera is set before any ads are requested; if no object
	/// named "Camera" exists, Find returns null and the GetComponent call throws.
	/// </summary>
	void Awake() {
		//ここでcanvasのcamera挿入
		this.GetComponent<Canvas>().worldCamera = GameObject.Find("Camera").GetComponent<Camera>();
	}
	// Use this for initialization
	void Start () {
        
        // Clears the shared pause flag each time a scene with this canvas starts.
        SystemManagerSingleton.pauseFlg = false;

		// Title gets a popup plus a top banner, Stage and the three tutorials get a bottom-left
		// icon ad, and any other scene gets only the top banner.
		if ( Application.loadedLevelName == "Title" ) {
			promise[4] = OmotePlugin.ShowAdAutoSize( "POPUP", string.Empty, 1, 1 );
			promise[3] = OmotePlugin.ShowAdAutoSize( "BANNER", "TOP", 3, 1 );
		} else if ( Application.loadedLevelName == "Stage" ) {
			promise[0] = OmotePlugin.ShowAdAutoSize( "VSCROLL_ICON", "BOTTOM_LEFT", 2, 3 );
		} else if ( Application.loadedLevelName == "TutorialA" ) {
			promise[0] = OmotePlugin.ShowAdAutoSize( "VSCROLL_ICON", "BOTTOM_LEFT", 2, 3 );
		} else if ( Application.loadedLevelName == "TutorialB" ) {
			promise[0] = OmotePlugin.ShowAdAutoSize( "VSCROLL_ICON", "BOTTOM_LEFT", 2, 3 );
		} else if ( Application.loadedLevelName == "TutorialC" ) {
			promise[0] = OmotePlugin.ShowAdAutoSize( "VSCROLL_ICON", "BOTTOM_LEFT", 2, 3 );
		} else {
			promise[3] = OmotePlugin.ShowAdAutoSize( "BANNER", "TOP", 3, 1 );
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDestroy() {
		// The bound of 5 matches the array length; null slots are skipped because Start fills only
		// the ads it requested.
		for ( int i = 0; i < 5; i++ ) {
			if ( promise[i] != null ) {
				promise[i].remove();
			}
		}
	}

}
