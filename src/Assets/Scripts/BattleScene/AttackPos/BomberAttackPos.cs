/*
 * Runs a straight-line bomb attack from tile (x, y) in direction dir toward the board edge, cut
 * short by the first pole gimmick on the line. UpdateNormal moves status from CHARGE to ATTACK
 * once chargeDuration passes, then destroys the object after the attack window and afterDuration.
 * Warning tiles come from CalcAttackPos before the attack, and hit tiles only inside the offset
 * window. AttackSetted places the effect image four tiles out, and cutEffectAnim sets its fill
 * from the line length.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BomberAttackPos : AttackPos
{
	/// <summary>
	/// Index of the first pole in the last computed line, or the line's length if there is none;
	/// CalcAttackPos and GetCutPos both overwrite it.
	/// </summary>
	private int stopper;
	/// <summary>
	/// True when no pole blocked the line, so the attack reaches the edge.
	/// </summary>
	private bool isSide;
	/// <summary>
	/// Makes GetCutPos report the pole hit at most once.
	/// </summary>
	private bool isCut;
	/// <summary>
	/// Unscaled length saved in Awake, so the tutorial multiplier is applied to the base each frame
	/// instead of compounding.
	/// </summary>
	private float baseAttackDuration;

	public void Awake(){
		baseAttackDuration = attackDuration;
	}

	public void Start(){
		// Kept invisible at zero scale until AttackSetted sets scale 1.
		rect.localScale = new Vector3(0, 0, 0); 

		_parent = transform.parent.GetComponent<RectTransform> ();

		SetStatus (ATTACKSTATUS.CHARGE);

	}

	public override void UpdateNormal(){
		base.UpdateNormal ();

		if(SystemManagerSingleton.isTutorial){
			attackDuration = baseAttackDuration * 5;
		}else{
			attackDuration = baseAttackDuration;
		}

		if (timer - chargeStartFrame > chargeDuration && status == ATTACKSTATUS.CHARGE) {

			SetStatus (ATTACKSTATUS.ATTACK);

			attackStartFrame = timer;
		} else if (timer - attackStartFrame > attackDuration + attackOffset + afterDuration && status == ATTACKSTATUS.ATTACK) {
			Destruct ();
		}
	}

	public override Color GetInworkTileColor(){
		return new Color (0, 0, 0, 0);
	}

	public override Color GetChargeTileColor(){
		float flamecount = timer - chargeStartFrame;
		float rate = flamecount / chargeDuration;
		// Alpha falls linearly from 0.6 at charge start to 0 at chargeDuration; halfway gives 0.3.
		Color color = new Color (DefaultColor.r ,DefaultColor.g ,DefaultColor.b, 0.6f * (1 - rate));
		return color;
	}

	public override Color GetFlashTileColor(){
		return new Color (0, 0, 0, 0);
	}

	public override Color GetAttackTileColor(){
		return new Color (1, 0, 0, 0.5f);
	}

	public override List<Vector2> GetWarningPos(){
		if (status == ATTACKSTATUS.ATTACK) {
			return new List<Vector2> ();
		}

		return CalcAttackPos();
	}

	public override List<Vector2> GetAttackPos(){
		List<Vector2> attackPos = new List<Vector2>();

		// Tiles deal damage only while the elapsed time is strictly between attackOffset and
		// attackOffset + attackDuration.
		if (status == ATTACKSTATUS.ATTACK && timer - attackStartFrame  > attackOffset && timer - attackStartFrame < attackDuration + attackOffset) {
			attackPos = CalcAttackPos ();
		}

		return attackPos;

	}


	public override List<Vector2> CalcAttackPos(){
		List<Vector2> attackPos = new List<Vector2> ();

		switch (dir) {
		case DIR.DOWN:
			// With y = 4 this yields (x,4), (x,3), (x,2), (x,1): the start tile is included, and
			// the loops run from 1 to 6.
			for (int i = (int)y; i >= 1; i--) {
				attackPos.Add (new Vector2(x, i));
			}
			break;
		case DIR.UP:
			for (int i = (int)y; i <= 6; i++) {
				attackPos.Add (new Vector2(x, i));
			}
			break;
		case DIR.RIGHT:
			for (int i = (int)x; i <= 6; i++) {
				attackPos.Add (new Vector2(i, y));
			}
			break;
		case DIR.LEFT:
			for (int i = (int)x; i >= 1; i--) {
				attackPos.Add (new Vector2(i, y));
			}
			break;
		default:
			break;
		}

		stopper = checkCollisionPole (attackPos);

		if (stopper == attackPos.Count) {
			isSide = true;
		}else{
			isSide = false;
		}
		// GetRange drops the pole tile and everything past it; a pole on the start tile gives an
		// empty list.
		return attackPos.GetRange (0, stopper);
	}

	public override void ChargeEffectDraw(){

	}

	public override void FlashEffectDraw(){

	}

	public override void AttackEffectDraw(){
		anim.Play (Animator.StringToHash ("BomberAttackEffect"));
		cutEffectAnim ();
	}

	public override void ChargeSetted(){
		chargeStartFrame = timer;
	}

	public override void FlashSetted(){

	}

	public override void AttackSetted(){
		base.AttackSetted ();
		anim.enabled = true;
		switch (dir) {
		case DIR.DOWN:
			image.fillOrigin = (int)Image.Origin360.Bottom;
			// The effect is centred four tiles along the attack direction and turned by a rotation
			// matching dir.
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (x, y - 4));
			rect.localScale = new Vector3 (1, 1, 1);
			rect.Rotate (0, 0, 180);
			break;
		case DIR.UP:
			image.fillOrigin = (int)Image.Origin360.Bottom;
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (x, y + 4));
			rect.localScale = new Vector3 (1, 1, 1);
			rect.Rotate (0, 0, 0);
			break;
		case DIR.RIGHT:
			image.fillOrigin = (int)Image.Origin360.Bottom;
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (x+4,y));
			// The sideways directions mirror the image on y before rotating.
			rect.localScale = new Vector3 (1, -1, 1);
			rect.Rotate (0, 0, 90);
			break;
		case DIR.LEFT:
			image.fillOrigin = (int)Image.Origin360.Bottom;
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (x-4,y));
			rect.localScale = new Vector3 (1, -1, 1);
			rect.Rotate (0, 0,270);
			break;
		default:
			break;
		}
	}

	private int checkCollisionPole(List<Vector2> list){
		// Count means no pole was found; the outer loop stops at the first tile that holds a pole.
		int index = list.Count;
		for (int i = 0; i < list.Count; i++) {
			foreach (GimickBase gimick in gimickList) {
				if (gimick.GetType () == GIMICKTYPE.POLE) {
					if ((int)list [i].x == gimick.GetNowUvPos ().x) {
						if ((int)list [i].y == gimick.GetNowUvPos ().y) {
							index = i;
						}
					}
				}
			}
			if (index<list.Count) {
				break;
			}
		}
		return index;
	}

	private void cutEffectAnim(){
		// CalcAttackPos also refreshes isSide for the check below; for example, 3 tiles before a
		// pole gives a fill of 0.4.
		switch (CalcAttackPos ().Count) {
			case 0:
				image.fillAmount = 0f;
				break;
			case 1:
				image.fillAmount = 0.0f;
				break;
			case 2:
				image.fillAmount = 0.3f;
				break;
			case 3:
				image.fillAmount = 0.4f;
				break;
			case 4:
				image.fillAmount = 0.5f;
				break;
			case 5:
				image.fillAmount = 0.6f;
				break;
			case 6:
				image.fillAmount = 0.7f;
				break;
		}
		if(isSide){
			// An unblocked line fills fully, whatever its length.
			image.fillAmount = 1.0f;
		}
	}

	public override List<Vector3> GetCutPos(){
		// Builds the same line as CalcAttackPos but untrimmed, so list[stopper] is the pole tile
		// itself.
		List<Vector2> list = new List<Vector2>();
		switch (dir) {
		case DIR.DOWN:
			for (int i = (int)y; i >= 1; i--) {
				list.Add (new Vector2(x, i));
			}
			break;
		case DIR.UP:
			for (int i = (int)y; i <= 6; i++) {
				list.Add (new Vector2(x, i));
			}
			break;
		case DIR.RIGHT:
			for (int i = (int)x; i <= 6; i++) {
				list.Add (new Vector2(i, y));
			}
			break;
		case DIR.LEFT:
			for (int i = (int)x; i >= 1; i--) {
				list.Add (new Vector2(i, y));
			}
			break;
		default:
			break;
		}
		stopper = checkCollisionPole (list);


		List<Vector3> cutList = new List<Vector3> ();
		// Reports only during ATTACK, and only once, because isCut stays set afterwards.
		if (stopper<list.Count && status == ATTACKSTATUS.ATTACK && isCut==false) {
			cutList.Add (new Vector3(list[stopper].x,list[stopper].y,11));
			isCut = true;
		} 

		return cutList;
	}

	public override ACTORTYPE GetEnemyType(){
		return ACTORTYPE.BOMB;
	}

}
