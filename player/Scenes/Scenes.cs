// The scene setups: each scene name the game loads builds the objects its scripts expect, with their
// public and [SerializeField] fields filled and each Button wired to its handler, as the Unity scenes did.
// They are data for the scripts: no game rule lives here.
using System;
using System.Collections.Generic;
using Garvevik;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace SlimePlayer
{
	public static partial class Scenes
	{
		/// The setups in build order (Application.loadedLevel); StatusCheck skips level 8, the Maintenance scene.
		static readonly Action[] setups = { Splash, Title, Story, TutorialA, TutorialB, TutorialC, StageSelect, Stage, Maintenance };
		/// <summary>
		/// The names come from the setup methods themselves, so a name's index in Names is its
		/// setup's index in setups and its build order.
		/// </summary>
		public static readonly string[] Names = Array.ConvertAll(setups, a => a.Method.Name);

		/// <summary>
		/// An unknown name gives index -1, so the lookup throws IndexOutOfRangeException instead of
		/// building anything.
		/// </summary>
		public static void Build(string name) { setups[Array.IndexOf(Names, name)](); }

		/// The Resources assets the scripts load by path.
		public static void Assets()
		{
			Engine.BeginBuild();
			var splash = ScriptableObject.CreateInstance<SplashSetting>();
			splash.TitleSceneName = "Title";
			Resources.Register("SplashSetting", splash);
			// The dialog's two buttons get no listener here, and each has its own child "Label"
			// text that DialogManager holds beside it.
			Resources.Register("Prefab/Dialog", B.Prefab("Dialog", g =>
			{
				B.Add<DialogManager>(g, d =>
				{
					d.titleText = B.Text("Title", g.transform);
					d.messageText = B.Text("Message", g.transform);
					d.button1 = B.Button("Button1", g.transform);
					d.buttonLabel1 = B.Text("Label", d.button1.transform);
					d.button2 = B.Button("Button2", g.transform);
					d.buttonLabel2 = B.Text("Label", d.button2.transform);
				});
			}));
			Engine.EndBuild();
		}

		/// <summary>
		/// Clip names join the index and this word, so index 0 gives "bgm0_stage" and index 12
		/// gives "bgm12_tutorial"; the list order is the bgmClip order.
		/// </summary>
		static readonly string[] bgmNames = { "stage", "boss", "menu", "3", "4", "story", "title", "result", "clear", "fail", "10", "11", "tutorial" };

		/// The singletons every scene holds; the copies in a later scene destroy themselves.
		static void Common()
		{
			// Common makes its own camera for every scene that goes through SceneCanvas; Splash
			// makes one itself and does not call Common.
			new GameObject("Camera").AddComponent<Camera>();
			GameObject sys = B.Obj("SystemManager");
			// The InputManager prefab is a world object (ui false), so it has a plain Transform
			// and no RectTransform.
			B.Add<SystemManagerSingleton>(sys, s => s.InputManagerPrefab = B.Prefab("InputManager", g => g.AddComponent<InputManager>(), false));
			B.Add<StatusCheck>(sys);
			B.Add<CyPush>(sys);
			B.Add<PushScheduler>(sys);

			GameObject sound = B.Obj("SoundPlayer");
			B.Add<SoundPlayer>(sound, s =>
			{
				s.bgmClip = new List<GameObject>();
				for (int i = 0; i < bgmNames.Length; i++)
					s.bgmClip.Add(Clip("bgm" + i + "_" + bgmNames[i], sound.transform));
				s.seClip = new List<GameObject>();
				// The bound is inclusive, so this makes 41 clips from "se0" to "se40", and clip i
				// sits at index i.
				for (int i = 0; i <= 40; i++)
					s.seClip.Add(Clip("se" + i, sound.transform));
			});
			GameObject soundManager = B.Obj("SoundManager");
			// The AudioListener is added to the SoundManager's own object and also handed to it.
			B.Add<SoundManager>(soundManager, m => m.audioListener = soundManager.AddComponent<AudioListener>());

			// The curtain has its own Canvas and a full Image next to CurtainManagerSingleton,
			// separate from the scene canvas.
			GameObject curtain = B.UI("Curtain");
			curtain.AddComponent<Canvas>();
			B.Add<Image>(curtain);
			B.Add<CurtainManagerSingleton>(curtain);
			B.Add<SocialManager>(B.Obj("SocialManager"));
			B.Add<ServerManager>(B.Obj("ServerManager"));
			B.Add<GarvevikSystem>(B.Obj("GarvevikSystem"));

			B.Add<Canvas>(B.UI("Canvas", B.UI("UGUIRootObject").transform));
		}

		/// The singletons, then the scene's canvas with its CanvasManager (the ads).
		static Transform SceneCanvas(string name)
		{
			// Common runs first, so the singletons exist before any object the scene's own setup
			// adds.
			Common();
			Transform canvas = B.UI(name).transform;
			canvas.gameObject.AddComponent<Canvas>();
			canvas.gameObject.AddComponent<CanvasManager>();
			return canvas;
		}

		static GameObject Clip(string name, Transform parent)
		{
			// Each clip is a child of the sound player, holding an AudioSource whose clip is a new
			// AudioClip with the same name.
			GameObject g = B.Obj(name, parent);
			B.Add<AudioSource>(g, a => a.clip = new AudioClip { name = name });
			return g;
		}

		static void Splash()
		{
			// Splash builds only the camera and the logo, with none of the singletons from Common.
			new GameObject("Camera").AddComponent<Camera>();
			GameObject logo = B.Obj("SplashLogo");
			logo.AddComponent<SpriteRenderer>().sprite = B.Sprite("logo");
			logo.AddComponent<SplashManager>();
		}

		/// An Animator whose bool "isHide" follows the panel: true while hidden (the panel is then inactive).
		static void HidingPanel(GameObject panel)
		{
			panel.AddComponent<Animator>().SetBool("isHide", !panel.activeSelf);
		}
		/// <summary>
		/// The panel must have gone through HidingPanel first, because Show reads that Animator to
		/// keep "isHide" the reverse of the active state.
		/// </summary>
		static void Show(GameObject panel, bool on)
		{
			panel.SetActive(on);
			panel.GetComponent<Animator>().SetBool("isHide", !on);
		}

		static void Title()
		{
			Transform canvas = SceneCanvas("TitleCanvas");
			B.Image("Background", canvas);
			GameObject cloud = B.Image("Cloud", canvas).gameObject;
			B.Add<MoveCloud>(cloud, m => m.rect = (RectTransform)cloud.transform);
			B.Image("TitleLogo", canvas);
			B.Add<TitleME>(B.Obj("TitleME"));
			B.Add<ShowVersion>(B.Obj("ShowVersion"), s => s.version = B.Text("Version", canvas));
			B.Add<ShowUserID>(B.Obj("ShowUserID"), s => s.userID = B.Text("UserID", canvas));

			GameObject offline;
			// The offline panel's close button is not kept, but the panel itself is handed to the
			// logo manager and to several config buttons.
			Panel("OfflinePanel", canvas, out offline, "OfflineCloseButton");
			B.Text("Message", offline.transform, "网络连接失败");

			B.Button<TitleStartButton>("StartButton", canvas);

			// ロゴ: パブリッシャーとデベロッパー
			TitleLogoObjectManager logos = B.Add<TitleLogoObjectManager>(B.UI("Logos", canvas), l => l.offlinePanel = offline);
			// Each logo button has two listeners, registered in this order: the logo manager's
			// method by name, then the Click of a script added to the button itself.
			Button dortedor = B.Button("DortedorButton", logos.transform, logos, "ButtonDortedorAct");
			dortedor.onClick.AddPersistentListener(B.Add<DortedorClick>(dortedor.gameObject), "Click");
			Button garvevik = B.Button("GarvevikButton", logos.transform, logos, "ButtonGarvevikAct");
			garvevik.onClick.AddPersistentListener(B.Add<GarvevikClick>(garvevik.gameObject), "Click");

			// 設定パネル
			GameObject config = B.UI("ConfigPanel", canvas, false);
			// The config panel is made inactive, so its Animator starts with isHide true; opening
			// and closing both go through Show so the two stay in step.
			HidingPanel(config);
			B.Button("ConfigButton", canvas).onClick.AddListener(() => Show(config, true));
			Button close = B.Button("ConfigCloseButton", config.transform);
			close.onClick.AddListener(() => Show(config, false));
			// Each sound button gets its sprites as a pair, the "on" sprite first and the "off"
			// sprite second.
			Button bgm = B.Button<BgmButton>("BgmButton", config.transform, x => x.buttonSprite = B.Sprites("bgm_on", "bgm_off"));
			Button se = B.Button<SeButton>("SeButton", config.transform, x => x.buttonSprite = B.Sprites("se_on", "se_off"));
			// The login script is given the Button on its own object, which B.Button<T> made
			// before adding the script.
			B.Button<GooglePlayLogin>("LoginButton", config.transform, x => x.button = x.GetComponent<Button>());
			B.Button<Actual>("AchievementButton", config.transform);
			B.Button<LeaderBoard>("LeaderboardButton", config.transform);
			B.Button("ResetAchievementsButton", config.transform).onClick.AddListener(() => SocialManager.Instance.RestAllAchievements());  // the one kept from the first scene
			B.Button("LogOutButton", config.transform).onClick.AddListener(() => SocialManager.Instance.LogOut());
			B.Button<ReviewButton>("ReviewButton", config.transform, x => x.offlinePanel = offline);
			B.Button<PolicyButton>("PolicyButton", config.transform, x => x.offlinePanel = offline);
			B.Button<CopyRightButton>("CopyRightButton", config.transform, x => x.offlinePanel = offline);

			// サポート
			GameObject cs;
			Panel("CSPopUp", canvas, out cs, "CSCloseButton");
			B.Text("Message", cs.transform, "联系我们");
			// The support button sits in the config panel but opens the CSPopUp panel made above,
			// which holds its own CSButton.
			B.Button<CSPopUpButton>("CSPopUpButton", config.transform, x => x.CSPopUp = cs);
			B.Button<CSButton>("CSButton", cs.transform, x => x.offlinePanel = offline);

			// 終了確認
			GameObject quit = B.UI("QuitPanel", canvas, false);
			B.Text("Message", quit.transform, "要退出游戏吗？");
			// The quit buttons are wired to "OnClick" instead of the default "Click"; only the
			// "no" button gets the panel it closes.
			Button yes = B.Button<BackYesButton>("BackYesButton", quit.transform, null, "OnClick");
			Button no = B.Button<BackNoButton>("BackNoButton", quit.transform, x => x.quitPanel = quit, "OnClick");

			Touches();
			// TitleBack holds the config panel, its close button, the quit panel and the support
			// panel.
			B.Add<TitleBack>(B.Obj("TitleBack"), t => { t.configPanel = config; t.closeButton = close; t.quitPanel = quit; t.CSPanel = cs; });

			// デバッグ
			B.Button<DEBUG_DeleteUserID>("DEBUG_DeleteUserID", canvas);
			B.Button<DEBUG_DelteOmotenashiID>("DEBUG_DelteOmotenashiID", canvas);
			B.Button<DEBUG_FlickReverse>("DEBUG_FlickReverse", canvas);
			B.Button<DEBUG_KamTest>("DEBUG_KamTest", canvas);
		}
	
		static void Maintenance()
		{
			Transform canvas = SceneCanvas("MaintenanceCanvas");
			B.Add<Mainenance>(B.Obj("Mainenance"), m => m.errText = B.Text("ErrorText", canvas));
			// Both buttons exist before either script is added, so each script can point at the
			// other: yes gets cancel = no, and no gets yes = yes.
			Button yes = B.Button("MaintainYesButton", canvas);
			Button no = B.Button("MaintainNoButton", canvas);
			yes.onClick.AddPersistentListener(B.Add<MaintainYesButton>(yes.gameObject, y => { y.text = B.Text("Label", yes.transform); y.button = yes; y.rect = (RectTransform)yes.transform; y.cancel = no.gameObject; }), "Click");
			no.onClick.AddPersistentListener(B.Add<MaintainNoButton>(no.gameObject, n => { n.text = B.Text("Label", no.transform); n.button = no; n.rect = (RectTransform)no.transform; n.yes = yes.gameObject; }), "Click");
		}
	
		/// Each of the 10 stories: placeholder messages that page, change the picture, play an SE and change the BGM.
		static StoryManager.MessageList[] Stories()
		{
			// Story s uses "story{s}_a" on its first two pages and "story{s}_b" on the third, so s
			// = 3 starts with "故事3：第一页".
			var stories = new StoryManager.MessageList[10];
			for (int s = 0; s < stories.Length; s++)
			{
				Sprite first = B.Sprite("story" + s + "_a"), second = B.Sprite("story" + s + "_b");
				// Only the middle page plays an SE, and only the third page has a delayTime, which
				// is set to 1.
				stories[s] = new StoryManager.MessageList { messagelist = new[] {
					new StoryManager.Message { chara = "", text = "故事" + s + "：第一页", image = first, se = SEID.se_NONE, bgm = (BGMID)5 },
					new StoryManager.Message { chara = "史莱姆", text = "故事" + s + "：第二页", image = first, se = (SEID)14, bgm = (BGMID)5 },
					new StoryManager.Message { chara = "骑士", text = "故事" + s + "：第三页", image = second, se = SEID.se_NONE, bgm = (BGMID)2, delayTime = 1 },
				} };
			}
			return stories;
		}

		static void Story()
		{
			Transform canvas = SceneCanvas("StoryCanvas");
			B.Add<StoryBGM>(B.Obj("StoryBGM"));
			Touches();
			GameObject story = B.Obj("StoryManager");
			Image image = B.Image("ImageBoard", canvas);
			// The slime, black and message boards start inactive; only ImageBoard is shown when
			// the scene opens.
			Image slime = B.Image("SlimeBoard", canvas, false);
			GameObject black = B.Image("BlackBoard", canvas, false).gameObject;
			GameObject box = B.Image("MessageBox", canvas, false).gameObject;
			Text chara = B.Text("Name", box.transform);
			Text msg = B.Text("Message", box.transform);
			GameObject wait = B.Image("MessageWait", box.transform).gameObject;
			// The box toggle script holds the message box, its own Image and the two sprites it
			// swaps.
			Button onoff = B.Button<OpeningMsbBoxOnOff>("MsgBoxOnOffButton", canvas, o => { o.msgBox = box; o.image = o.GetComponent<Image>(); o.on = B.Sprite("box_on"); o.off = B.Sprite("box_off"); });
			B.Add<StoryManager>(story, m =>
			{
				m.story = Stories();
				m.messageWait = wait; m.charName = chara.gameObject; m.msg = msg.gameObject; m.msgBox = box; m.msgonoffButton = onoff.gameObject;
				m.imageBoard = image.gameObject; m.slimeBoard = slime.gameObject; m.blackBoard = black;
			});
			// The tap area reports to the StoryManager object, which is made before the canvas
			// parts it is wired to.
			B.Add<isTapped>(B.Image("TapArea", canvas).gameObject, t => t.manager = story);
			B.Obj("ZucksRelativeBanner", canvas).AddComponent<ZucksAdStartShowRelativeBanner>().frameId = "STORY_BANNER";
			B.Button<SkipButton>("SkipButton", canvas, null, "OnClick");
			// The back handler is picked when the scene is built, from stageNo: 0 gives
			// OpeningBack and any other value gives StoryBack, so stageNo must already be set when
			// the scene loads.
			if (SystemManagerSingleton.stageNo == 0) B.Add<OpeningBack>(B.Obj("OpeningBack"));
			else B.Add<StoryBack>(B.Obj("StoryBack"));
		}
	
		/// A hidden panel with a button that hides it again.
		static Button Panel(string name, Transform canvas, out GameObject panel, string closeName = "CloseButton")
		{
			// The out parameter is copied into p because a lambda may not capture an out
			// parameter; the listener hides p.
			GameObject p = panel = B.UI(name, canvas, false);
			Button close = B.Button(closeName, p.transform);
			close.onClick.AddListener(() => p.SetActive(false));
			// The close button is returned so a back handler such as StageSelectBack can be given
			// it.
			return close;
		}

		static void StageSelect()
		{
			Transform canvas = SceneCanvas("StageSelectCanvas");
			B.Add<MenuBGM>(B.Obj("MenuBGM"));
			Touches();
			Transform map = B.Image("Map", canvas).transform;
			GameObject left = B.Image("LeftArrow", canvas).gameObject, right = B.Image("RightArrow", canvas).gameObject;

			GameObject movie, ranking, locked;
			Button movieClose = Panel("MovieConfigPanel", canvas, out movie);
			Button rankingClose = Panel("RankingPanel", canvas, out ranking);
			B.Add<ShowScore>(ranking, r => { r.score = B.Text("Score", ranking.transform).gameObject; r.rank1 = B.Text("Rank1", ranking.transform).gameObject; r.rank2 = B.Text("Rank2", ranking.transform).gameObject; r.rank3 = B.Text("Rank3", ranking.transform).gameObject; });
			Button lockedClose = Panel("ExtraLockedPanel", canvas, out locked);
			B.Text("Message", locked.transform, "通关本章后开放");

			// 章のポップアップ
			GameObject selectPanel = B.UI("SelectPanel", canvas);
			GameObject popup = B.UI("SelectPopup", selectPanel.transform, false);
			SelectPanelManager select = B.Add<SelectPanelManager>(selectPanel);
			select.popup = popup;
			select.stageButtons = new Button[6];
			// Stage buttons 1 to 6 call SelectStage with their 0-based index as the argument, and
			// each plays se_button through PlaySE.
			for (int i = 0; i < 6; i++)
			{
				select.stageButtons[i] = B.Button("Stage" + (i + 1), popup.transform);
				select.stageButtons[i].onClick.AddPersistentListener(select, "SelectStage", i);
				B.Add<PlaySE>(select.stageButtons[i].gameObject, p => p.se = SEID.se_button);
			}
			// Both start buttons load "Stage"; the endless one first calls SelectStage(0), and
			// only the normal one is kept as select.startButton.
			foreach (bool endless in new[] { false, true })
			{
				Button start = B.Button(endless ? "EndlessStartButton" : "GameStartButton", popup.transform);
				if (endless) start.onClick.AddPersistentListener(select, "SelectStage", 0); // エンドレスは章の最初のステージ
				GameStartButton g = B.Add<GameStartButton>(start.gameObject, x => { x.nextScene = "Stage"; x.isEndless = endless; });
				start.onClick.AddPersistentListener(g, "Click");
				if (!endless) select.startButton = g;
				B.Add<PuniButtonEvent>(start.gameObject, p => { p.rect = (RectTransform)start.transform; p.button = start; });
			}
			Button extra = B.Button("NormalExtraSwitchButton", popup.transform);
			// The switch script holds its own Image and rect and the locked panel, and it is also
			// kept on SelectPanelManager.
			select.switchButton = B.Add<NormalExtraSwitchButton>(extra.gameObject, n => { n.image = extra.GetComponent<Image>(); n.extraLockedPanel = locked; n.rectTransform = (RectTransform)extra.transform; });
			extra.onClick.AddPersistentListener(select.switchButton, "Click");
			B.Add<NoMoveButtonEvent>(extra.gameObject, n => n.button = extra);
			Button rank = B.Button("DisplayRankingButton", popup.transform);
			DisplayRankingButton display = B.Add<DisplayRankingButton>(rank.gameObject);
			// The ranking button only opens the panel; DisplayRankingButton's OnClick is wired to
			// the chapter buttons further down.
			rank.onClick.AddListener(() => ranking.SetActive(true));
			// Close calls select.Down first, then the Click of a CloseButton script added to the
			// same object.
			Button close = B.Button("CloseButton", popup.transform, select, "Down");
			close.onClick.AddPersistentListener(B.Add<CloseButton>(close.gameObject), "Click");

			// 地図の上の章ボタン、スタンプ、矢印
			for (int n = 0; n < 8; n++)
			{
				int no = n;
				// Chapters 1 to 8 get stageNo 0 to 7, and each has a stamp with the same stageNo.
				Button chapter = B.Button("Chapter" + (n + 1), map);
				// TreeButtonEvent の後に StageButtonAction: 未開放の章を閉じたままにするのが後から動く
				B.Add<TreeButtonEvent>(chapter.gameObject, t => { t.rect = (RectTransform)chapter.transform; t.button = chapter; });
				// Three listeners are registered in this order: the chapter's own Click, then
				// select.ForceUP, then display.OnClick.
				chapter.onClick.AddPersistentListener(B.Add<StageButtonAction>(chapter.gameObject, s => s.stageNo = no), "Click");
				chapter.onClick.AddPersistentListener(select, "ForceUP");
				chapter.onClick.AddPersistentListener(display, "OnClick");
				B.Add<StampManager>(B.Image("Stamp" + (n + 1), map).gameObject, s => s.stageNo = no);
				// There is no arrow before the first chapter, so this makes Vector1 to Vector7,
				// where Vector n has stageNo n.
				if (n > 0) B.Add<VectorManager>(B.Image("Vector" + n, map).gameObject, v => v.stageNo = no);
			}

			B.Obj("ZucksBanner", canvas).AddComponent<ZucksAdStartShowBanner>().frameId = "STAGESELECT_BANNER";
			// 録画 (Lobi) とデバッグ
			B.Button<DEBUG_IncrementClearCount>("DEBUG_IncrementClearCount", canvas);
			B.Button<DEBUG_NORMALHARD>("DEBUG_NORMALHARD", canvas, d => d.text = B.Text("Label", d.transform));
			B.Button<DEBUG_PaladinOnOff>("DEBUG_PaladinOnOff", canvas, d => d.text = B.Text("Label", d.transform));
			B.Button<DEBUG_BackToTitle>("DEBUG_BackToTitle", canvas);
			B.Obj("Back", canvas).AddComponent<Back>();
			B.Add<LobiButton>(B.Button("LobiButton", canvas).gameObject);
			B.Button<DEBUG_Record>("DEBUG_Record", canvas);
			B.Button<DEBUG_Stop>("DEBUG_Stop", canvas);
			B.Button<DEBUG_Share>("DEBUG_Share", canvas);
			// The back button loads "Title" and has the same press handling (PuniButtonEvent) as
			// the start buttons.
			Button back = B.Button<ButtonAction>("BackButton", canvas, a => a.nextScene = "Title");
			B.Add<PuniButtonEvent>(back.gameObject, p => { p.rect = (RectTransform)back.transform; p.button = back; });
			B.Add<StageSelectBack>(B.Obj("StageSelectBack"), s =>
			{
				// StageSelectBack gets every panel together with its close button, plus the popup,
				// the map rect and the arrows.
				s.rectTransformComponent = (RectTransform)map; s.movieConfigPanel = movie; s.rankingPanel = ranking; s.extraLockedPanel = locked;
				s.movieConfigPanelClose = movieClose; s.rankingPanelClose = rankingClose; s.extraLockedPanelClose = lockedClose;
				s.selectPanel = selectPanel; s.selectPopup = popup; s.closeButton = close; s.backButton = back; s.leftArrow = left; s.rightArrow = right;
			});
		}
	
		/// The 6x6 board (600 x 600: a cell is 100) on its background.
		static RectTransform BoardOn(Transform canvas, out GameObject bg)
		{
			// The background is returned through out so the tutorials can pass it to their
			// manager's "bg" field.
			bg = B.Image("BG", canvas).gameObject;
			RectTransform board = (RectTransform)B.Image("Stage", canvas).transform;
			board.sizeDelta = new Vector2(600, 600);
			return board;
		}

		/// The slime with the parts A_Player reads: image, animator, count-down text and frame, ivy taps, aura.
		static T Slime<T>(RectTransform board) where T : A_Player
		{
			GameObject g = B.Image("Player", board).gameObject;
			((RectTransform)g.transform).sizeDelta = new Vector2(100, 100);
			Animator anim = g.AddComponent<Animator>();
			Image frame = B.Image("CountDownFrame", g.transform);
			Text count = B.Text("CountDown", g.transform);
			Image touch = B.Image("TouchAnimation", g.transform, false);
			B.Text("Count", touch.transform);
			B.Add<TouchAnimation>(touch.gameObject);
			Image aura = B.Image("Aura", g.transform);
			T p = g.AddComponent<T>();
			// These fields are filled by name because A_Player keeps them non-public; Set throws
			// ArgumentException naming any field it can't find, so a renamed field fails while the
			// scene is built.
			B.Set(p, "actorRectTraComponent", g.transform); B.Set(p, "actorImageComponent", g.GetComponent<Image>());
			B.Set(p, "_parent", board); B.Set(p, "motionAnimator", anim);
			B.Set(p, "childtext", count); B.Set(p, "countDownFrame", frame); B.Set(p, "touchAnimation", touch);
			// The aura fields are public and set directly, and the aura gets its own Animator
			// apart from the slime's.
			p.auraImage = aura; p.auraAnimator = aura.gameObject.AddComponent<Animator>();
			return p;
		}

		/// What the three first tutorials share: board, slime, message box, tap area, finger, arrow, music, Escape.
		static Transform Tutorial<M>(out M manager, out RectTransform board, out GameObject box, out Text msg) where M : MonoBehaviour
		{
			Transform canvas = SceneCanvas("TutorialCanvas");
			B.Add<BattleBGM>(B.Obj("BattleBGM"));
			B.Add<TutorialBack>(B.Obj("TutorialBack"));
			GameObject bg;
			board = BoardOn(canvas, out bg);
			box = B.Image("MessageBox", canvas, false).gameObject;
			msg = B.Text("Message", box.transform);
			GameObject tap = B.Image("TapArea", canvas).gameObject;
			// The manager is also kept in m because a lambda may not capture the out parameter,
			// and isTapped needs it.
			M m = manager = B.Obj("TutorialManager").AddComponent<M>();
			B.Add<isTapped>(tap, t => t.manager = m.gameObject);
			GameObject finger = B.Image("TutorialFinger", canvas, false).gameObject;
			GameObject arrow = B.Image("Arrow", canvas, false).gameObject;
			// Every tutorial manager type must declare all ten fields, since Set throws on a
			// missing one; "bgImage" and "stageImage" fall through to the last branch and get a
			// new sprite named after the field.
			foreach (var f in new[] { "canvas", "bg", "stage", "tutorialFinger", "arrow", "tutorialFingerAnimator", "bgImage", "stageImage", "msgBox", "msg" })
			{
				object v = f == "canvas" ? canvas.gameObject : f == "bg" ? bg : f == "stage" ? board.gameObject : f == "tutorialFinger" ? finger : f == "arrow" ? arrow
					: f == "tutorialFingerAnimator" ? finger.AddComponent<Animator>() : f == "msgBox" ? box : f == "msg" ? (object)msg : B.Sprite(f);
				B.Set(manager, f, v);
			}
			return canvas;
		}

		static void TutorialA()
		{
			TutorialManagerA m; RectTransform board; GameObject box; Text msg;
			Transform canvas = Tutorial(out m, out board, out box, out msg);
			m.player = Slime<A_Player_Tutorial>(board);
			// The tap area is found by name; it is the active "TapArea" that Tutorial made.
			m.tapArea = GameObject.Find("TapArea");
			m.changeFlickPanel = B.UI("ChangeFlickPanel", canvas);
			B.Text("Message", m.changeFlickPanel.transform, "请选择滑动的方向");
			// The flick choice buttons get no listener here; only the test buttons below call
			// DEBUG_TutorialAButton by method name.
			m.normal = B.Button("NormalButton", m.changeFlickPanel.transform);
			m.reverse = B.Button("ReverseButton", m.changeFlickPanel.transform);
			DEBUG_TutorialAButton test = B.Obj("DEBUG_TutorialAButton", canvas).AddComponent<DEBUG_TutorialAButton>();
			B.Button("TEST_NormalButton", canvas, test, "TEST_NormalButtonClick");
			B.Button("TEST_ReverseButton", canvas, test, "TEST_ReverseButtonClick");
			B.Button<DEBUG_SkipTutorial>("DEBUG_SkipTutorial", canvas);
		}

		static void TutorialB()
		{
			TutorialManagerB m; RectTransform board; GameObject box; Text msg;
			Tutorial(out m, out board, out box, out msg);
			m.player = Slime<A_Player_Tutorial>(board);
			m.stageRectComponent = board;
			// The gimmick is a Slip prefab built outside the scene, not an object on the board.
			m.stageGimick = Gimmick<Slip>("Slip");
		}
	
		/// A gimmick prefab: its image and script, the script's rect set.
		static GameObject Gimmick<T>(string name, Action<T> fill = null) where T : GimickBase
		{
			return B.Prefab(name, g =>
			{
				g.AddComponent<Image>().sprite = B.Sprite(name);
				((RectTransform)g.transform).sizeDelta = new Vector2(100, 100);
				// "gimickRectComponent" must exist or Set throws; "imageComponent" goes through
				// TrySet, so a gimmick type without it is skipped without an error.
				T t = B.Set(g.AddComponent<T>(), "gimickRectComponent", g.transform);
				B.TrySet(t, "imageComponent", g.GetComponent<Image>());
				if (fill != null) fill(t);
			});
		}
	
		/// An enemy prefab: image, animator and its script with its timings (in the timer's 30ths of a second).
		static GameObject Enemy<T>(string name, int wait, int flash, int attack, Action<T> fill = null) where T : Actor
		{
			return B.Prefab(name, g =>
			{
				g.AddComponent<Image>().sprite = B.Sprite(name);
				((RectTransform)g.transform).sizeDelta = new Vector2(100, 100);
				T a = g.AddComponent<T>();
				B.Set(a, "actorRectTraComponent", g.transform); B.Set(a, "actorImageComponent", g.GetComponent<Image>());
				B.Set(a, "motionAnimator", g.AddComponent<Animator>());
				// The timings are stored as ints, so a Knight made with 50, 20, 20 waits 50/30 ≈
				// 1.67 s, and flashes and attacks for 20/30 ≈ 0.67 s each.
				B.Set(a, "waitDuration", wait); B.Set(a, "flashDuration", flash); B.Set(a, "attackDuration", attack);
				if (fill != null) fill(a);
			});
		}

		/// An attack marker prefab for AttackManager: its rect, image, animator, colour and timings.
		static GameObject Attack<T>(string name, float attack, float after, SEID attackSE, Action<T> fill = null) where T : AttackPos
		{
			return B.Prefab(name, g =>
			{
				Image img = g.AddComponent<Image>();
				img.sprite = B.Sprite(name);
				((RectTransform)g.transform).sizeDelta = new Vector2(100, 100);
				T a = g.AddComponent<T>();
				a.rect = (RectTransform)g.transform; a.image = img; a.anim = g.AddComponent<Animator>();
				// Every marker starts with the same blue DefaultColor; only the durations, SE and
				// fill differ.
				a.DefaultColor = new Color(0.2f, 0.5f, 1f, 1f); a.attackDuration = attack; a.afterDuration = after; a.attackSE = attackSE;
				if (fill != null) fill(a);
			});
		}

		/// The attack markers by enemy type (index: ACTORTYPE - 2).
		static List<GameObject> AttackPrefabs()
		{
			// The shuriken and its shadow are built once here and given to the ninja marker
			// through its fill.
			GameObject shuriken = B.Prefab("Shuriken", g => B.Add<NinjaShuriken>(g, n => { n.rect = (RectTransform)g.transform; n.image = g.AddComponent<Image>(); }));
			GameObject shadow = B.Prefab("ShurikenShadow", g => B.Add<NinjaShuriken>(g, n => { n.rect = (RectTransform)g.transform; n.image = g.AddComponent<Image>(); }));
			// With the ACTORTYPE - 2 index, the entry after the archer's is null, and the last
			// entry reuses the BomberAttackPos type with the bomber's timings and SE.
			return new List<GameObject>
			{
				Attack<KnightAttackPos>("KnightAttackPos", 10, 5, (SEID)20),
				Attack<WitchAttackPos>("WitchAttackPos", 60, 0, (SEID)23),
				Attack<ArcherAttackPos>("ArcherAttackPos", 30, 5, (SEID)20),
				null,  // 道化は攻撃マーカーを持たない (当たれば死)
				Attack<PaladinAttackPos>("PaladinAttackPos", 20, 5, (SEID)20),
				Attack<NinjaAttackPos>("NinjaAttackPos", 30, 5, (SEID)20, n => { n.shuriken = shuriken; n.shurikenShadow = shadow; n.forwardAttackLength = 60; n.backwardAttackLength = -60; }),
				Attack<BomberAttackPos>("BomberAttackPos", 20, 5, (SEID)32),
				Attack<SageAttackPos>("SageAttackPos", 20, 5, (SEID)20),
				Attack<SatanAttackPos>("SatanAttackPos", 20, 5, (SEID)20),
				Attack<BomberAttackPos>("BombAttackPos", 20, 5, (SEID)32),
			};
		}

		/// AttackManager over the board: its effect layer (tiles and markers), the slime it hits.
		static AttackManager Attacks(RectTransform board, A_Player player, GameObject owner)
		{
			RectTransform effect = Layer("Effect", board);
			// The AttackManager sits beside the board under the board's parent, not inside it.
			AttackManager m = B.Obj("AttackManager", board.parent).AddComponent<AttackManager>();
			m.gameManager = owner; m.effectRect = effect; m.effect = effect.gameObject; m.player = player;
			m.attackPosPrefavs = AttackPrefabs();
			// The tile is a transparent image one cell in size (100 x 100).
			m.tile = B.Prefab("Tile", g => { g.AddComponent<Image>().color = Color.clear; ((RectTransform)g.transform).sizeDelta = new Vector2(100, 100); });
			// The slime gets the manager through its non-public attackMgr field, so the manager
			// and the player each refer to the other.
			B.Set(player, "attackMgr", m);
			return m;
		}

		static void TutorialC()
		{
			TutorialManagerC m; RectTransform board; GameObject box; Text msg;
			Transform canvas = Tutorial(out m, out board, out box, out msg);
			// This tutorial uses plain A_Player, set as both player and playerComponent.
			m.player = m.playerComponent = Slime<A_Player>(board);
			m.stageRectComponent = board;
			m.enemy = Enemy<A_Knight>("Knight", 50, 20, 20);
			m.attackManager = Attacks(board, m.player, m.gameObject);
			m.colorMsg = B.Image("ColorMessage", canvas, false).gameObject;
			// The counter is not kept by the tutorial manager; it only exists in the scene.
			EnemyCounter(canvas);
			m.gameFinishedPanel = B.UI("GameFinishedPanel", canvas, false);
			B.Text("Message", m.gameFinishedPanel.transform, "CLEAR");
			// The clear panel's button loads "StageSelect".
			B.Button<ButtonAction>("WorldMapButton", m.gameFinishedPanel.transform, a => a.nextScene = "StageSelect");
		}
	
		/// The touch effects: a ring at each click (CursorManager's TapEffect prefab) and the pointer that follows a drag.
		static void Touches()
		{
			B.Add<CursorManager>(B.Obj("CursorManager"), c =>
			{
				c.SotringLayerName = "Effect"; c.SotringOrder = 10; c.ParticleColor = Color.white;
				// The TapEffect prefab is a world object with a SpriteRenderer, whose colour
				// Board.Show prints as the touch ring.
				c.PrefabEffect = B.Prefab("TapEffect", g => { g.AddComponent<SpriteRenderer>().sprite = B.Sprite("ring"); g.AddComponent<ParticleSystem>(); g.AddComponent<TapEffect>(); }, false);
			});
			GameObject pointer = B.Obj("Cursor");
			pointer.AddComponent<SpriteRenderer>().sprite = B.Sprite("cursor");
			// The Cursor reads a Renderer; Board.Show prints it only while its material alpha is
			// above 0.01.
			pointer.AddComponent<Garvevik.Cursor>();
		}
	
		/// The count of enemies left (or the boss's hp), drawn in digit sprites by NumberDraw.
		static NumberDraw EnemyCounter(Transform canvas)
		{
			return B.Add<NumberDraw>(B.UI("EnemyCount", canvas), n =>
			{
				n.rectComponent = (RectTransform)n.transform;
				// The loops use the lengths the arrays already have in NumberDraw, naming digit
				// images "Digit0" up and sprites "0", "1" and so on by index.
				for (int i = 0; i < n.imageNumber.Length; i++) n.imageNumber[i] = B.Image("Digit" + i, n.transform);
				for (int i = 0; i < n.spriteNumber.Length; i++) n.spriteNumber[i] = B.Sprite(i.ToString());
			});
		}
	}
}
