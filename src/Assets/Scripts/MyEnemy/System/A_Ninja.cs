/*
 * Drives one enemy through a timed, one-pass sequence: entry animation, charge, flash, attack,
 * then an exit animation, after which it marks itself dead. Start places it from a table lookup on
 * nowUvPos.x and records when the entry began. Each unpaused frame, UpdateNormal compares timer
 * against the start time stored for the current stage and advances moveStatus and attackStatus by
 * at most one step. The Play helpers pick a clip by dir and mirror the sprite for RIGHT by setting
 * localScale x to -1; Start and the exit set it back to 1.
 */
using UnityEngine;


/// <summary>
/// アニメーションでの移動をするクラス
/// </summary>
public class A_Ninja :Actor {

	/*職人移動にかかる時間を秒で指定（速さ調整に）*/
	public float inworkDuration;

	/*職人ダッシュにかかる時間を秒で指定（速さ調整に）*/
	public float exitworkDuration;

	/*入り始めた時間を取る*/
	private float inStartFrame;
	/*ダッシュで入り始めた時間を取る*/
	private float exitStartFrame;

	//生成直後に呼ばれる関数
	private void Start() {
		//自分の兄弟の中で自分の置かれているDepthを求める
		UpdateSiblingCheck();
		//敵初期位置の指定
		EnemyInitializePosition();
		UpdateSiblingCheck();
		//入りタイマー開始
		inStartFrame = timer;
		
		//職人が生成されたら職人はISWORK状態にいて攻撃していない状態
		moveStatus = MOVESTATUS.INWORK;
		attackStatus = ATTACKSTATUS.NONE;
		
		//ここ注目予め設定位置より少し下にスプライトを生成
		Cordinate = actorRectTraComponent.anchoredPosition3D;
		// The offset is added after EnemyInitializePosition has set the converted grid position,
		// so the sprite starts shifted by yPositionCoordinate from that spot.
		Cordinate.y += yPositionCoordinate;
		actorRectTraComponent.anchoredPosition3D = Cordinate;

		//生成時の拡大率1で表示する
		actorRectTraComponent.localScale = new Vector3(1,1,1);
	}


	//生成された後毎フレーム呼ばれる関数
	private void Update() {
		/*ポーズされているかどうかを監視し１通常の後１ポーズの動きをする*/
		//もしポーズでないなら
		if(!SystemManagerSingleton.pauseFlg){
			/*通常時の動き*/
			UpdateNormal();
		}
		//もしポーズなら
		else{
			/*ポーズ時の動き*/
			UpdatePause();
		}
	}

	//通常の動きの際に呼び出される
	protected override void UpdateNormal(){
		/*常に自分のいる線の深さを把握していおく*/
		UpdateSiblingCheck ();
		//もし職人移動がスタートされていなかったらスタートさせる準備
		if (moveStatus == MOVESTATUS.INWORK && (timer - inStartFrame < inworkDuration)) {
			/*職人移動のアニメーションスタート*/
			/*アニメーションにより入りの動きが行われる*/
			PlayInAnimation();
		}
		/*入りが終了**/
		else if (moveStatus == MOVESTATUS.INWORK && (timer - inStartFrame >= inworkDuration)) {
			/*ウェイト状態に入りそうなのでステートを変更*/
			moveStatus = MOVESTATUS.WAIT;
            // The wait is timed from here, not from the charge start: with inworkDuration 0.5
            // started at timer 2.0, WAIT begins at 2.5 and the flash starts on the first frame
            // where timer exceeds 2.5 + waitDuration.
            waitStartFrame = timer;
        }
		//もし職人ウェイト中かつ攻撃していない状態なら
		else if (moveStatus == MOVESTATUS.WAIT && attackStatus == ATTACKSTATUS.NONE) {
			/*アタックステートに移行*/
			attackStatus = ATTACKSTATUS.CHARGE;
			/*職人攻撃の判定アタックを出す*/
			PlayChargeAnimation();
			effectFlg=true;
        }
        else if (attackStatus == ATTACKSTATUS.CHARGE && timer - waitStartFrame > waitDuration) {

			attackStatus = ATTACKSTATUS.FLASH;
			PlayFlashAnimation();
			flashStartFrame = timer;
		}
		else if (attackStatus == ATTACKSTATUS.FLASH
				 && (timer - flashStartFrame) >= flashDuration) {
			//攻撃状態へシフト
			attackStatus = ATTACKSTATUS.ATTACK;
			PlayAttackAnimation();
			//攻撃が始まった瞬間のフレームを取る
			attackStartFrame = timer;
		}

		/*攻撃へ以降してattackDuration秒後に職人にダッシュの命令を送る*/
		else if (attackStatus == ATTACKSTATUS.ATTACK
				 && (timer - attackStartFrame) >= attackDuration
				 && moveStatus != MOVESTATUS.EXITWORK) {
			// The moveStatus guard stops this branch from matching again, so on later frames the
			// chain falls through to the exit branches even though attackStatus stays ATTACK.
			moveStatus = MOVESTATUS.EXITWORK;
			exitStartFrame = timer;
        }
		/*ダッシュの処理*/
		else if (moveStatus == MOVESTATUS.EXITWORK && (timer - exitStartFrame) < exitworkDuration) {
			/*職人ダッシュのアニメーションスタート*/
			PlayExitAnimation();
		}
		


	/*ダッシュが終了したら召喚するオブジェクトDead*/
	else if (moveStatus == MOVESTATUS.EXITWORK) {
			// Once exitworkDuration has passed, this branch is reached on every later frame, so
			// DEAD is set each frame.
			normalStatus = NORMALSTATUS.DEAD;
		}
		
	}

	/// <summary>
	/// Paused frames change no state and play no animation.
	/// </summary>
	protected override void UpdatePause(){
		
	}

	private void PlayInAnimation ()
	{
		motionAnimator.Play("InWork");
	}


	/// <summary>
	/// Each dir maps to a clip with that direction's prefix; only RIGHT also mirrors the sprite,
	/// and a dir outside the four cases plays nothing.
	/// </summary>
	private void PlayChargeAnimation ()
	{
		switch(dir){
		case DIR.DOWN:
			motionAnimator.Play ("DownCharge");
			break;
		case DIR.UP:
			motionAnimator.Play ("UpCharge");
			break;
		case DIR.RIGHT:
			actorRectTraComponent.localScale = new Vector3(-1,1,1);
			motionAnimator.Play ("RightCharge");
			break;
		case DIR.LEFT:
			motionAnimator.Play ("LeftCharge");
			break;
		}

	}

	private void PlayFlashAnimation ()
	{
		switch(dir){
		case DIR.DOWN:
			motionAnimator.Play ("DownFlash");
			break;
		case DIR.UP:
			motionAnimator.Play ("UpFlash");
			break;
		case DIR.RIGHT:
			actorRectTraComponent.localScale = new Vector3(-1,1,1);
			motionAnimator.Play ("RightFlash");
			break;
		case DIR.LEFT:
			motionAnimator.Play ("LeftFlash");
			break;
		}
	}
	
	private void PlayAttackAnimation ()
	{
		switch(dir){
		case DIR.DOWN:
			motionAnimator.Play ("DownAttack");
			break;
		case DIR.UP:
			motionAnimator.Play ("UpAttack");
			break;
		case DIR.RIGHT:
			actorRectTraComponent.localScale = new Vector3(-1,1,1);
			motionAnimator.Play ("RightAttack");
			break;
		case DIR.LEFT:
			motionAnimator.Play ("LeftAttack");
			break;
		}
	}

	private void PlayExitAnimation ()
	{

		// The scale goes back to 1 because a RIGHT-facing ninja was mirrored during charge, flash
		// and attack; the exit clip is the same for every dir.
		actorRectTraComponent.localScale = new Vector3(1,1,1);
		motionAnimator.Play ("ExitWork");

	}
		
	/*本データのYデータから初期位置を決め、初めのYデータを返してあげる*/
	protected void EnemyInitializePosition(){
		// Only the x component is read, as a code. The result replaces the whole nowUvPos, and
		// destUvPos is set equal so the start and destination match.
		nowUvPos = calcUVPos((int)nowUvPos.x);//UVデータのLINEだけデータを引っ張ってくる　//他はいらない
		destUvPos = nowUvPos;
		/*初期位置をConvertPositionで座標データに変換*/
		actorRectTraComponent.anchoredPosition3D = new Vector3(ConvertPosition(nowUvPos,parentSize).x,ConvertPosition(nowUvPos,parentSize).y,0);
	}

	/// <summary>
	/// Maps a code to a grid position. The hundreds digit picks one of four groups and the last
	/// digit picks the step within it, e.g. 202 gives (5,2) and 403 gives (6,6). Any other code
	/// hits default and returns (0,0).
	/// </summary>
	private Vector2 calcUVPos(int uv)
	{
		Vector2 initPos = new Vector2 ();
		switch (uv)
		{
		case 101:
			initPos = new Vector2(3,3);
			break;
		case 102:
			initPos = new Vector2(2,2);
			break;
		case 103:
			initPos = new Vector2(1,1);
			break;
		case 201:
			initPos = new Vector2(4,3);
			break;
		case 202:
			initPos = new Vector2(5,2);
			break;
		case 203:
			initPos = new Vector2(6,1);
			break;
		case 301:
			initPos = new Vector2(3,4);
			break;
		case 302:
			initPos = new Vector2(2,5);
			break;
		case 303:
			initPos = new Vector2(1,6);
			break;
		case 401:
			initPos = new Vector2(4,4);
			break;
		case 402:
			initPos = new Vector2(5,5);
			break;
		case 403:
			initPos = new Vector2(6,6);
			break;
		default:
			break;
		}
		return initPos;
	}
}
