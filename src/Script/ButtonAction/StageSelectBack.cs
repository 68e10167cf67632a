/*
 * Handles the stage-select screen's Escape key and its horizontal drag scrolling. Each frame,
 * Escape closes at most one open panel in a fixed priority order. ScrollPanel then turns the mouse
 * drag into a new x in the shared SystemManagerSingleton.stageSelectBgPosition, clamped between
 * -685 and 685. Update copies that shared position onto the RectTransform and shows or hides the
 * two arrows depending on whether x has reached either end.
 */
using UnityEngine;
using Garvevik;

public class StageSelectBack : MonoBehaviour {

	public RectTransform rectTransformComponent;

	private float accel;
	private Vector2 point;
	/// <summary>
	/// Clamp bounds for the background's anchored x. ScrollPanel keeps the shared position inside
	/// them, and Update uses them to choose which arrows to show.
	/// </summary>
	private static float SCROLL_END_LEFT = -685;
	private static float SCROLL_END_RIGHT=685;
	private static float SCROLL_DISTANCE_CORRECTION = 0.8f;

	public GameObject movieConfigPanel;
	public GameObject rankingPanel;
	public GameObject extraLockedPanel;

	public UnityEngine.UI.Button movieConfigPanelClose;
	public UnityEngine.UI.Button rankingPanelClose;
	public UnityEngine.UI.Button extraLockedPanelClose;



	public GameObject selectPanel;
	public GameObject selectPopup;

	public UnityEngine.UI.Button closeButton;
	public UnityEngine.UI.Button backButton;

	public GameObject leftArrow;
	public GameObject rightArrow;


	// Use this for initialization
	void Start () {

	
		// Clearing the shared flag after use makes the forced call run once each time the flag is
		// set, not on every later Start.
		if (SystemManagerSingleton.isPopUpOn) {
			selectPanel.GetComponent<SelectPanelManager> ().ForceUP ();
			SystemManagerSingleton.isPopUpOn = false;
		}
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Checks run from the overlays down, so an open overlay is closed before the popup's
			// close button or the back action is used.
			if (movieConfigPanel.activeSelf) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (8);
				movieConfigPanelClose.onClick.Invoke ();
			} else if (rankingPanel.activeSelf) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (8);
				rankingPanelClose.onClick.Invoke ();
			} else if (extraLockedPanel.activeSelf) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (8);
				extraLockedPanelClose.onClick.Invoke ();
			} else if (!selectPopup.activeSelf) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (8);
				backButton.onClick.Invoke ();
			} else {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (23);
				closeButton.onClick.Invoke ();
			}
		}
		// Scrolling runs before the position is applied, so the RectTransform shows this frame's
		// drag.
		ScrollPanel ();
		rectTransformComponent.anchoredPosition3D = SystemManagerSingleton.stageSelectBgPosition;
		if (SystemManagerSingleton.stageSelectBgPosition.x >= SCROLL_END_RIGHT) {
				rightArrow.SetActive (true);
				leftArrow.SetActive (false);
		
		} else if (SystemManagerSingleton.stageSelectBgPosition.x <= SCROLL_END_LEFT) {

				rightArrow.SetActive (false);
				leftArrow.SetActive (true);

		} else {

				rightArrow.SetActive (true);
				leftArrow.SetActive (true);

		}
	}

	void ScrollPanel(){
		if(Input.GetMouseButton(0)){
			// An x of 0 means there is no previous sample. The first frame of a press only records
			// the mouse x. Later frames set accel to the previous x minus the current x and move
			// the sample forward. For example, a previous x of 500 and a current x of 470 give an
			// accel of 30.
			if(point.x==0){
				point.x=Input.mousePosition.x;
			}else{
				point.y=Input.mousePosition.x;
				accel=point.x-point.y;
				point.x=point.y;
			}
			// While the popup is open, samples are still tracked but the background never moves.
			if (selectPopup.gameObject.activeSelf) {
				return ;
			}
			// A per-frame delta smaller than 20 in magnitude leaves the position unchanged.
			if (Mathf.Abs (accel) < 20) {
				return;
			}
		}else{
			// On release, the sample and accel are cleared, so the update below adds nothing and
			// only re-clamps.
			point=new Vector2();
			accel=0;
		}
		// The delta is scaled by -0.3. An accel of 30 (the mouse moved 30 left) moves x by -9.
		SystemManagerSingleton.stageSelectBgPosition=new Vector3(SystemManagerSingleton.stageSelectBgPosition.x + accel*-0.3f,rectTransformComponent.anchoredPosition3D.y,0) ;
		if (SystemManagerSingleton.stageSelectBgPosition.x > SCROLL_END_RIGHT) {
			SystemManagerSingleton.stageSelectBgPosition = new Vector3 (SCROLL_END_RIGHT, rectTransformComponent.anchoredPosition.y, 0);
		}
		if (SystemManagerSingleton.stageSelectBgPosition.x < SCROLL_END_LEFT) {
			SystemManagerSingleton.stageSelectBgPosition=new Vector3(SCROLL_END_LEFT,rectTransformComponent.anchoredPosition.y,0) ;
		}
	}
}
