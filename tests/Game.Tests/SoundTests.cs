/*
 * Checks the audio. Each scene starts its own BGM, and a scene change stops the old one. Sound
 * effects are limited by the number of sources, and the app mutes in the background or when the
 * ringer is silent. The tests read the transcript's bgm: and se: lines, SoundPlayer's return
 * values and AudioListener.volume.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SoundTests
	{
		[Fact]
		public void EachSceneStartsItsMusicAndASceneMoveFadesTheOldOneOut()
		{
			var game = new Launch("Title");
			// Launch's earlier output is included because the title music may start before the
			// first Run.
			Assert.Contains("bgm: play bgm6_title", game.Output.ToString() + game.Run("wait 1"));
			string said = game.Run("click StartButton; wait 1.2");
			Assert.Contains("bgm: stop bgm6_title", said);
			// The story music starts at volume 0.00 and looped.
			Assert.Contains("bgm: play bgm5_story volume 0.00 loop", said);
			Assert.Contains("bgm: play bgm2_menu", new Launch("StageSelect").Run("wait 0.1"));
			Assert.Contains("bgm: play bgm0_stage", new Launch("Stage", stage: "1-1").Run("wait 0.1"));
			Assert.Contains("bgm: play bgm1_boss", new Launch("Stage", stage: "8-1").Run("wait 0.1"));
			Assert.Contains("bgm: stop bgm2_menu", new Launch("StageSelect").Run("wait 0.5; click Chapter1; wait 0.5; click GameStartButton; wait 1.2"));
			Assert.Contains("bgm: stop bgm0_stage", new Launch("Stage", stage: "1-1").Run("wait 3; click PauseButton; wait 0.5; click BackToTitletButton; wait 1.2"));

			// the clear music, then the result music that was paused resumes
			game = new Launch("Stage", stage: "1-1");
			said = game.Run("wait 2.1; click DEBUG_CLEAR; wait 1");
			Assert.Contains("bgm: play bgm8_clear", said);
			Assert.Contains("bgm: play bgm7_result", game.Run("wait 4"));
		}

		[Fact]
		public void SoundEffectsPlayUpToTheNumberOfSources()
		{
			var game = new Launch("Title");
			game.Run("wait 0.1");
			SoundPlayer sound = Launch.One<SoundPlayer>();
			// Every clip is played once, and each call must get a source, i.e. not return -1.
			for (int i = 0; i < sound.seClip.Count; i++) Assert.NotEqual(-1, sound.PlaySE(i));
			System.Threading.Thread.Sleep(20);
			// A short real-time pause comes before the check while all sources are still playing.
			Assert.Equal(-1, sound.PlaySE(3));  // every source is busy with its 1 s clip
			game.Run("wait 1.1");
			Assert.NotEqual(-1, sound.PlaySE(3));
			// With seFlg off, PlaySE must return -1 even though the sources are free again after
			// the 1.1 s wait.
			SystemManagerSingleton.seFlg = false;
			System.Threading.Thread.Sleep(20);
			Assert.Equal(-1, sound.PlaySE(4));
		}

		[Fact]
		public void TheBackgroundAndSilentModeMuteAndComingBackRestores()
		{
			var game = new Launch("Title");
			game.Run("wait 1");
			Assert.Equal(1f, AudioListener.volume);
			game.Run("pause");
			Assert.Equal(0f, AudioListener.volume);
			game.Run("resume");
			Assert.Equal(1f, AudioListener.volume);
			// The ringer mode is read through the Android bridge; 1.6 s leaves room for a reading,
			// after which silent mode mutes and normal brings the volume back to 1.
			Assert.Contains("android: jp.co.dortedor.chogeplugin.Bridge.GetCurrentRingerModeRealtime", game.Run("ringer silent; wait 1.6"));
			Assert.Equal(0f, AudioListener.volume);
			game.Run("ringer normal; wait 1.6");
			Assert.Equal(1f, AudioListener.volume);
		}
	}
}
