/*
 * Turns raw touches into one swipe direction per frame, plus tap and double-tap checks. Update
 * resets swipeDir to NONE, records each touch's start on Began, and on Moved reports a swipe once
 * the finger has gone farther than minSwipeDist. isMoved blocks repeats until the touch ends or is
 * canceled, and the shared isSwipeReverse flag mirrors every direction. GetSlideDir returns the
 * result, which lasts only until the next Update.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
	public enum Swipe { TOP = 0, BOTTOM, LEFT, RIGHT }
	/// <summary>
	/// GetSlideDir returns these as ints: UP = 0, DOWN = 1, LEFT = 2, RIGHT = 3, NONE = -1.
	/// </summary>
	private enum SWIPEDIR
	{
		UP,
		DOWN,
		LEFT,
		RIGHT,
		NONE = -1
	}
	private float fingerStartTime;
	private Vector2 fingerStartPos = Vector2.zero;
	private Vector2 fingerEndPos = Vector2.zero;
	private bool isSwipe;
	private float minSwipeDist;
	int swipeDir = (int)SWIPEDIR.NONE;

    //追加 ダブルタップしてから入力を受け付ける
    private float secondTapTime = -1;
    private float firstTapTime;

    // 滑り検査
	private bool isMoved;

	void Awake()
	{
		// The threshold shrinks as the screen gets taller: 38400 / 1920 = 20 pixels, 38400 / 960 =
		// 40 pixels.
		minSwipeDist = 38400f / Screen.height;
	}

	void Update()
	{
		swipeDir = (int)SWIPEDIR.NONE;

		//スワイプ判定
		if ( Input.touchCount > 0 )
		{
			foreach ( Touch touch in Input.touches )
			{
				switch ( touch.phase ) {
				//Begin
				case TouchPhase.Began:
					isSwipe = true;
					fingerStartTime = Time.time;
					fingerStartPos = touch.position;

                    // Shifts the previous touch's start time into secondTapTime so the gap between
                    // the last two touches can be measured.
                    secondTapTime = firstTapTime;
                    firstTapTime = Time.time;
					break;

				//カーソル外
				case TouchPhase.Canceled:
					isSwipe = false;
					isMoved = false;
					break;

				//スワイプ
				case TouchPhase.Moved:
					float gestureTime = Time.time - fingerStartTime;
					float gestureDist = (touch.position - fingerStartPos).magnitude;

					// isMoved makes one gesture fire only once, even if the finger keeps moving.
					if ( isSwipe && gestureDist > minSwipeDist && !isMoved ) {
						Vector2 direction = touch.position - fingerStartPos;
						Vector2 swipeType = Vector2.zero;
						// The larger axis wins; on a tie (|x| == |y|) the vertical branch is
						// taken.
						if ( Mathf.Abs( direction.x ) > Mathf.Abs( direction.y ) ) {
							swipeType = Vector2.right * Mathf.Sign( direction.x );
						} else {
							swipeType = Vector2.up * Mathf.Sign( direction.y );
						}

						if ( swipeType.x != 0.0f ) {
							if ( swipeType.x > 0.0f ) {
								swipeDir = (int)SWIPEDIR.RIGHT;

								if ( SystemManagerSingleton.isSwipeReverse )
								{
									swipeDir = (int)SWIPEDIR.LEFT;
								}
								isMoved = true;
							}
							else{
								swipeDir = (int)SWIPEDIR.LEFT;
								if ( SystemManagerSingleton.isSwipeReverse )
								{
									swipeDir = (int)SWIPEDIR.RIGHT;
								}
								isMoved = true;
							}
						}

						// Only one of swipeType.x and swipeType.y is nonzero, so exactly one of
						// these two blocks runs.
						if ( swipeType.y != 0.0f ) {
							if ( swipeType.y > 0.0f ) {
								swipeDir = (int)SWIPEDIR.UP;
								isMoved = true;
								if ( SystemManagerSingleton.isSwipeReverse ) {
									swipeDir = (int)SWIPEDIR.DOWN;
								}
							}
							else{
								swipeDir = (int)SWIPEDIR.DOWN;
								isMoved = true;
								if ( SystemManagerSingleton.isSwipeReverse )
								{
									swipeDir = (int)SWIPEDIR.UP;
								}
							}
						}
					}
					break;

				case TouchPhase.Ended:
					isMoved = false;
					break;
				}
			}
		}
	}

	public  Vector2 GetTouchPos(){
		return fingerStartPos;
	}

    // 追加　ダブルタップと認識してからの入力を受け付ける
    float GetTapTimeDifference() {
        return firstTapTime - secondTapTime;
    }

	public int GetSlideDir()
	{
		return swipeDir;
	}

    public bool IsDoubleTapped() {
        bool ret = false;
        // A gap under 0.2 s counts; subtracting 1 from secondTapTime makes the gap at least 1 s,
        // so the same double tap is reported only once until another touch begins.
        if( GetTapTimeDifference() < 0.2f ) {
            ret = true;
            secondTapTime -=1;
        }
        return ret;
    }

	public bool IsTapped()
	{
		bool ret = false;
		// Looks only at the first touch, and is true only in the frame that touch begins.
		if ( Input.touchCount > 0 )
		{
			if ( Input.GetTouch( 0 ).phase == TouchPhase.Began )
			{
				ret = true;
			}
		}

		return ret;
	}
}
