/*
 * Tests the tap ring and the drag pointer by starting a scene through Launch, driving it with
 * scripted waits, clicks, taps and mouse states, and then reading the live objects. The first test
 * checks that the ring hangs under CursorManager, is yellow on a button and white elsewhere,
 * grows, and is gone within 2.4 s. The second test checks that the pointer tracks a drag and fades
 * after release.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TouchTests
	{
		/// <summary>
		/// Looks the ring up again on each call, so it reads whichever TapEffect is live now; with
		/// none present it yields null.
		/// </summary>
		static SpriteRenderer Effect() { return Object.FindObjectOfType<TapEffect>()?.GetComponent<SpriteRenderer>(); }

		[Fact]
		public void AClickLeavesARingYellowOnAButtonWhiteElsewhereThatGrowsAndGoes()
		{
			var game = new Launch("Title");
			game.Run("wait 1; click DortedorButton; wait 0.1");
			TapEffect ring = Object.FindObjectOfType<TapEffect>();
			Assert.Equal(GameObject.Find("CursorManager").transform, ring.transform.parent);
			Assert.Equal(0f, Effect().color.b);  // yellow: the button's handler set clickFlg
			Assert.True(Effect().color.a > 0);
			Assert.True(ring.transform.localScale.x > 1);
			// Together with the earlier 0.1 s wait, the ring must be destroyed within 2.4 s of the
			// click.
			game.Run("wait 2.3");
			Assert.Null(Object.FindObjectOfType<TapEffect>());

			foreach (string scene in new[] { "StageSelect", "Story" })
			{
				game = new Launch(scene);
				// A bare tap that hits no button must give a blue channel of 1, which is white.
				game.Run("wait 0.6; tap; wait 0.05");
				Assert.Equal(1f, Effect().color.b);  // white
			}
		}

		[Fact]
		public void ThePointerFollowsADragAndFadesWhenReleased()
		{
			var game = new Launch("Title");
			Garvevik.Cursor pointer = Object.FindObjectOfType<Garvevik.Cursor>();
			Material look = pointer.GetComponent<Renderer>().material;
			game.Run("wait 0.5");
			Assert.Equal(0f, look.color.a);
			// Ten pressed moves run from x 100 to 190, one per 16 ms step.
			for (int x = 100; x < 200; x += 10)
			{
				Input.SetMouse(0, true, new Vector3(x, 100, 0));
				game.Run("wait 0.016");  // a frame a move
			}
			Assert.True(look.color.a > 0.5f);
			// The pointer's world x must match the last pressed screen point, 190, to three
			// decimal places.
			Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(190, 100, 0)).x, pointer.transform.position.x, 3);
			Input.SetMouse(0, false, new Vector3(190, 100, 0));
			game.Run("wait 0.3");
			// After release, alpha sits between 0.01 and 0.5 at 0.3 s and drops below 0.01 by 2 s.
			Assert.InRange(look.color.a, 0.01f, 0.5f);  // fading
			game.Run("wait 1.7");
			Assert.True(look.color.a < 0.01f);
		}
	}
}
