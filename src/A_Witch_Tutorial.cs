/*
 * Drives a tutorial witch enemy through one pass of enter, charge, flash, attack and exit,
 * choosing each animation from dir. Start places the actor and sets INWORK, and Update runs
 * UpdateNormal while SystemManagerSingleton.pauseFlg is true. Each phase change compares the
 * shared timer against the start frame saved when the previous phase began.
 */
using UnityEngine;
using UnityEngine.UI;

public class A_Witch_Tutorial:Actor{
	void Start(){
		EnemyInitializePosition();
		moveStatus = MOVESTATUS.INWORK;
	}
	void Update(){
		if(SystemManagerSingleton.pauseFlg){
			UpdateNormal();
		}else{
			UpdatePause();
		}
	}

	override protected void UpdateNormal(){
		if(moveStatus == MOVESTATUS.INWORK){
			InWork();
			PlayInAnimation();
		}else if(moveStatus == MOVESTATUS.WAIT && attackStatus == ATTACKSTATUS.NONE){
			attackStatus = ATTACKSTATUS.CHARGE;
			PlayChargeAnimation();
			waitStartFrame = timer;
			effectFlg = true;
		}else if(attackStatus == ATTACKSTATUS.CHARGE && timer - waitStartFrame > waitDuration){
			attackStatus = ATTACKSTATUS.FLASH;
			PlayFlashAnimation();
			flashStartFrame = timer;
		}else if(attackStatus == ATTACKSTATUS.FLASH && timer - flashStartFrame >= flashDuration){
			attackStatus = ATTACKSTATUS.ATTACK;
			PlayAttackAnimation();
			attackStartFrame = timer;
		}else if(attackStatus == ATTACKSTATUS.ATTACK && timer - attackStartFrame >= attackDuration && moveStatus == MOVESTATUS.WAIT){
			moveStatus = MOVESTATUS.EXITWORK;
		}else if(moveStatus == MOVESTATUS.EXITWORK){
			ExitWork();
			PlayExitAnimation();
		}
	}

	override protected void UpdatePause(){
	}

	//motionAnimのアニメーションを再生する
	void PlayInAnimation(){
		// The right-facing case mirrors the sprite with an x scale of -1, and the other cases
		// leave the scale as it was.
		switch(dir){
			case DIR.DOWN:
				motionAnimator.Play(Animator.StringToHash("DownMove"));
				break;

			case DIR.UP:
				motionAnimator.Play(Animator.StringToHash("UpMove"));
				break;
				
			case DIR.RIGHT:
				motionAnimator.Play(Animator.StringToHash("RightMove"));
				actorRectTraComponent.localScale = new Vector3(-1,1,1);
				break;
				
			case DIR.LEFT:
				motionAnimator.Play(Animator.StringToHash("LeftMove"));
				break;
		}
	}

	//motionAnimのアニメーションを再生する
	void PlayChargeAnimation(){
		switch(dir){
			case DIR.DOWN:
				motionAnimator.Play(Animator.StringToHash("DownCharge"));
				break;

			case DIR.UP:
				motionAnimator.Play(Animator.StringToHash("UpCharge"));
				break;
				
			case DIR.RIGHT:
				motionAnimator.Play(Animator.StringToHash("RightCharge"));
				actorRectTraComponent.localScale = new Vector3(-1,1,1);
				break;
				
			case DIR.LEFT:
				motionAnimator.Play(Animator.StringToHash("LeftCharge"));
				break;
		}
	}

	//motionAnimのアニメーションを再生する
	void PlayFlashAnimation(){
		switch(dir){
			case DIR.DOWN:
				motionAnimator.Play(Animator.StringToHash("DownFlash"));
				break;

			case DIR.UP:
				motionAnimator.Play(Animator.StringToHash("UpFlash"));
				break;
				
			case DIR.RIGHT:
				motionAnimator.Play(Animator.StringToHash("RightFlash"));
				actorRectTraComponent.localScale = new Vector3(-1,1,1);
				break;
				
			case DIR.LEFT:
				motionAnimator.Play(Animator.StringToHash("LeftFlash"));
				break;
		}
	}

	//motionAnimのアニメーションを再生する
	void PlayAttackAnimation(){
		switch(dir){
			case DIR.DOWN:
				motionAnimator.Play(Animator.StringToHash("DownAttack"));
				break;

			case DIR.UP:
				motionAnimator.Play(Animator.StringToHash("UpAttack"));
				break;
				
			case DIR.RIGHT:
				motionAnimator.Play(Animator.StringToHash("RightAttack"));
				// This case sets no scale, so the mirrored scale from earlier phases stays in
				// place.
				break;
				
			case DIR.LEFT:
				motionAnimator.Play(Animator.StringToHash("LeftAttack"));
				break;
		}
	}

	//motionAnimのアニメーションを再生する
	void PlayExitAnimation(){
		// Exit plays the move animation opposite to dir, so the witch walks back out, and the
		// scale is reset to match that new facing.
		switch(dir){
			case DIR.DOWN:
				motionAnimator.Play(Animator.StringToHash("UpMove"));
				break;

			case DIR.UP:
				motionAnimator.Play(Animator.StringToHash("DownMove"));
				break;
				
			case DIR.RIGHT:
				motionAnimator.Play(Animator.StringToHash("LeftMove"));
				actorRectTraComponent.localScale = new Vector3(1,1,1);
				break;
				
			case DIR.LEFT:
				motionAnimator.Play(Animator.StringToHash("RightMove"));
				actorRectTraComponent.localScale = new Vector3(-1,1,1);
				break;
		}
	}
}
