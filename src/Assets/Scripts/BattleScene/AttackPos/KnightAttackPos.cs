/*
 * Runs a knight's two-row sweep along one edge of the tile grid, from a fading warning to a timed
 * hit. Update moves the attack from charge to attack using the shared timer, then destroys it once
 * the hit time and the after time have passed. CalcAttackPos supplies the tiles for both the
 * warning and the hit, and AttackSetted places and turns the effect at that same edge.
 */
using UnityEngine;
using System.Collections.Generic;

public class KnightAttackPos : AttackPos {
	/// <summary>
	/// Holds the attackDuration value set before Awake, so the tutorial multiplier in Update scales
	/// from it and does not compound every frame.
	/// </summary>
	private float baseAttackDuration;

	

	public void Awake(){
		baseAttackDuration = attackDuration;
	}

	public void Start(){
		// Zero scale hides the effect until AttackSetted sets it back to 1.
		rect.localScale = new Vector3(0, 0, 0); 

		_parent = transform.parent.GetComponent<RectTransform> ();

		SetStatus (ATTACKSTATUS.CHARGE);
		
	}
	
	public void Update(){

		base.Update ();

		if(SystemManagerSingleton.isTutorial){
			// This is recomputed every frame, so switching tutorial mode changes the hit window at
			// once; a base of 20 becomes 100.
			attackDuration = baseAttackDuration * 5;
		}else{
			attackDuration = baseAttackDuration;
		}

		// Charge time counts from chargeStartFrame, which ChargeSetted stamps. attackStartFrame is
		// stamped at the switch so the hit window counts from here.
		if (timer - chargeStartFrame > chargeDuration && status == ATTACKSTATUS.CHARGE) {

			SetStatus (ATTACKSTATUS.ATTACK);

			attackStartFrame = timer;
		} else if (timer - attackStartFrame > attackDuration + attackOffset + afterDuration && status == ATTACKSTATUS.ATTACK) {
			// Destruction waits afterDuration past the hit window, so the effect stays on screen
			// after hits stop.
			Destruct ();
		}
		
	}


	public override Color GetInworkTileColor(){
		return new Color (0, 0, 0, 0);
	}

	public override Color GetChargeTileColor(){
		float flamecount = timer - chargeStartFrame;
		// rate runs from 0 at charge start to 1 at the switch, so alpha fades from 0.85 to 0.
		float rate = flamecount / chargeDuration;
		Color color = new Color (DefaultColor.r ,DefaultColor.g ,DefaultColor.b, 0.85f * (1 - rate));
		return color;
	}

	public override Color GetFlashTileColor(){
		return new Color (0, 0, 0, 0);
	}

	public override Color GetAttackTileColor(){
		return new Color (1, 0, 0, 0.5f);
	}
		
	public override List<Vector2> GetAttackPos(){
		List<Vector2> attackPos = new List<Vector2>();

		// Hits count only strictly between attackOffset and attackDuration+attackOffset after the
		// attack starts; outside that window the list is empty.
		if (status == ATTACKSTATUS.ATTACK && timer - attackStartFrame  > attackOffset && timer - attackStartFrame < attackDuration + attackOffset) {
			attackPos = CalcAttackPos ();
		}

		return attackPos;

	}

	public override List<Vector2> GetWarningPos(){
		// Warnings show the same tiles as the hit, but only until the attack begins.
		if (status == ATTACKSTATUS.ATTACK) {
			return new List<Vector2> ();
		}

		return CalcAttackPos();
	}
	
	
	public override List<Vector2> CalcAttackPos(){
		List<Vector2> attackPos = new List<Vector2> ();

		switch (dir) {
		case DIR.DOWN:				
			// Covers uv and its two neighbours, clamped to 1..6, in the two rows nearest the edge.
			// uv=3 DOWN gives (2..4,6) and (2..4,5), six tiles; uv=1 gives four.
			for (int i = Mathf.Max (uv - 1, 1); i <= Mathf.Min (uv + 1, 6); i++) {
				attackPos.Add (new Vector2 (i, 6));
				attackPos.Add (new Vector2 (i, 5));
			}
			break;
		case DIR.UP:				
			for (int i = Mathf.Max (uv - 1, 1); i <= Mathf.Min (uv + 1, 6); i++) {
				attackPos.Add (new Vector2(i, 1));
				attackPos.Add (new Vector2(i, 2));
			}
			break;
		case DIR.RIGHT:				
			for (int i = Mathf.Max (uv - 1, 1); i <= Mathf.Min (uv + 1, 6); i++) {
				attackPos.Add (new Vector2(1, i));
				attackPos.Add (new Vector2(2, i));
			}
			break;
		case DIR.LEFT:				
			for (int i = Mathf.Max (uv - 1, 1); i <= Mathf.Min (uv + 1, 6); i++) {
				attackPos.Add (new Vector2(6, i));
				attackPos.Add (new Vector2(5, i));
			}
			break;
		default:
			break;
		}

		return attackPos;
	}

	public override void ChargeEffectDraw(){
		
	}

	public override void FlashEffectDraw(){

	}

	public override void AttackEffectDraw(){
		anim.Play (Animator.StringToHash ("KnightAttackEffect"));
	}

	public override void ChargeSetted(){
		chargeStartFrame = timer;
	}

	public override void FlashSetted(){
		
	}

	public override void AttackSetted(){
		base.AttackSetted ();
		switch (dir) {
		case DIR.DOWN:
			// The effect anchors on the edge tile in line uv, the edge that CalcAttackPos hits,
			// and the rotation points it along dir.
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (uv, 6));
			rect.localScale = new Vector3 (1, 1, 1);
			rect.Rotate (0, 0, 90);
			break;
		case DIR.UP:
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (uv, 1));
			rect.localScale = new Vector3 (1, 1, 1);
			rect.Rotate (0, 0, 270);
			break;
		case DIR.RIGHT:
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (1, uv));
			rect.localScale = new Vector3 (1, 1, 1);
			rect.Rotate (0, 0, 180);
			break;
		case DIR.LEFT:
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (6, uv));
			rect.localScale = new Vector3 (1, 1, 1);
			rect.Rotate(0,0,0);
			break;
		default:
			break;
		}

		// This also runs when dir matches no case, so the effect becomes visible even without a
		// placement.
		rect.localScale = new Vector3 (1, 1, 1);
	}

	public override ACTORTYPE GetEnemyType(){
		return ACTORTYPE.KNIGHT;
	}
}
