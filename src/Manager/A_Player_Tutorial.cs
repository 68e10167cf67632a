/*
 * Drives the tutorial player on a grid whose tile coordinates run from 1 to 6 on each axis.
 * Directions arrive only through the public Force methods, which queue a move via PlayerInput. On
 * each frame while SystemManagerSingleton.pauseFlg is set, UpdatePause checks tile gimmicks, moves
 * the player, updates ivy, sand and poison statuses, then copies nowUvPos onto the RectTransform.
 * Three positions are shared: pastUvPos is where the move started, destUvPos is the target tile
 * and nowUvPos is the current point between them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

public class A_Player_Tutorial : A_Player {
	/// <summary>
	/// Lets the lava sound play once per input: PlayerInput sets it and PlayerCollisionCheckStatus
	/// clears it after playing.
	/// </summary>
	private bool soundOnce = true;
	void Start () {
		dir = DIR.NONE;
		parentSize = new Vector2 (_parent.rect.width, _parent.rect.height);
		transform.SetSiblingIndex (1);
		sib = transform.GetSiblingIndex ();
		if (SystemManagerSingleton.isTutorial) {
			nowUvPos = new Vector2 (2f, 5f);
			pastUvPos = nowUvPos;
			destUvPos = nowUvPos;
		} else {
			nowUvPos = new Vector2 (2f, 5f);
			pastUvPos = nowUvPos;
			destUvPos = nowUvPos;
		}
		actorRectTraComponent.anchoredPosition3D = 
			ConvertPosition (nowUvPos, parentSize);
		actorRectTraComponent.localScale 
			= _parent.localScale;
		ivyCount = defaultIvyCount;
		// Sand countdown in frames; new input and the NONE status both reset it to 180.
		sandTimer = 180;
		// Poison countdown in seconds, used only on stage 5.
		poisonCount = 10.0f;
		childtext.color = new Color (0, 0, 0, 0);
		countDownFrame.color = new Color (0, 0, 0, 0);
		SystemManagerSingleton.defaultIvyCount = defaultIvyCount;
		SystemManagerSingleton.ivyCount = defaultIvyCount;
		deadStatus = DEADSTATUS.NONE;
		moveCounter = 0;
		moveStatus = MOVESTATUS.STAY;
		itemLimitCount = 160f;
	}
	void Update () {
		// Keeps the player drawn above its siblings every frame.
		transform.SetAsLastSibling ();
		// Movement and status logic run only in UpdatePause, so the player acts only while
		// pauseFlg is true.
		if (!SystemManagerSingleton.pauseFlg) { 
			UpdateNormal ();
		} else {
			UpdatePause ();
			if (SystemManagerSingleton.getOveFlg) {
				// Grows by 30 per second, so the limit of 160 is reached after about 5.3 seconds,
				// which clears the flag and the counter.
				oveCount += Time.deltaTime * 30;
			} 
			if (SystemManagerSingleton.getOveFlg && oveCount >= itemLimitCount) {
				SystemManagerSingleton.getOveFlg = false;
				oveCount = 0.0f;
			}
		}
		// Set at the end of every frame, so the ivy tap sound is enabled again before the next
		// NormalStatusUpdate.
		SystemManagerSingleton.doesIvySound = true;
	} 
	void UpdateNormal() {
	}
	void UpdatePause() {
		// Status is checked before moving, so lava or sand under the player applies before any
		// queued direction is used.
		PlayerCollisionCheckStatus ();
		PlayerMove ();
		NormalStatusUpdate ();

		actorRectTraComponent.anchoredPosition3D =
			ConvertPosition (nowUvPos, parentSize);
	}
	/// <summary>
	/// Accepts a direction only when none is queued and the player is standing still. It records
	/// the current tile as the move origin, arms ivy climbing and refills the sand timer.
	/// </summary>
	private void PlayerInput(DIR d) {
		soundOnce = true;
		if (d == DIR.UP && dir == DIR.NONE && moveStatus == MOVESTATUS.STAY) {		//移動中は入力を受け付けないように
			dir = DIR.UP;
			ivyFlg = true;
				pastUvPos = nowUvPos;
			sandTimer = 180;
		} else if (d == DIR.DOWN && dir == DIR.NONE && moveStatus == MOVESTATUS.STAY) {
			dir = DIR.DOWN;
			ivyFlg = true;
				pastUvPos = nowUvPos;
			sandTimer = 180;
		} else if (d == DIR.LEFT && dir == DIR.NONE && moveStatus == MOVESTATUS.STAY) {
			dir = DIR.LEFT;
			ivyFlg = true;
				pastUvPos = nowUvPos;
			sandTimer = 180;
		} else if (d == DIR.RIGHT && dir == DIR.NONE && moveStatus == MOVESTATUS.STAY) {
			dir = DIR.RIGHT;
			ivyFlg = true;
				pastUvPos = nowUvPos;
			sandTimer = 180;
		} 
	}
	private void PlayerMove() {
		// Movement runs only in the NONE, SAND and POISON statuses; in IVY or DEAD any queued
		// direction is dropped.
		if(normalStatus == NORMALSTATUS.NONE || normalStatus ==NORMALSTATUS.SAND || normalStatus == NORMALSTATUS.POISON) {
			SlipCheck ();
			switch (dir) {
			case DIR.UP:
				// The target moves one tile only if it stays inside 1..6; at the edge the sound
				// and animation still play but the player stays put.
				if (destUvPos.y < 6) {
					destUvPos.y += 1;
					moveStatus = MOVESTATUS.MOVE;
				}
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (2);
				motionAnimator.Play (Animator.StringToHash ("Up"), -1, 0);
				dir = DIR.NONE;
				if(!SystemManagerSingleton.InvisibleMode) {
					PlayerCollisionCheckStatus ();
				}
				break;
			case DIR.DOWN:
				if (destUvPos.y > 1) {
					destUvPos.y -= 1;
					moveStatus = MOVESTATUS.MOVE;
				}
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (2);
				motionAnimator.Play (Animator.StringToHash ("Down"), -1, 0);
				dir = DIR.NONE;
				if(!SystemManagerSingleton.InvisibleMode) {
					PlayerCollisionCheckStatus ();
				}
				break;
			case DIR.LEFT:
				if (destUvPos.x > 1) {
					destUvPos.x -= 1;
					moveStatus = MOVESTATUS.MOVE;
				}
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (2);
				motionAnimator.Play (Animator.StringToHash ("Left"), -1, 0);
				dir = DIR.NONE;
				if(!SystemManagerSingleton.InvisibleMode) {
					PlayerCollisionCheckStatus ();
				}
				break;
			case DIR.RIGHT:
				if (destUvPos.x < 6) {
					destUvPos.x += 1;
					moveStatus = MOVESTATUS.MOVE;
				}
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (2);
				motionAnimator.Play (Animator.StringToHash ("Right"), -1, 0);
				dir = DIR.NONE;
				if(!SystemManagerSingleton.InvisibleMode) {
					PlayerCollisionCheckStatus ();
				}
				break;
			case DIR.NONE:
				// Once nowUvPos has reached the target, statuses are checked again. Ending on an
				// ivy tile after an input switches to IVY status; otherwise the player goes back
				// to STAY.
				if (nowUvPos == destUvPos) {
					PlayerCollisionCheckStatus ();
					accel = 0f;
					if (ActorDestToGimickCollision(GIMICKTYPE.IVY) && ivyFlg) {
						moveStatus = MOVESTATUS.STAY;
						normalStatus = NORMALSTATUS.IVY;
					} else {
						moveStatus = MOVESTATUS.STAY;
					} 
					moveStatus = MOVESTATUS.STAY; 
				} else {
					// Still between tiles, so step toward the target.
					PlayerMoveSmooth ();
				}
					break;
			default:
					break;
			}
		} else {
			dir = DIR.NONE;
		}
	}
	/// <summary>
	/// On a slip tile the player keeps going along the axis of travel. For example, with pastUvPos
	/// (2,3) and nowUvPos (2,4), destUvPos.y goes up by one as long as it is below 6. When the
	/// player is two or more tiles from pastUvPos, pastUvPos is pulled one tile closer, so a bomb
	/// rollback goes back only that far.
	/// </summary>
	private void SlipCheck() {
		if (ActorNowToGimickCollision (GIMICKTYPE.SLIP)) {
			if (nowUvPos.x == pastUvPos.x && nowUvPos.y != pastUvPos.y) {
				if (nowUvPos.y > pastUvPos.y && destUvPos.y < 6) {
					if (Mathf.Abs (nowUvPos.y - pastUvPos.y) >= 2) {
						pastUvPos.y++;
					}
					destUvPos.y++;
				} else if (nowUvPos.y < pastUvPos.y && destUvPos.y > 1) {
					if (Mathf.Abs (nowUvPos.y - pastUvPos.y) >= 2) {
						
						pastUvPos.y--;
					}
					destUvPos.y--;
				}
			} else if (nowUvPos.y == pastUvPos.y && nowUvPos.x != pastUvPos.x) {
				if (nowUvPos.x > pastUvPos.x && destUvPos.x < 6) {
					if (Mathf.Abs (nowUvPos.x - pastUvPos.x) >= 2) {
						
						pastUvPos.x++;
					}
					destUvPos.x++;
				} else if (nowUvPos.x < pastUvPos.x && destUvPos.x > 1) {
					if (Mathf.Abs (nowUvPos.x - pastUvPos.x) >= 2) {
						pastUvPos.x--;
					}
					destUvPos.x--;
				}
			}
		}
	}
	private void PlayerMoveSmooth() {
		// A pole or wood at the target cancels the move by collapsing the target and origin onto
		// the current point.
		if (ActorDestToGimickCollision (GIMICKTYPE.POLE) || ActorDestToGimickCollision (GIMICKTYPE.WOOD)) {
			destUvPos = nowUvPos;
			pastUvPos = nowUvPos;
		}
		foreach (Actor a in bombList) {
			// The push direction comes from the target compared with the current point, with y
			// tested before x. After pushing, the player is sent back to pastUvPos.
			if (ActorToActorDestCollision (a) || ActorToActorCollision (a)) {
				if (destUvPos.y > nowUvPos.y) {
					PlayerToBombMoving (DIR.UP, a);
				} else if (destUvPos.y < nowUvPos.y) {
					PlayerToBombMoving (DIR.DOWN, a);
				} else if (destUvPos.x < nowUvPos.x) {
					PlayerToBombMoving (DIR.LEFT, a);
				} else if (destUvPos.x > nowUvPos.x) {
					PlayerToBombMoving (DIR.RIGHT, a);
				}
				destUvPos = pastUvPos;
				nowUvPos = pastUvPos;
			}
		}

		// Each axis moves 0.5 per frame and is clamped at the target, so a one-tile move takes two
		// frames, for example 2 to 2.5 to 3.
		if (nowUvPos.x < destUvPos.x) {
			accel = 0.5f;
			nowUvPos.x += accel;
			if (nowUvPos.x >= destUvPos.x) {
				nowUvPos.x = destUvPos.x;
			}
		} else if (nowUvPos.x > destUvPos.x) {
			accel = 0.5f;
			nowUvPos.x -= accel;
			if (nowUvPos.x <= destUvPos.x) {
				nowUvPos.x = destUvPos.x;
			}
		}
		if (nowUvPos.y < destUvPos.y) {
			accel = 0.5f;
			nowUvPos.y += accel;
			if (nowUvPos.y >= destUvPos.y) {
				nowUvPos.y = destUvPos.y;
			}
		} else if (nowUvPos.y > destUvPos.y) {
			accel = 0.5f;
			nowUvPos.y -= accel;
			if (nowUvPos.y <= destUvPos.y) {
				nowUvPos.y = destUvPos.y;
			}
		}
	}
	/// <summary>
	/// Checks in priority order: lava under the player, sand at the target, a plant under the
	/// player, an orb under the player, and otherwise resets to NONE. The plant and orb branches
	/// leave normalStatus unchanged.
	/// </summary>
	private void PlayerCollisionCheckStatus() {
		if (ActorNowToGimickCollision (GIMICKTYPE.LAVA)) {
			deadStatus = DEADSTATUS.LAVA;
			normalStatus = NORMALSTATUS.DEAD;
			if (soundOnce) {
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (37);
				soundOnce = false;
			}
		} else if (ActorDestToGimickCollision (GIMICKTYPE.SAND)) {
			normalStatus = NORMALSTATUS.SAND;
		} else if (ActorNowToGimickCollision (GIMICKTYPE.PLANT)) {
			SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (32);
			// Hides the first gimmick in the list and refills the poison timer from
			// plantHealCount.
			GetGimickList () [0].SetFlg (false);
			poisonCount = plantHealCount;
			auraImage.color = new Color (0.85f, 1.00f, 0.85f, 1.0f);
			auraAnimator.Play(Animator.StringToHash("AuraEffect"),-1,0);
		} else if (ActorNowToGimickCollision (GIMICKTYPE.OVE)) {
			SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE ((int)E_SE.HUGE);
			gimickList [0].SetFlg (false);
			// Starts the orb timer that Update counts while this flag is set.
			SystemManagerSingleton.getOveFlg = true;
			auraImage.color = new Color (1f, 1f, 1f, 1.0f);
			auraAnimator.Play(Animator.StringToHash("AuraEffect"),-1,0);
			//もしオーブを取ったら
			// ・効果音
			// ・オーブを消す
			// ・背景の色を変える
			// ・取った時間の記録開始
		} else {
			normalStatus = NORMALSTATUS.NONE;
		}
	}
	/// <summary>
	/// Pushes a bomb only if it is in WAIT. The bomb jumps straight to the next tile, with all
	/// three of its positions set to it. If another bomb already targets that tile, it is moved
	/// back and kept in WAIT. The push sound plays even when the bomb is moved back.
	/// </summary>
	private void PlayerToBombMoving(DIR dir, Actor b) {
		if (b.GetMoveStatus () == MOVESTATUS.WAIT) {
			switch (dir) {
			case DIR.UP:
				if (b.GetDestUvPos ().y < 6) {
					b.SetDestUvPos (new Vector2 (b.GetDestUvPos ().x, b.GetDestUvPos ().y + 1));
					b.SetPastUvPos (b.GetDestUvPos ());
					b.SetNowUvPos (b.GetDestUvPos ());
					if (BombtoBombCollision (b)) {
						b.SetDestUvPos (new Vector2 (b.GetDestUvPos ().x, b.GetDestUvPos ().y - 1));
						b.SetPastUvPos (b.GetDestUvPos ());
						b.SetNowUvPos (b.GetDestUvPos ());
						b.SetMoveStatus (MOVESTATUS.WAIT);
					}
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (31);
				}
				break;
			case DIR.DOWN:
				if (b.GetDestUvPos ().y > 1) {
					b.SetDestUvPos (new Vector2 (b.GetDestUvPos ().x, b.GetDestUvPos ().y - 1));
					b.SetPastUvPos (b.GetDestUvPos ());
					b.SetNowUvPos (b.GetDestUvPos ());
					if (BombtoBombCollision (b)) {
						b.SetDestUvPos (new Vector2 (b.GetDestUvPos ().x, b.GetDestUvPos ().y + 1));
						b.SetPastUvPos (b.GetDestUvPos ());
						b.SetNowUvPos (b.GetDestUvPos ());
						b.SetMoveStatus (MOVESTATUS.WAIT);
					}
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (31);
				}
				break;
			case DIR.LEFT:
				if (b.GetDestUvPos ().x > 1) {
					b.SetDestUvPos (new Vector2 (b.GetDestUvPos ().x - 1, b.GetDestUvPos ().y));
					b.SetPastUvPos (b.GetDestUvPos ());
					b.SetNowUvPos (b.GetDestUvPos ());
					if (BombtoBombCollision (b)) {
						b.SetDestUvPos (new Vector2 (b.GetDestUvPos ().x + 1, b.GetDestUvPos ().y));
						b.SetPastUvPos (b.GetDestUvPos ());
						b.SetNowUvPos (b.GetDestUvPos ());
						b.SetMoveStatus (MOVESTATUS.WAIT);
					}
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (31);
				}
				break;
			case DIR.RIGHT:
				if (b.GetDestUvPos ().x < 6) {
					b.SetDestUvPos (new Vector2 (b.GetDestUvPos ().x + 1, b.GetDestUvPos ().y));
					b.SetPastUvPos (b.GetDestUvPos ());
					b.SetNowUvPos (b.GetDestUvPos ());
					if (BombtoBombCollision (b)) {
						b.SetDestUvPos (new Vector2 (b.GetDestUvPos ().x - 1, b.GetDestUvPos ().y));
						b.SetPastUvPos (b.GetDestUvPos ());
						b.SetNowUvPos (b.GetDestUvPos ());
						b.SetMoveStatus (MOVESTATUS.WAIT);
					}
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (31);
				}
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Returns true if any other bomb in bombList has the same target tile. The bomb itself is
	/// skipped by reference, and an empty list gives false.
	/// </summary>
	private bool BombtoBombCollision(Actor bomb) {
		bool flg = false;
		foreach (Actor a in bombList) {
			if (bomb != a) {
				if (bomb.GetDestUvPos () == a.GetDestUvPos ()) {
					flg = true;
				}
			}
		}
		return flg;
	}
	private void NormalStatusUpdate() {
		if (normalStatus == NORMALSTATUS.IVY) {
			touchAnimation.gameObject.SetActive (true);
			if (!motionAnimator.GetCurrentAnimatorStateInfo(0).IsName("IvyTapped")) {
				motionAnimator.Play (Animator.StringToHash("Ivy"));
			}
			SystemManagerSingleton.ivyCount = ivyCount;
			SystemManagerSingleton.ivyFlg = true;
			// Each tap or mouse click while ivyCount is positive uses one climb. The sound index
			// is 20 minus the new count, so when ivyCount drops to 3 the sound is 17.
			if ((SystemManagerSingleton.inputManagerComponent.IsTapped () && ivyCount > 0) || (Input.GetMouseButtonDown(0) && ivyCount > 0)) {
				motionAnimator.Play (Animator.StringToHash("IvyTapped"), -1, 0);
				ivyCount--;
				SystemManagerSingleton.ivyCount = ivyCount;
				if (SystemManagerSingleton.doesIvySound) {
					SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE (20 - ivyCount);
				}
			} else if (ivyCount <= 0) {
				touchAnimation.gameObject.SetActive (false);
				SystemManagerSingleton.ivyFlg = false;
				motionAnimator.Play (Animator.StringToHash("DownStay"));
				normalStatus = NORMALSTATUS.NONE;
				ivyCount = defaultIvyCount;
				ivyFlg = false;
			}
		} else if (normalStatus == NORMALSTATUS.SAND) {
			// The first SAND frame lowers the timer to 179, so the countdown shows at once. The
			// player dies once the timer goes below zero.
			sandTimer--;
			if (sandTimer < 180) {
				motionAnimator.Play (Animator.StringToHash ("Sand"));
				childtext.transform.SetAsLastSibling ();
				childtext.text = ((sandTimer + 60) / 60).ToString ();
				childtext.color = new Color (0.8f, 0.7f, 0, 1);
				countDownFrame.color =new Color (1.0f, 1.0f, 1.0f, 1.0f);
				if (sandTimer < 0) {
					deadStatus = DEADSTATUS.SAND;
					normalStatus = NORMALSTATUS.DEAD;
				}
			}
		} else if (normalStatus == NORMALSTATUS.NONE) {
			touchAnimation.gameObject.SetActive (false);
			sandTimer = 180;
			childtext.color = new Color (0, 0, 0, 0);
			countDownFrame.color = new Color (0, 0, 0, 0);
		}
		// Poison runs on stage 5 whatever the status. The display rounds to the nearest whole
		// number, so 9.4 shows 9.5 truncated to 9.
		if(SystemManagerSingleton.stageNo == 5) {
			poisonCount -= 1.0f * Time.deltaTime;
			if(poisonCount < 10.0f) {
				childtext.transform.SetAsLastSibling ();
				childtext.text = ((int)(poisonCount + 0.5f)).ToString ();
				childtext.color = new Color (0.7f, 0.4f, 0.9f, 1);
				countDownFrame.color =new Color (1.0f, 1.0f, 1.0f, 1.0f);
				if (poisonCount < 0) {
					deadStatus = DEADSTATUS.POISON;
					normalStatus = NORMALSTATUS.DEAD;
				}
			}
		}
	}
	/// <summary>
	/// These let tutorial code inject directions, which still pass through PlayerInput's checks.
	/// </summary>
	public void ForceDown() {
		PlayerInput (DIR.DOWN);
	}
	public void ForceUp() {
		PlayerInput (DIR.UP);
	}
	public void ForceRight() {
		PlayerInput (DIR.RIGHT);
	}
	public void ForceLeft() {
		PlayerInput (DIR.LEFT);
	}
	/// <summary>
	/// Sets all three positions to uv so the player stops there. The RectTransform follows the next
	/// time UpdatePause runs.
	/// </summary>
	public void ForceLocate(Vector2 uv) {
		nowUvPos = uv;
		pastUvPos = nowUvPos;
		destUvPos = nowUvPos;
		ConvertPosition (uv, parentSize);
	}
	public void ForceSand() {
	}
	public DEADSTATUS GetDeadStatus() {
		return deadStatus;
	}
	/// <summary>
	/// Keeps the sprite's tint white and changes only its alpha.
	/// </summary>
	public void ForceTransparent(float a) {
		gameObject.GetComponent<Image>().color = new Color (1, 1, 1, a);
	}
}
