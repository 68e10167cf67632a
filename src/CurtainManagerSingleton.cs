/*
 * Slides a curtain RectTransform between y = 660 (up) and y = 0 (down) and uses it to cover scene
 * changes. Its state lives in static fields, so SetUp, SetDown, isDown and isMoving act on the
 * single instance that DontDestroyOnLoad keeps across scenes. Update moves currentY toward targetY
 * each frame. MoveScene lowers the curtain, waits for the slide to finish, sets the shared popup
 * flag, and then quits or loads the next scene.
 */
using UnityEngine;
using System.Collections;

public class CurtainManagerSingleton : SingletonMonoBehaviour<CurtainManagerSingleton>
{

	/// <summary>
	/// currentY starts at 0 (down) while targetY starts at UP, so the curtain rises on the first
	/// Update unless SetDown is called first.
	/// </summary>
	private static float currentY;
	private static float targetY = (float)POSITION.UP;

	private static RectTransform rectTransform;

	//アニメーション用
	public static GameObject animationCurtain;
	/// <summary>
	/// Seconds for a full slide, which makes the speed 660 / 0.5 = 1320 units per second.
	/// </summary>
	private float time = 0.5f;

	private enum POSITION
	{
		UP = 660,
		DOWN = 0
	}

	void Awake()
	{
        // Puts this object last in its parent's draw order except in ENDLESS mode; this runs even
        // on a duplicate that is destroyed just below.
        if( SystemManagerSingleton.gameMode != GAMEMODE.ENDLESS ) {
            this.transform.SetAsLastSibling();
        }

		// Any instance other than Instance destroys itself and returns, so the static
		// rectTransform stays bound to the surviving object.
		if ( this != CurtainManagerSingleton.Instance )
		{
			Destroy( this.gameObject );
			return;
		}
		DontDestroyOnLoad( this.gameObject );

		rectTransform = this.gameObject.GetComponent<RectTransform>();
	}

	void Update()
	{


		// The position is applied before stepping, so the drawn frame lags one step behind
		// currentY.
		rectTransform.anchoredPosition = new Vector2( 0, currentY );

		if ( currentY == targetY )
		{
		}
		else if ( currentY < targetY )
		{
			// Kept as last sibling so the curtain draws over other UI; the call after the branch
			// repeats this every frame anyway.
			this.transform.SetAsLastSibling();
			MoveUp();
		}
		else
		{
			this.transform.SetAsLastSibling();
			MoveDown();
		}

        this.transform.SetAsLastSibling();
	}

	private void MoveUp()
	{
		// The step per frame is 660 / 0.5 × deltaTime, about 22 units at 60 fps; the clamp stops
		// overshoot so currentY can equal targetY exactly.
		currentY += (float) POSITION.UP / time * Time.deltaTime;

		if ( currentY > (float)POSITION.UP )
		{
			currentY = (float)POSITION.UP;
		}
	}

	private void MoveDown()
	{
		currentY -= (float) POSITION.UP / time * Time.deltaTime;

		if ( currentY < (float)POSITION.DOWN )
		{
			currentY = (float)POSITION.DOWN;
		}
	}

	public static void SetUp()
	{
		targetY = (float)POSITION.UP;
	}

	public static void SetDown()
	{
		targetY = (float)POSITION.DOWN;
	}

	/// <summary>
	/// Exact float comparison works because MoveDown clamps currentY to exactly 0.
	/// </summary>
	public static bool isDown()
	{
		return currentY == (float)POSITION.DOWN;
	}

	/// <summary>
	/// Stays true until the clamp in MoveUp or MoveDown lands currentY exactly on targetY.
	/// </summary>
	public static bool isMoving()
	{
		return targetY != currentY;
	}

	//次のシーンに遷移する前にコルーチンを呼び出す
	public void MoveScene( string nextScene )
	{
		SetDown();
		// The coroutine is started by name, so MoveSceneDelay must keep this exact name.
		StartCoroutine( "MoveSceneDelay", nextScene );
	}

	IEnumerator MoveSceneDelay( string nextScene )
	{

		// Waits the 0.5 s slide plus a 0.1 s margin so the curtain is down before the scene
		// changes.
		yield return new WaitForSeconds( time + 0.1f );

        // isPopUpOn is true only when going to StageSelect from Stage or TutorialC, except after
        // clearing stageId 5 with hardFlg off.
        if( nextScene == "StageSelect" ) {
            if( Application.loadedLevelName == "Stage" ||  Application.loadedLevelName == "TutorialC" ) {
                if( SystemManagerSingleton.stageClearFlg && SystemManagerSingleton.stageId == 5 && SystemManagerSingleton.hardFlg == false ) {
                    SystemManagerSingleton.isPopUpOn = false;

                } else {
                    SystemManagerSingleton.isPopUpOn = true;
                }
            } else {
                SystemManagerSingleton.isPopUpOn = false;
            }
        } else {
            SystemManagerSingleton.isPopUpOn = false;
        }

        // "Quit" is a reserved name that exits the application instead of loading a scene.
        if( nextScene == "Quit" ) {
            Application.Quit();
        } else {
            if( nextScene == "StageSelect" || nextScene == "Story") {
                SingletonMonoBehaviour<SoundPlayer>.instance.FadeBGMTime(SoundPlayer.BgmFade.Out, 0.05f, 0);
            }
            // When LobiManager.isRec is set, Pause is called and one frame is yielded before
            // LoadLevel.
            if (Garvevik.LobiManager.isRec) {
                Garvevik.LobiManager.Pause();
                yield return null;
            }
            Application.LoadLevel( nextScene );
        }

	}

	/// <summary>
	/// Skips the curtain and the popup flag, loading at once apart from the one-frame yield when
	/// LobiManager.isRec is set.
	/// </summary>
	IEnumerator ForceMoveScene( string nextScene ) {
		if (Garvevik.LobiManager.isRec) {
			Garvevik.LobiManager.Pause();
			yield return null;
		}
		Application.LoadLevel( nextScene );
	}
}
