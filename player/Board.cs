// Prints the board of a running stage for `show`: the slime's cell, the enemies, the gimmicks and the attacked cells.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SlimePlayer
{
	/// <summary>
	/// Each block finds its objects by type in the live scene, so a kind with no instance prints
	/// nothing and several instances print one line each.
	/// </summary>
	public static class Board
	{
		/// <summary>
		/// Positions are written with at most one decimal, so (2.5, 3) prints as "(2.5,3)" and (4,
		/// 1) as "(4,1)".
		/// </summary>
		static string Cell(Vector2 uv) { return "(" + uv.x.ToString("0.#") + "," + uv.y.ToString("0.#") + ")"; }

		public static void Show(TextWriter o)
		{
			foreach (TapEffect t in Object.FindObjectsOfType<TapEffect>())
				o.WriteLine("touch: ring " + t.GetComponent<SpriteRenderer>().color + " scale " + t.transform.localScale.x.ToString("0.00"));
			// The pointer line appears only while its material alpha is above 0.01, so a faded-out
			// cursor prints nothing.
			foreach (Garvevik.Cursor c in Object.FindObjectsOfType<Garvevik.Cursor>())
				if (c.GetComponent<Renderer>().material.color.a > 0.01f)
					o.WriteLine("touch: pointer alpha " + c.GetComponent<Renderer>().material.color.a.ToString("0.00") + " at " + c.transform.position);
			foreach (ReadyPanel r in Object.FindObjectsOfType<ReadyPanel>())
				o.WriteLine("board: ready " + r.image.GetComponent<UnityEngine.UI.Image>().sprite?.name);
			foreach (A_Player p in Object.FindObjectsOfType<A_Player>())
				o.WriteLine("board: slime " + Cell(p.GetNowUvPos()) + " " + p.GetNormalStatus() + (p.GetDeadStatus() != DEADSTATUS.NONE ? " dead by " + p.GetDeadStatus() : ""));
			// The slime is skipped here because the line above already printed it with its dead
			// status.
			foreach (Actor a in Object.FindObjectsOfType<Actor>())
				if (!(a is A_Player))
					o.WriteLine("board: " + a.GetActorType() + " " + Cell(a.GetNowUvPos()) + " " + a.GetMoveStatus() + " " + a.GetAttackStatus());
			foreach (GimickBase g in Object.FindObjectsOfType<GimickBase>())
				o.WriteLine("board: gimmick " + g.GetType() + " " + Cell(g.GetNowUvPos()));
			foreach (AttackManager m in Object.FindObjectsOfType<AttackManager>())
			{
				// The enemy count and boss hp are statics, so every AttackManager repeats the same
				// figures.
				o.WriteLine("board: enemies left " + SystemManagerSingleton.EnemyNum + (Object.FindObjectOfType<A_Satan>() != null ? ", boss hp " + SystemManagerSingleton.satanHp : ""));
				bool[] hit = m.GetAttackingFlag();
				var cells = new List<string>();
				// The flags are read as a 6-wide grid and printed 1-based with the column first,
				// so index 7 gives (7%6+1, 7/6+1) = (2,2).
				for (int i = 0; i < hit.Length; i++) if (hit[i]) cells.Add("(" + (i % 6 + 1) + "," + (i / 6 + 1) + ")");
				var warned = new List<string>();
				foreach (AttackPos ap in m.GetAttackPosList())
					foreach (Vector2 c in ap.GetWarningPos()) warned.Add(Cell(c));
				o.WriteLine("board: attacked " + string.Join(" ", cells) + (warned.Count > 0 ? " | warned " + string.Join(" ", warned) : ""));
			}
		}
	}
}
