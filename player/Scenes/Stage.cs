// The Stage scene: GameManager with its board, layers, enemies, gimmicks, attack markers, stage data and panels.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace SlimePlayer
{
	public static partial class Scenes
	{
		/// The folder of the stage data files (src/Assets/StageData, copied beside the game).
		public static string StageData = System.Environment.GetEnvironmentVariable("SLIME_STAGEDATA") ?? Path.Combine(System.AppContext.BaseDirectory, "Assets", "StageData");

		/// <summary>
		/// Reads the named file from the StageData folder; when it is missing, empty text is used
		/// instead, since File.ReadAllText would throw.
		/// </summary>
		static TextAsset Data(string file)
		{
			string path = Path.Combine(StageData, file);
			return B.TextAsset(file, File.Exists(path) ? File.ReadAllText(path) : "");  // a stage without gimmicks has no file
		}

		/// <summary>
		/// Builds 48 entries, six stages for each of eight chapters. Index i maps to chapter i/6+1
		/// and stage i%6+1, so i = 13 loads prefix + "3-2" + suffix + ".csv" (for example
		/// Stage3-2Hard.csv), and i = 47 loads the 8-6 file.
		/// </summary>
		static TextAsset[] Stages(string prefix, string suffix)
		{
			var l = new TextAsset[48];
			for (int i = 0; i < 48; i++) l[i] = Data(prefix + (i / 6 + 1) + "-" + (i % 6 + 1) + suffix + ".csv");
			return l;
		}

		/// <summary>
		/// Copies the board's sizeDelta so each layer matches the board's size. The cast to
		/// RectTransform throws if the new object carries a plain Transform.
		/// </summary>
		static RectTransform Layer(string name, Transform board)
		{
			var r = (RectTransform)B.UI(name, board).transform;
			r.sizeDelta = ((RectTransform)board).sizeDelta;
			return r;
		}

		/// <summary>
		/// Builds the scene in this order: board and GameManager, board layers, player and attacks,
		/// enemy and gimmick templates, sprites and stage data, then the ready, HUD, pause,
		/// tutorial, result and finish panels. StageBack comes last because it takes references to
		/// most of them.
		/// </summary>
		static void Stage()
		{
			Transform canvas = SceneCanvas("StageCanvas");
			B.Add<BattleBGM>(B.Obj("BattleBGM"));
			GameObject bg;
			RectTransform board = BoardOn(canvas, out bg);
			GameManager gm = B.Obj("GameManager").AddComponent<GameManager>();
			gm.bgImageComponent = bg.GetComponent<Image>(); gm.bgRectComponent = (RectTransform)bg.transform;
			gm.stageImageComponent = board.GetComponent<Image>(); gm.stageRectComponent = board;
			gm.GimickParent = Layer("GimickParent", board);
			// Makes 24 enemy layers, EnemyParent0 to EnemyParent23, and 8 special layers,
			// SpecialParent0 to SpecialParent7.
			gm.EnemyParent = new RectTransform[24];
			for (int i = 0; i < 24; i++) gm.EnemyParent[i] = Layer("EnemyParent" + i, board);
			gm.SpecialParent = new RectTransform[8];
			for (int i = 0; i < 8; i++) gm.SpecialParent[i] = Layer("SpecialParent" + i, board);
			gm.PoleParent = Layer("PoleParent", board); gm.ClownParent = Layer("ClownParent", board);
			gm.SatanParent = Layer("SatanParent", board); gm.BombParent = Layer("BombParent", board);
			gm.playerComponent = Slime<A_Player>(board);
			gm.playerRectComponent = (RectTransform)gm.playerComponent.transform;
			gm.playerAnimComponent = gm.playerComponent.GetComponent<Animator>();
			gm.attackManager = Attacks(board, gm.playerComponent, gm.gameObject);
			// EffectParent comes from the attack manager built on the line above, so these two
			// steps must keep this order.
			gm.EffectParent = gm.attackManager.effectRect;

			// Nine enemy templates. ChapterTutorial builds tutorial versions in the same order
			// with the same numbers, so an index names the same kind of enemy in both lists. Clown
			// has all three numbers at zero. Ninja gets 20 for both work durations, and Bomb gets
			// a count of 150 and a Count text.
			gm.enemy = new[]
			{
				Enemy<A_Knight>("Knight", 50, 20, 20), Enemy<A_Witch>("Witch", 50, 20, 60), Enemy<A_Archer>("Archer", 50, 20, 30),
				Enemy<A_Clown>("Clown", 0, 0, 0), Enemy<A_Paradin>("Paradin", 50, 20, 20),
				Enemy<A_Ninja>("Ninja", 50, 20, 30, n => { n.inworkDuration = 20; n.exitworkDuration = 20; }),
				Enemy<A_Bomber>("Bomber", 50, 20, 20), Enemy<A_Sage>("Sage", 30, 0, 20),
				Enemy<A_Bomb>("Bomb", 150, 0, 20, b => { b.count = 150; b.countText = B.Text("Count", b.transform); }),
			};
			// Satan stays out of the enemy array in its own field. It gets its timers and a
			// DamageEffect image that carries an Animator.
			gm.satanObject = Enemy<A_Satan>("Satan", 50, 20, 20, a =>
			{
				a.stayTime = 60; a.moveWaitTime = 90; a.chargeNowTime = 50; a.flushTime = 20; a.attackTime = 20;
				a.damageEffect = B.Image("DamageEffect", a.transform).gameObject.AddComponent<Animator>();
			});
			// Nine gimmick templates. The tutorial list keeps this order but swaps in
			// TutorialPole, Plant_Tutorial and Ove_Tutorial. Pole gets its own RectTransform and
			// an Animator, and Wood gets the four sprites wood0 to wood3.
			gm.stageGimick = new[]
			{
				Gimmick<Slip>("Slip"), Gimmick<Sand>("Sand"), Gimmick<Ivy>("Ivy"), Gimmick<MovePanel>("MovePanel"),
				Gimmick<Pole>("Pole", p => { p.rect = (RectTransform)p.transform; p.effectAnim = p.gameObject.AddComponent<Animator>(); }),
				Gimmick<Plant>("Plant"), Gimmick<Lava>("Lava"), Gimmick<Ove>("Ove"),
				Gimmick<Wood>("Wood", w => w.imageList = B.Sprites("wood0", "wood1", "wood2", "wood3")),
			};
			// One background sprite and one board sprite for each index 0 to 7 (bg1 to bg8, stage1
			// to stage8), the same count as the eight chapters of the stage lists.
			gm.bgImage = new Sprite[8]; gm.stageImage = new Sprite[8];
			for (int i = 0; i < 8; i++) { gm.bgImage[i] = B.Sprite("bg" + (i + 1)); gm.stageImage[i] = B.Sprite("stage" + (i + 1)); }
			// Loads normal and hard stage files and gimmick files for all 48 stages, for example
			// Stage1-1.csv, Stage1-1Hard.csv, Gimick1-1.csv and Gimick1-1Hard.csv.
			gm.stageText = Stages("Stage", ""); gm.stageTextHard = Stages("Stage", "Hard");
			gm.stageGimickText = Stages("Gimick", ""); gm.stageGimickTextHard = Stages("Gimick", "Hard");
			gm.endlessGimickText = new TextAsset[8];
			for (int i = 0; i < 8; i++) gm.endlessGimickText[i] = Data("EndlessGimick" + (i + 1) + ".csv");
			gm.stageHormingDir = Data("HormingDir.csv");
			// Adds eight identical EndlessSettings. endlessSetting is appended to, not assigned,
			// so it must already hold a list.
			for (int i = 0; i < 8; i++)
				gm.endlessSetting.Add(new EndlessSettings { spawnTimeCoefA = 2f, spawnTimeCoefB = 0.9f, spawnTimeCoefC = 1f, stopHormingTime = 600, spawnNumIncrementTime = new float[] { 3, 6, 10, 15, 20, 30 } });

			// 準備と HUD
			GameObject ready = B.UI("ReadyPanel", canvas);
			gm.readyPanel = B.Add<ReadyPanel>(ready, r => { r.image = B.Image("ReadyImage", ready.transform).gameObject; r.go = B.Image("Go", ready.transform, false).gameObject; });
			gm.readyStageName = B.Text("StageName", ready.transform);
			B.Text("Message", ready.transform, "READY");
			B.Add<IndexUI>(B.Text("Index", canvas).gameObject);
			NumberDraw count = EnemyCounter(canvas);
			Image other = B.Image("OtherSetting", B.UI("Hud", canvas).transform);
			// The sprite list starts with a null entry, so index 0 has no sprite. The parent rect
			// handed over is the canvas itself.
			B.Add<OtherSetting>(other.gameObject, o => { o.imageComponent = other; o.rectComponent = (RectTransform)other.transform; o._parent = (RectTransform)canvas; o.spotcheck = true; o.spriteList = new[] { null, B.Sprite("enemies_left"), B.Sprite("boss_hp") }; });
			// UISlime is tied to the enemy counter's transform, so EnemyCounter must run first.
			B.Add<UISlime>(B.Image("UISlime", canvas).gameObject, u => u._parent = count.transform);
			GameObject countDown = B.Image("CountDownImage", canvas).gameObject;
			// The countdown gets the board object and two sprites, half and quarter. The same
			// countDown object is later handed to GameoverPanel.
			B.Add<CountDownImage>(countDown, c => { c.target = board.gameObject; c.sprite = B.Sprites("half", "quarter"); });
			GameObject slider = B.UI("Slider", canvas);
			slider.AddComponent<Slider>(); slider.AddComponent<SliderControll>();
			B.Add<FlickAnimation>(B.Image("FlickAnimation", canvas).gameObject).gameObject.AddComponent<Animator>();

			// ポーズ
			GameObject pause = B.UI("PauseMenuPanel", canvas, false);
			gm.pauseStageName = B.Text("StageName", pause.transform);
			// The keep button is made before PauseButton because PauseButton's continueRect needs
			// its RectTransform.
			Button keep = B.Button<ContinuKeepButton>("ContinuKeepButton", pause.transform);
			gm.pauseButton = B.Button<PauseButton>("PauseButton", canvas, p => { p.pausePanel = pause; p.continueRect = (RectTransform)keep.transform; });
			gm.pauseMenuPanel = pause;
			B.Button<BackToStageSelectButton>("BackToStageSelectButton", pause.transform);
			B.Button<BackToTitletButton>("BackToTitletButton", pause.transform);

			// チュートリアル: 章の敵とギミックの実演
			GameObject tutorial = B.UI("Tutorial", canvas, false);
			gm.tutorial = tutorial;
			// ChapterTutorial reuses gm.bgImage and gm.stageImage, so it must run after those
			// arrays are filled above.
			ChapterTutorial(tutorial.transform, gm);
			// The close button is made before TutorialButton, which takes its Image and a close
			// sprite. The close button also knows the pause panel.
			Button closeTutorial = B.Button<CloseTutorialButton>("CloseTutorialButton", tutorial.transform, c => { c.tutorial = tutorial; c.pausePanel = pause; });
			B.Button<TutorialButton>("TutorialButton", pause.transform, t => { t.tutorial = tutorial; t.closeTutorial = closeTutorial.GetComponent<Image>(); t.closeSprite = B.Sprite("close"); });

			// 結果
			GameObject result = B.UI("ResultPanel", canvas, false);
			gm.resultPanel = B.Add<ResultPanel>(result, r =>
			{
				// labels and fields are read with the same index, so both must keep the same
				// length. For example, i = 4 makes rank1Text with 第1名, and i = 8 makes
				// globalRankText with 世界排名.
				string[] labels = { "", "", "", "", "第1名", "第2名", "第3名", "", "世界排名" };
				string[] fields = { "score", "rank1", "rank2", "rank3", "rank1Text", "rank2Text", "rank3Text", "globalRank", "globalRankText" };
				for (int i = 0; i < fields.Length; i++)
				{
					Text t = B.Text(fields[i], result.transform, labels[i]);
					t.gameObject.AddComponent<Animator>();
					// Only indices 0 to 6 start active. globalRank and globalRankText, at 7 and 8,
					// start hidden.
					t.gameObject.SetActive(i < 7);  // the world rank shows once the leaderboard answers
					B.Set(r, fields[i], t);
				}
			});
			gm.resultStageName = B.Text("StageName", result.transform);
			GameObject finished = B.UI("GameFinishedPanel", canvas, false);
			gm.gameFinishedPanel = finished;
			gm.gameFinishStageName = B.Text("StageName", finished.transform);
			B.Obj("ZucksInterstitial", finished.transform).AddComponent<ZucksAdStartShowInterstitial>().frameId = "RESULT_INTERSTITIAL";
			B.Add<GameoverPanel>(finished, g =>
			{
				g.panel = finished; g.textTile = B.Image("TextTile", finished.transform).gameObject; g.clear = B.Sprite("clear"); g.fail = B.Sprite("fail");
				g.resultSlime = B.Image("ResultSlime", finished.transform, false).gameObject; g.resultSlime.AddComponent<Animator>(); g.countdownImage = countDown;
			});
			// The finish panel and the result panel each get their own share, replay and world-map
			// buttons.
			foreach (Transform panel in new[] { finished.transform, result.transform })
			{
				// On both panels the share button reads the ready panel's stage name text, not the
				// panel's own StageName text.
				B.Button<MyTwitterShare>("TwitterButton", panel, t => t.stageText = gm.readyStageName, "TwitterShareOnClick");
				// Replay loads this Stage scene again. The map button goes to StageSelect and also
				// gets clear, fail and story sprites.
				Button replay = B.Button<ButtonAction>("ReplayButton", panel, a => a.nextScene = "Stage");
				replay.gameObject.AddComponent<ReplayButton>();
				Button map = B.Button<ButtonAction>("WorldMapButton", panel, a => a.nextScene = "StageSelect");
				B.Add<WorldMapButton>(map.gameObject, w => { w.rect = (RectTransform)map.transform; w.image = map.GetComponent<Image>(); w.clearSprite = B.Sprite("map_clear"); w.failSprite = B.Sprite("map_fail"); w.storySprite = B.Sprite("map_story"); });
			}
			// デバッグ
			B.Button<DEBUG_CLEAR>("DEBUG_CLEAR", canvas, d => d.gameManager = gm);
			B.Button<DEBUG_INVISIBLEBUTTON>("DEBUG_INVISIBLEBUTTON", canvas, d => d.text = B.Text("Label", d.transform));
			GameObject movie;
			Button movieClose = Panel("MovieConfigPanel", canvas, out movie);
			// StageBack is built last because it takes the ready, pause, result, finish, tutorial
			// and movie panels and their buttons, all made above.
			B.Add<StageBack>(B.Obj("StageBack"), b =>
			{
				b.readyPanel = ready; b.pauseMenuPanel = pause; b.resultPanel = result; b.gameFinishedPanel = finished; b.tutorial = tutorial; b.movieConfigPanel = movie;
				b.pauseButton = gm.pauseButton; b.continueKeepButton = keep; b.tutorialCloseButton = closeTutorial; b.closeMovieConfingPanelButton = movieClose;
			});
		}

	
		/// The chapter tutorial's demo board: its own slime, attack manager, tutorial enemies and gimmicks, two captions.
		static void ChapterTutorial(Transform panel, GameManager gm)
		{
			// A second board with its own background inside the tutorial panel, wired to an
			// A_TutorialManager the same way Stage wires GameManager.
			GameObject bg;
			RectTransform board = BoardOn(panel, out bg);
			A_TutorialManager m = B.UI("TutorialManager", panel).AddComponent<A_TutorialManager>();
			m.bgImageComponent = bg.GetComponent<Image>(); m.bgRectComponent = (RectTransform)bg.transform;
			m.stageImageComponent = board.GetComponent<Image>(); m.stageRectComponent = board;
			m.playerComponent = Slime<A_Player_Tutorial>(board);
			m.playerRectComponent = (RectTransform)m.playerComponent.transform;
			m.playerAnimComponent = m.playerComponent.GetComponent<Animator>();
			// A second tutorial slime, renamed FakePlayer, placed on the same board as the
			// tutorial's player.
			m.fakePlayer = Slime<A_Player_Tutorial>(board);
			m.fakePlayer.name = "FakePlayer";
			// Built for the tutorial's own player and renamed TutorialAttackManager; it must exist
			// before the attackMgr step that follows.
			m.attackManager = Attacks(board, m.playerComponent, m.gameObject);
			m.attackManager.name = "TutorialAttackManager";
			B.Set(m.fakePlayer, "attackMgr", m.attackManager);
			m.enemy = new[]
			{
				Enemy<A_Knight_Tutorial>("KnightTutorial", 50, 20, 20), Enemy<A_Witch_Tutorial>("WitchTutorial", 50, 20, 60),
				Enemy<A_Archer_Tutorial>("ArcherTutorial", 50, 20, 30), Enemy<A_Clown_Tutorial>("ClownTutorial", 0, 0, 0),
				Enemy<A_Paradin_Tutorial>("ParadinTutorial", 50, 20, 20),
				Enemy<A_Ninja_Tutorial>("NinjaTutorial", 50, 20, 30, n => { n.inworkDuration = 20; n.exitworkDuration = 20; }),
				Enemy<A_Bomber_Tutorial>("BomberTutorial", 50, 20, 20), Enemy<A_Sage_Tutorial>("SageTutorial", 30, 0, 20),
				Enemy<A_Bomb_Tutorial>("BombTutorial", 150, 0, 20, b => { b.count = 150; b.countText = B.Text("Count", b.transform); }),
			};
			m.stageGimick = new[]
			{
				Gimmick<Slip>("Slip"), Gimmick<Sand>("Sand"), Gimmick<Ivy>("Ivy"), Gimmick<MovePanel>("MovePanel"),
				Gimmick<TutorialPole>("Pole", p => { p.rect = (RectTransform)p.transform; p.effectAnim = p.gameObject.AddComponent<Animator>(); }),
				Gimmick<Plant_Tutorial>("Plant"), Gimmick<Lava>("Lava"), Gimmick<Ove_Tutorial>("Ove"),
				Gimmick<Wood>("Wood", w => w.imageList = B.Sprites("wood0", "wood1", "wood2", "wood3")),
			};
			// These are the same arrays Stage built for GameManager, not copies, so a change to
			// one shows in the other.
			m.bgImage = gm.bgImage; m.stageImage = gm.stageImage;
			foreach (int n in new[] { 1, 2 })
			{
				// Runs for n = 1 and 2, making a caption box and a text each time. The names
				// passed with them are built from n, so n = 1 uses tutorialText1Rect,
				// tutorialText1Text and tutorialText1TextRect.
				RectTransform box = (RectTransform)B.Image("TutorialText" + n, panel).transform;
				Text text = B.Text("Text", box);
				B.Set(m, "tutorialText" + n + "Rect", box); B.Set(m, "tutorialText" + n + "Text", text); B.Set(m, "tutorialText" + n + "TextRect", text.transform);
			}
		}
	}
}
