/*
 * Drives an enemy through move-in, charge, flash, attack and move-out, choosing each clip by dir.
 * Start places it from nowUvPos and enters INWORK, and while in INWORK it calls InWork() every
 * frame. Nothing in this class sets WAIT, so the switch to the attack sequence depends on that
 * call or on other code. From WAIT, the charge, flash and attack stages are timed against timer,
 * and then EXITWORK runs ExitWork() every frame with no end condition here. Every unpaused frame
 * also sets the image alpha from getStageDistanceRate().
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// アニメーションでの移動をするクラス
/// </summary>
public class A_Paradin : Actor {

	//生成直後に呼ばれる関数
	private void Start() {
		/*敵初期位置の指定*/
		EnemyInitializePosition();

		/*ここ注目予め設定位置より少し下にスプライトを生成*/
		Cordinate = actorRectTraComponent.anchoredPosition3D;
		// This is applied after EnemyInitializePosition, so the spawn point is the converted
		// position shifted by yPositionCoordinate; unlike A_Ninja, localScale is not reset here.
		Cordinate.y += yPositionCoordinate;
		actorRectTraComponent.anchoredPosition3D = Cordinate;
		
		/*とりあえず生成直後は移動してほしいので移動状態にしておく*/
		moveStatus = MOVESTATUS.INWORK;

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
		/*もし連続移動状態ならば*/
		if(moveStatus == MOVESTATUS.INWORK){
			//自分のアニメーションの座標を連続移動で動かす
			InWork();

			/*アニメーションにより動きが行われる*/
			PlayInAnimation();
		}

		//もし停止状態なら
		else if (moveStatus == MOVESTATUS.WAIT && attackStatus == ATTACKSTATUS.NONE) {
			/*攻撃システムステートをチャージに変更*/
			attackStatus = ATTACKSTATUS.CHARGE;
			/*チャージアタックを表示*/
			PlayChargeAnimation();
           
			/*チャージが始まったときの時間を取得しておく*/
			waitStartFrame = timer;

            // effectFlg is raised once, on the frame the charge begins, and this class never
            // clears it.
            effectFlg = true;

        }
		/*チャージ時間を経過したらフラッシュに切り替えを実行*/
		else if(attackStatus == ATTACKSTATUS.CHARGE && (timer - waitStartFrame) > waitDuration ){
			
				/*攻撃システムステートをフラッシュに変更*/
				attackStatus = ATTACKSTATUS.FLASH;
				/*フラッシュアタックを表示*/
				PlayFlashAnimation();
				/*フラッシュが始まったときの時間を取得しておく*/
				flashStartFrame = timer;
		}
		/*フラッシュ時間を経過したら攻撃に切り変えを実行*/
		else if(attackStatus == ATTACKSTATUS.FLASH && (timer - flashStartFrame) >= flashDuration){
				/*攻撃システムステートを攻撃に変更*/
				attackStatus = ATTACKSTATUS.ATTACK;
				/*攻撃アタックを表示*/
				PlayAttackAnimation();
				/*攻撃が始まったときの時間を取得しておく*/
				attackStartFrame = timer;
		}
		/*攻撃状態へ以降してattackDuration秒後に連続移動状態へシフト*/
		else if(attackStatus == ATTACKSTATUS.ATTACK
				&& (timer - attackStartFrame) >= attackDuration
				&& moveStatus == MOVESTATUS.WAIT ){
				// No exit start time is stored, so the move-out has no timed end here; once
				// moveStatus leaves WAIT this branch stops matching, and later frames reach the
				// EXITWORK branch.
				moveStatus = MOVESTATUS.EXITWORK;
		}
		/*連続移動中ならば*/
		else if(moveStatus == MOVESTATUS.EXITWORK){
			/*連続移動中の行動*/
			ExitWork();

			/*アニメーションに切り替え*/
			PlayExitAnimation();
		}


		
		/*濃さ調整*/
		actorImageComponent.color=new Color(1,1,1,getStageDistanceRate());
		
	}
	
	/// <summary>
	/// Paused frames change nothing, including the alpha set at the end of UpdateNormal.
	/// </summary>
	protected override void UpdatePause(){
		
	}
	
	/// <summary>
	/// RIGHT clips are shown mirrored by setting localScale x to -1; the other directions leave the
	/// scale unchanged.
	/// </summary>
	private void PlayInAnimation ()
	{
		switch(dir){
		case DIR.DOWN:
			motionAnimator.Play ("DownMove");
			break;
		case DIR.UP:
			motionAnimator.Play ("UpMove");
			break;
		case DIR.RIGHT:
			motionAnimator.Play ("RightMove");
			actorRectTraComponent.localScale = new Vector3(-1,1,1);
			break;
		case DIR.LEFT:
			motionAnimator.Play ("LeftMove");
			break;
		}

	}
	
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
			motionAnimator.Play ("RightCharge");
			actorRectTraComponent.localScale = new Vector3(-1,1,1);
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
			motionAnimator.Play ("RightFlash");
			actorRectTraComponent.localScale = new Vector3(-1,1,1);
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
			motionAnimator.Play ("RightAttack");
			actorRectTraComponent.localScale = new Vector3(-1,1,1);		
			break;
		case DIR.LEFT:
			motionAnimator.Play ("LeftAttack");
			break;
		}
	}
	
	/// <summary>
	/// Plays the move clip for the opposite direction: DOWN uses UpMove, RIGHT uses LeftMove at
	/// scale 1, and LEFT uses RightMove mirrored to -1, matching how Right clips are shown
	/// elsewhere.
	/// </summary>
	private void PlayExitAnimation ()
	{
		switch(dir){
		case DIR.DOWN:
			motionAnimator.Play ("UpMove");			
			break;
		case DIR.UP:
			motionAnimator.Play ("DownMove");
			break;
		case DIR.RIGHT:
			motionAnimator.Play ("LeftMove");
			actorRectTraComponent.localScale = new Vector3(1,1,1);			
			break;
		case DIR.LEFT:
			motionAnimator.Play ("RightMove");
			actorRectTraComponent.localScale = new Vector3(-1,1,1);			
			break;
		}
	}



}
