/*
 * Runs one enemy that enters the stage, charges, flashes, attacks and then leaves, with its
 * direction choosing the animation for each phase. Start places it and sets INWORK. Each unpaused
 * frame, UpdateNormal makes at most one phase change, compares timer with the start frame saved
 * for the current phase, and fades the image by stage distance.
 */
using UnityEngine;

public class A_Sage : Actor {
	void Start () {
		EnemyInitializePosition ();
		// Shifts the starting position vertically by yPositionCoordinate.
		Cordinate = actorRectTraComponent.anchoredPosition3D;
		Cordinate.y += yPositionCoordinate;
		actorRectTraComponent.anchoredPosition3D = Cordinate;
		moveStatus = MOVESTATUS.INWORK;
	}

	void Update () {
		if (!SystemManagerSingleton.pauseFlg) {
			UpdateNormal ();
		} else {
			UpdatePause ();
		}
	}
	/// <summary>
	/// Because this is an else-if chain, INWORK takes priority, and each frame does at most one
	/// transition.
	/// </summary>
	protected override void UpdateNormal() {
		if (moveStatus == MOVESTATUS.INWORK) {
			InWork ();
			PlayInAnimation ();
		}	else if (moveStatus == MOVESTATUS.WAIT && attackStatus == ATTACKSTATUS.NONE) {
			attackStatus = ATTACKSTATUS.CHARGE;
			PlayChargeAnimation ();
			waitStartFrame = timer;
			effectFlg = true;
		} else if (attackStatus == ATTACKSTATUS.CHARGE && timer - waitStartFrame > waitDuration) {
			attackStatus = ATTACKSTATUS.FLASH;
			PlayFlashAnimation ();
			flashStartFrame = timer;
		} else if (attackStatus == ATTACKSTATUS.FLASH && timer - flashStartFrame >= flashDuration) {
			attackStatus = ATTACKSTATUS.ATTACK;
			PlayAttackAnimation ();
			attackStartFrame = timer;
		}	else if (attackStatus == ATTACKSTATUS.ATTACK && timer - attackStartFrame >= attackDuration && moveStatus == MOVESTATUS.WAIT) {
			moveStatus = MOVESTATUS.EXITWORK;
		}	else if (moveStatus == MOVESTATUS.EXITWORK) {
			ExitWork ();
			PlayExitAnimation ();
		}
		// Sets alpha from getStageDistanceRate every frame, whatever the phase.
		actorImageComponent.color = new Color (1, 1, 1, getStageDistanceRate ());
	}
	/// <summary>
	/// Nothing runs while paused, so the enemy freezes in its current phase.
	/// </summary>
	protected override void UpdatePause() {
	}

	private void PlayInAnimation() {
		switch (dir) {
		case DIR.DOWN:
			motionAnimator.Play ("DownMove");
			break;
		case DIR.UP:
			motionAnimator.Play ("UpMove");
			break;
		case DIR.RIGHT:
			motionAnimator.Play ("RightMove");
			break;
		case DIR.LEFT:
			motionAnimator.Play ("LeftMove");
			break;
		}
	}
	private void PlayChargeAnimation() {
		switch (dir) {
		case DIR.DOWN:
			motionAnimator.Play ("DownCharge");
			break;
		case DIR.UP:
			motionAnimator.Play ("UpCharge");
			break;
		case DIR.RIGHT:
			motionAnimator.Play ("RightCharge");
			break;
		case DIR.LEFT:
			motionAnimator.Play ("LeftCharge");
			break;
		}
	}
	private void PlayFlashAnimation() {
		switch (dir) {
		case DIR.DOWN:
			motionAnimator.Play ("DownFlash");
			break;
		case DIR.UP:
			motionAnimator.Play ("UpFlash");
			break;
		case DIR.RIGHT:
			motionAnimator.Play ("RightFlash");
			break;
		case DIR.LEFT:
			motionAnimator.Play ("LeftFlash");
			break;
		}
	}
	private void PlayAttackAnimation() {
		switch (dir) {
		case DIR.DOWN:
			motionAnimator.Play ("DownAttack");
			break;
		case DIR.UP:
			motionAnimator.Play ("UpAttack");
			break;
		case DIR.RIGHT:
			motionAnimator.Play ("RightAttack");
			break;
		case DIR.LEFT:
			motionAnimator.Play ("LeftAttack");
			break;
		}
	}
	/// <summary>
	/// Leaving plays the move animation for the opposite direction, so the enemy walks back the way
	/// it came.
	/// </summary>
	private void PlayExitAnimation() {
		switch (dir) {
		case DIR.DOWN:
			motionAnimator.Play ("UpMove");
			break;
		case DIR.UP:
			motionAnimator.Play ("DownMove");
			break;
		case DIR.RIGHT:
			motionAnimator.Play ("LeftMove");
			break;
		case DIR.LEFT:
			motionAnimator.Play ("RightMove");
			break;
		}
	}

}
