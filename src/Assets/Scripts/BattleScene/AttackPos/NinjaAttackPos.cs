/*
 * Runs a ninja's shuriken that flies along one row or column. During a fading charge it warns
 * every tile from its cell to the edge. During the attack it moves the effect and hits the tiles
 * near the effect's front and back points. Start sizes the attack time from the distance to the
 * edge and builds one shuriken plus four trailing shadows. UpdateNormal switches charge to attack,
 * reveals and spins the trail, and destroys the object when time runs out. AttackSetted seeds
 * fireUV, and AttackEffectDraw advances the flight from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class NinjaAttackPos : AttackPos
{
	/// <summary>
	/// These are offsets ahead of and behind the effect's anchored position, in ConvertPosition
	/// units. CalcAttackPos uses them to pick the tiles that are hit.
	/// </summary>
	public float forwardAttackLength;
	public float backwardAttackLength;

	/// <summary>
	/// The shuriken moves 1/fireSpeed tile per timer unit, and the attack time is fireSpeed times
	/// the number of tiles it travels.
	/// </summary>
	private float fireSpeed = 10;
	/// <summary>
	/// Current flight coordinate along dir, in tile units; it is fractional during flight.
	/// </summary>
	private float fireUV;

	public GameObject shuriken;
	public GameObject shurikenShadow;
	/// <summary>
	/// Index 0 is the real shuriken; indices 1 to 4 are shadows.
	/// </summary>
	private NinjaShuriken[] shurikens = new NinjaShuriken[5];

	public void Awake(){
		
	}

	public void Start(){

		switch (dir) {
		case DIR.UP:
			// The attack time is the distance to the far edge plus two tiles, times fireSpeed: y=3
			// UP gives 10*(6-3+2)=50. It uses y before AttackSetted shifts it.
			attackDuration = (int)(fireSpeed * (6 - y+2));
			break;
		case DIR.DOWN:
			attackDuration = (int)(fireSpeed * (y - 1+2));
			break;
		case DIR.RIGHT:
			attackDuration = (int)(fireSpeed * (6 - x+2));
			break;
		case DIR.LEFT:
			attackDuration= (int)(fireSpeed * (x - 1+2));
			break;
		default:
			break;
		}

		rect.localScale = new Vector3(0, 0, 0); 

		_parent = transform.parent.GetComponent<RectTransform> ();

		SetStatus (ATTACKSTATUS.CHARGE);

		// Shadow i is offset by i*35, with alpha 1-0.2i (0.8 down to 0.2) and a starting spin of
		// 30i degrees. It stays hidden until UpdateNormal reveals it.
		for (int i = 4; i >= 0; i--) {
			if (i==0) {
				shurikens[i] = Instantiate (shuriken).GetComponent<NinjaShuriken>();
			} else {
				shurikens[i] = Instantiate (shurikenShadow).GetComponent<NinjaShuriken>();
				shurikens[i].SetPosition (i*35, 0);
				shurikens[i].SetTransparent (1 - i*0.2f);
				shurikens[i].SetImageActive (false);
				shurikens[i].Rotate (30 * i);
			}
			shurikens[i].transform.SetParent (this.transform);
			shurikens[i].SetScale ();
		}
	}

	public override void UpdateNormal(){
		base.UpdateNormal ();
		if (timer - chargeStartFrame > chargeDuration && status == ATTACKSTATUS.CHARGE) {

			SetStatus (ATTACKSTATUS.ATTACK);

			attackStartFrame = timer;
		} else if (timer - attackStartFrame < attackDuration + attackOffset && status == ATTACKSTATUS.ATTACK) {
			for (int i = 4; i >= 0; i--) {
				// Shadow i appears once 5i time units have passed; at 12, shadows 1 and 2 show
				// while 3 and 4 stay hidden.
				if ((timer - attackStartFrame) / 5 >= i) {
					shurikens [i].SetImageActive (true);
				}
			
				// The lead spins 50 degrees on even timer values. Because the loop runs from index
				// 4 down, each shadow copies its neighbour's rotation before that neighbour
				// changes, so each one lags one step further behind.
				if ((int)timer%2 == 0) {
					if (i == 0) {
						shurikens [i].Rotate (50);
					} else {
						shurikens [i].SetRotation (shurikens [i - 1].GetRotation ());
					}
				}
			}
		} else if (timer - attackStartFrame > attackDuration + attackOffset && status == ATTACKSTATUS.ATTACK) {
			// Destroys the object once the elapsed attack time exceeds
			// attackDuration+attackOffset.
			Destruct ();
		}
	}

	public override Color GetInworkTileColor(){
		return new Color (0, 0, 0, 0);
	}

	public override Color GetChargeTileColor(){
		float flamecount = timer - chargeStartFrame;
		float rate = flamecount / chargeDuration;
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
		List<Vector2> list = new List<Vector2> ();

		if (status == ATTACKSTATUS.ATTACK) {
			return list;
		}

		switch (dir) {
		case DIR.DOWN:
			// Lists the shuriken's own tile and every tile out to the edge: DOWN from y=4 gives
			// (x,4),(x,3),(x,2),(x,1).
			for (int i = (int)y; i > 0; i--) {
				list.Add (new Vector2(x, i));
			}
			break;
		case DIR.UP:
			for (int i = (int)y; i < 7; i++) {
				list.Add (new Vector2(x, i));
			}
			break;
		case DIR.RIGHT:
			for (int i = (int)x; i < 7; i++) {
				list.Add(new Vector2(i, y));
			}
			break;
		case DIR.LEFT:
			for (int i = (int)x; i > 0; i--) {
				list.Add(new Vector2(i, y));
			}
			break;
		default:
			break;
		}
		return list;
	}


	public override List<Vector2> GetAttackPos(){
		List<Vector2> attackPos = new List<Vector2>();

		// There is no upper time bound here, so hits continue until Destruct.
		if (status == ATTACKSTATUS.ATTACK && timer - attackStartFrame  > attackOffset) {
			attackPos = CalcAttackPos ();
		}

		return attackPos;

	}


	public override List<Vector2> CalcAttackPos(){
		List<Vector2> attackPos = new List<Vector2> ();
		switch (dir) {
		case DIR.DOWN:
			for (int i = 6; i > 0; i--) {
				// Tile i counts when the front point or the back point lies within 35 vertically
				// (40 horizontally) of the tile's centre, edges included.
				if (isInTheBox (rect.anchoredPosition.y - forwardAttackLength, ConvertPosition (new Vector2 (x, i)).y, 35) || isInTheBox (rect.anchoredPosition.y + backwardAttackLength, ConvertPosition (new Vector2 (x, i)).y, 35)) {
					attackPos.Add (new Vector2 (x, i));
				}
			}
			break;
		case DIR.UP:
			for (int i = 1; i < 7; i++) {
				
				if (isInTheBox (rect.anchoredPosition.y + forwardAttackLength, ConvertPosition (new Vector2 (x, i)).y, 35) || isInTheBox (rect.anchoredPosition.y - backwardAttackLength, ConvertPosition (new Vector2 (x, i)).y, 35)) {
					attackPos.Add (new Vector2(x, i));
				}
			}
			break;
		case DIR.RIGHT:
			for (int i = 1; i < 7; i++) {
				if (isInTheBox (rect.anchoredPosition.x + forwardAttackLength, ConvertPosition (new Vector2 (i, y)).x, 40) || isInTheBox (rect.anchoredPosition.x - backwardAttackLength, ConvertPosition (new Vector2 (i, y)).x, 40)) {
					attackPos.Add (new Vector2(i, y));
				}
			}
			break;
		case DIR.LEFT:
			for (int i = 6; i > 0; i--) {
				if (isInTheBox (rect.anchoredPosition.x - forwardAttackLength, ConvertPosition (new Vector2 (i, y)).x, 40) || isInTheBox (rect.anchoredPosition.x + backwardAttackLength, ConvertPosition (new Vector2 (i, y)).x, 40)) {
					attackPos.Add (new Vector2(i, y));
				}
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
		anim.Play (Animator.StringToHash ("NinjaAttackEffect"));

		switch (dir) {
		case DIR.DOWN:
			// The position is set from the previous fireUV before fireUV advances, so the drawn
			// position trails the computed one by one call.
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (x, fireUV));
			// Moves 1/fireSpeed tile per time unit from the shifted start. From y=4, shifted to
			// 3.6, DOWN after 20 units gives 3.6-0.1*20=1.6.
			fireUV = y - 1 / fireSpeed * (timer - attackStartFrame);
			break;
		case DIR.UP:
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (x, fireUV));
			fireUV = y + 1 / fireSpeed * (timer - attackStartFrame);
			break;
		case DIR.RIGHT:
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (fireUV, y));
			fireUV = x + 1 / fireSpeed * (timer - attackStartFrame);
			break;
		case DIR.LEFT:
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (fireUV, y));
			fireUV = x - 1 / fireSpeed * (timer - attackStartFrame);
			break;
		default:
			break;
		}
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
			// Shifts the start 0.4 tile toward dir and writes it back into x or y, so
			// CalcAttackPos and the flight both use the shifted coordinate.
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (x, y - 0.4f));
			rect.localScale = new Vector3 (1, 1, 1);
			rect.Rotate (0, 0, 90);
			y -= 0.4f;
			fireUV = y;
			break;
		case DIR.UP:
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (x, y + 0.4f));
			rect.localScale = new Vector3 (1, 1, 1);
			rect.Rotate (0, 0, 270);
			y += 0.4f;
			fireUV = y;
			break;
		case DIR.RIGHT:
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (x + 0.4f, y));
			rect.localScale = new Vector3 (1, 1, 1);
			rect.Rotate (0, 0, 180);
			x += 0.4f;
			fireUV = x;
			break;
		case DIR.LEFT:
			rect.anchoredPosition3D = ConvertPosition (new Vector2 (x - 0.4f, y));
			rect.localScale = new Vector3 (1, 1, 1);
			rect.Rotate (0, 0,0);
			x -= 0.4f;
			fireUV = x;
			break;
		default:
			break;
		}
	}

	private bool isInTheBox(float checker,float boxCenter,float width){
		bool result = false;
		// Clamp returns checker unchanged only when checker lies inside the box, bounds included.
		if (Mathf.Clamp (checker, boxCenter - width, boxCenter + width) == checker) {
			result = true;
		}
		return result;
	}

	public override ACTORTYPE GetEnemyType(){
		return ACTORTYPE.NINJA;
	}

	public override DIR GetAttackDir(){
		return dir;
	}

}
