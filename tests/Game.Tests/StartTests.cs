/*
 * Checks start-up. Splash leads to Title with one instance of each persistent manager and the
 * curtain opened, reloading Title keeps the same instances, and a tap skips the splash only after
 * its hold.
 */
using Garvevik;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void SplashLeadsToTitleWithOneOfEachSingletonAndTheCurtainOpen()
		{
			var game = new Launch();
			string said = game.Run("wait 6.5; show");
			Assert.Contains("scene: Splash", game.Output.ToString());
			Assert.Contains("scene: Title", said);
			Assert.DoesNotContain("exception:", said);
			Assert.Contains("text: TitleCanvas/Version: Version: 1.0.0", said);
			Launch.One<SystemManagerSingleton>();
			Assert.NotNull(SystemManagerSingleton.inputManagerComponent);
			Assert.Equal(660f, ((RectTransform)Launch.One<CurtainManagerSingleton>().transform).anchoredPosition.y);

			// a second load of the scene keeps the first instances
			SoundPlayer sound = Launch.One<SoundPlayer>();
			// Loading Title directly must not create a second SoundPlayer; Assert.Same compares by
			// reference.
			Application.LoadLevel("Title");
			game.Run("wait 0.5");
			Assert.Same(sound, Launch.One<SoundPlayer>());
			Launch.One<SystemManagerSingleton>();
			Launch.One<SocialManager>();
			Launch.One<ServerManager>();
			Launch.One<CurtainManagerSingleton>();
		}

		[Fact]
		public void ATapDuringTheHoldSkipsTheSplash()
		{
			var game = new Launch();
			// A tap at 0.5 s is ignored, while a tap at 2.5 s moves on to Title.
			Assert.DoesNotContain("scene: Title", game.Run("wait 0.5; tap"));
			Assert.Contains("scene: Title", game.Run("wait 2; tap; wait 0.1"));
		}
	}
}
