/*
 * Builds the game's two scenes by registering one builder per scene index with Engine, so nothing
 * is created until Engine loads that scene. Small helpers make root or child objects, UI rects,
 * labels, buttons, canvas groups, sprites and audio sources, and the builders combine them before
 * wiring components together by assigning their fields. Scene 1 first makes its prefabs as assets,
 * then the visible UI in draw order, then the game components in dependency order. The one shared
 * state is the static mixer group, which Register sets before any scene is built, so every audio
 * source made later routes into that mixer.
 */
using System;
using System.IO;
using EnhancedUI.EnhancedScroller;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace GameHost
{
	/// <summary>
	/// Builds the game's two scenes from its real components, with every field set as the scene would set
	/// it. Scene 0 is the title, scene 1 the levels; components are made in the order the game needs.
	/// </summary>
	public static class Scenes
	{
		// The game's one mixer: every audio source plays through its group, and the sound toggle sets it.
		static AudioMixerGroup mixerGroup;

		public static void Register(bool touchOnly)
		{
			// This runs before either builder is registered, so Sound and the sound toggle in
			// scene 1 always find the mixer group set.
			mixerGroup = new AudioMixerGroup(new AudioMixer("SoundVol") { name = "Mixer" });
			Engine.RegisterScene(0, BuildTitle);
			// The lambda keeps touchOnly for whenever scene 1 loads, so the choice made at
			// start-up applies to every later build of the level scene.
			Engine.RegisterScene(1, () => BuildLevels(touchOnly));
		}

		static GameObject Object(string name, Transform parent = null)
		{
			// With a null parent the object is a root; Session walks roots in Engine order to
			// collect images and text.
			var go = new GameObject(name);
			go.transform.SetParent(parent, false);
			return go;
		}

		static RectTransform Ui(string name, Transform parent, float x = 0, float y = 0, bool active = true)
		{
			var go = new GameObject(name, typeof(RectTransform));
			// Passing false keeps the local values as given, so the anchored position set next is
			// relative to the parent.
			go.transform.SetParent(parent, false);
			var rect = (RectTransform)go.transform;
			rect.anchoredPosition = new Vector2(x, y);
			// Activation is set last, after positioning. An inactive object and all its children
			// are skipped by Session.Screen, and Session only presses buttons that report active.
			go.SetActive(active);
			return rect;
		}

		static Text Label(string name, Transform parent, float x, float y, string key = null, string text = "")
		{
			var label = Ui(name, parent, x, y).gameObject.AddComponent<Text>();
			// A keyed label starts with empty text, and Session.Screen lists only non-empty text,
			// so it stays off the screen report until something fills it in.
			label.text = text;
			if (key != null)
				label.gameObject.AddComponent<LocalizedText>().localizedKey = key;
			return label;
		}

		static Button MakeButton(string name, Transform parent, float x, float y, string key = null)
		{
			RectTransform rect = Ui(name, parent, x, y);
			// The button's own Image is what Session's touch lookup hits, so a button with no
			// image above it can be pressed. Session's click command finds buttons by this object
			// name.
			rect.gameObject.AddComponent<Image>();
			if (key != null)
				Label(name + "Label", rect, 0, 0, key);
			return rect.gameObject.AddComponent<Button>();
		}

		static CanvasGroup Group(string name, Transform parent, float x = 0, float y = 0, bool active = true)
		{
			// Session multiplies the alpha of every CanvasGroup from a text up to the root, so one
			// group at alpha 0 hides all the text under it from the screen report.
			return Ui(name, parent, x, y, active).gameObject.AddComponent<CanvasGroup>();
		}

		static AudioSource Sound(string name, string clip = null)
		{
			var source = Object(name).AddComponent<AudioSource>();
			// Every source made here goes through the shared group. That is why Register must set
			// mixerGroup before any scene builds.
			source.outputAudioMixerGroup = mixerGroup;
			if (clip != null)
				source.clip = new AudioClip(clip);
			return source;
		}

		static Canvas MakeCanvas()
		{
			RectTransform rect = Ui("Canvas", null);
			// The canvas spans the whole screen, but it gets no Image, so it never takes a touch
			// itself.
			rect.sizeDelta = new Vector2(Screen.width, Screen.height);
			return rect.gameObject.AddComponent<Canvas>();
		}

		static Sprite Blank(string name) { return new Sprite { name = name }; }

		/// <summary>
		/// A full-screen image on the object: drawn over what comes before it, it takes every touch there.
		/// </summary>
		static void FullScreenImage(Component owner, Color color)
		{
			((RectTransform)owner.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
			// Session's touch lookup picks images by whether they are active and by their rect,
			// not by their colour. A fully transparent image made this way still takes touches.
			owner.gameObject.AddComponent<Image>().color = color;
		}

		static TextMesh Mesh(string name, Transform parent, string text = "", Color? color = null)
		{
			GameObject go = Object(name, parent);
			// Sorting order 2 places meshes above the square's background sprite, which uses order
			// 1, so the number stays visible over it.
			go.AddComponent<MeshRenderer>().sortingOrder = 2;
			var mesh = go.AddComponent<TextMesh>();
			mesh.text = text;
			mesh.color = color ?? Color.black;
			return mesh;
		}

		static SpriteRenderer SpriteObject(string name, Transform parent, Color color)
		{
			var sprite = Object(name, parent).AddComponent<SpriteRenderer>();
			sprite.color = color;
			// Each sprite is a blank one named after its object, so sprites can be told apart only
			// by name.
			sprite.sprite = Blank(name);
			return sprite;
		}

		static void BuildTitle()
		{
			// The title camera keeps its default position. Only the level scene's camera is moved
			// and sized.
			Object("Main Camera").AddComponent<Camera>();
			Canvas canvas = MakeCanvas();
			Text title = Label("Title", canvas.transform, 0, 600, "title");
			Text welcomeBack = Label("WelcomeBack", canvas.transform, 0, 0, "welcome_back");
			// The three numbers sit inside an inactive group, so they and their animations are
			// hidden from the screen report until the group is turned on.
			CanvasGroup numbers = Group("Numbers", canvas.transform, 0, 250, false);
			Label("Number1", numbers.transform, -200, 0, null, "1").gameObject.AddComponent<MoveToAndFromAnimation>();
			Label("Number2", numbers.transform, 0, 0, null, "2").gameObject.AddComponent<NumberJumpAnimation>();
			Label("Number3", numbers.transform, 200, 0, null, "3").gameObject.AddComponent<NumberWiggleAnimation>();
			CanvasGroup playGroup = Group("PlayButtonGroup", canvas.transform, 0, -400);
			Button play = MakeButton("Play", playGroup.transform, 0, 0, "play");

			// The bootstrap gets every title object it handles through fields, so those objects
			// must exist before this line. That is why the UI above is built first.
			var bootstrap = Object("Bootstrap").AddComponent<BootstrapScene>();
			bootstrap.canvas = canvas;
			bootstrap.welcomeBackText = welcomeBack;
			bootstrap.gameTitle = title;
			bootstrap.playButton = play;
			bootstrap.playButtonCanvasGroup = playGroup;
			bootstrap.numbersCanvasGroup = numbers;
			bootstrap.firstMusicAudioSource = Sound("FirstMusic", "first_music");

			Object("Localization").AddComponent<LocalizationBootstrap>();
			AudioSource music = Sound("BackgroundMusic", "background_music");
			// The background music source is also given to the player added to its own object.
			music.gameObject.AddComponent<BackgroundMusicPlayer>().audioSource = music;
			// The service objects are added as bare components; this builder sets none of their
			// fields.
			Object("Purchaser").AddComponent<Purchaser>();
			Object("AppSalesSDK").AddComponent<AppSalesSDK>();
			Object("Facebook").AddComponent<FacebookManager>();
			Object("Notifications").AddComponent<LocalNotificationScheduler>();
			Object("RotationLock").AddComponent<DeviceRotationLock>();
		}

		/// <summary>
		/// One entry per level file in Resources/Levels, in file order, with what the level brings.
		/// </summary>
		static LevelMetadata[] LoadLevels()
		{
			// Levels are read from beside the host's executable, not from the data folder. A
			// missing folder makes Directory.GetFiles throw.
			string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels"), "*.txt");
			// Directory.GetFiles gives no set order, so an ordinal sort fixes the indices. Ordinal
			// order compares character by character, so "level10.txt" comes before "level2.txt".
			Array.Sort(files, StringComparer.Ordinal);
			var levels = new LevelMetadata[files.Length];
			for (int i = 0; i < files.Length; i++)
			{
				// Each entry's index equals its position in the array, and the asset's name is the
				// file name without its extension.
				levels[i] = new LevelMetadata
				{
					index = i,
					levelAsset = new TextAsset(File.ReadAllText(files[i])) { name = Path.GetFileNameWithoutExtension(files[i]) },
				};
			}
			// The extras below are set on fixed indices 0 to 5, 8 and 9, so at least ten level
			// files are needed. Fewer files make these lines throw IndexOutOfRangeException.
			// Levels 6 and 7, and any level from 10 on, get no extras.
			levels[0].tutorial = LevelMetadata.TutorialType.BasicMovement;
			levels[0].tooltip = LevelMetadata.TooltipType.MoveGuyAndObjective;
			levels[0].StoryTextKey = "story_1";
			levels[1].tooltip = LevelMetadata.TooltipType.MultipleObjectives;
			levels[1].TipTextKey = "tip_2";
			levels[2].tutorial = LevelMetadata.TutorialType.BasicMerge;
			// Level 2 is the only level marked this way, and the AskForPushToken component in
			// scene 1 gets the level manager that holds these entries.
			levels[2].askForPushToken = true;
			levels[3].tutorial = LevelMetadata.TutorialType.BasicDivision;
			levels[3].TipTextKey = "tip_4";
			levels[4].TipTextKey = "tip_5";
			levels[4].keepHintForever = true;
			levels[5].tooltip = LevelMetadata.TooltipType.Door;
			levels[8].TipTextKey = "tip_9";
			levels[9].tooltip = LevelMetadata.TooltipType.PillowIntro;
			return levels;
		}

		static GameObject CellPrefab()
		{
			GameObject cell = Object("Cell");
			cell.AddComponent<SpriteRenderer>().sprite = Blank("cell");
			return cell;
		}

		static SquareRenderer SquarePrefab()
		{
			GameObject go = Object("Square");
			var square = go.AddComponent<SquareRenderer>();
			// The background and the number hang under this anchor, while the bubbles and letters
			// hang under the square itself, so the first two share a parent of their own.
			square.bottomAnchorPoint = Object("BottomAnchor", go.transform).transform;
			square.backgroundSpriteRenderer = SpriteObject("Background", square.bottomAnchorPoint, new Color(1f, 0.85f, 0.4f));
			// Order 1 keeps the background under the number mesh, which every mesh gets at order
			// 2.
			square.backgroundSpriteRenderer.sortingOrder = 1;
			square.textMesh = Mesh("Number", square.bottomAnchorPoint);
			square.sickBigBubbleSprite = SpriteObject("SickBigBubble", go.transform, new Color(0.4f, 0.8f, 0.3f));
			square.sickSmallBubbleSprite = SpriteObject("SickSmallBubble", go.transform, new Color(0.4f, 0.8f, 0.3f));
			square.sicknessHelperLetter = Mesh("SicknessHelper", go.transform);
			// The sickness helper is hidden from the start, while the sleeping letter "z" stays
			// active.
			square.sicknessHelperLetter.gameObject.SetActive(false);
			square.sleepingLetter = Mesh("SleepingLetter", go.transform, "z");
			square.divisionParticleSystem = Object("DivisionParticles", go.transform).AddComponent<ParticleSystem>();
			square.mergeParticleSystem = Object("MergeParticles", go.transform).AddComponent<ParticleSystem>();
			// The normal colours match the colour the Background sprite was given above, so a
			// fresh square already looks like its normal state.
			square.normalColor = new Color(1f, 0.85f, 0.4f);
			square.splitIndicatorColor = new Color(1f, 0.6f, 0.2f);
			square.backgroundNormalColor = new Color(1f, 0.85f, 0.4f);
			square.textNormalColor = Color.black;
			square.backgroundSickColor = new Color(0.6f, 0.85f, 0.4f);
			square.textSickColor = new Color(0.1f, 0.3f, 0.1f);
			square.backgroundDeadColor = new Color(0.5f, 0.5f, 0.5f);
			square.textDeadColor = new Color(0.3f, 0.3f, 0.3f);
			square.backgroundSleepingColor = new Color(0.6f, 0.7f, 1f);
			square.textSleepingColor = new Color(0.1f, 0.1f, 0.4f);
			square.cantSplitSquareColor = new Color(0.8f, 0.8f, 0.8f);
			square.cantSplitTextColor = new Color(0.4f, 0.4f, 0.4f);
			return square;
		}

		static ObjectiveRenderer ObjectivePrefab()
		{
			GameObject go = Object("Objective");
			var objective = go.AddComponent<ObjectiveRenderer>();
			// The mark sprite and the grey condition text are the objective's only visible parts.
			objective.referenceSpriteRenderer = SpriteObject("Mark", go.transform, new Color(0.9f, 0.9f, 0.9f));
			objective.textMesh = Mesh("Condition", go.transform, "", new Color(0.5f, 0.5f, 0.5f));
			objective.objectiveReachedParticleSystem = Object("ReachedParticles", go.transform).AddComponent<ParticleSystem>();
			return objective;
		}

		static PathBlockerRenderer DoorPrefab()
		{
			GameObject go = Object("Door");
			var door = go.AddComponent<PathBlockerRenderer>();
			// The wall and sensor are sprites, while the two handles are bare transforms with
			// nothing drawn.
			door.wall = SpriteObject("Wall", go.transform, new Color(0.3f, 0.2f, 0.1f)).transform;
			door.wallSensor = SpriteObject("Sensor", go.transform, new Color(0.8f, 0.7f, 0.5f)).transform;
			door.topLeftHandle = Object("TopLeftHandle", go.transform).transform;
			door.topRightHandle = Object("TopRightHandle", go.transform).transform;
			return door;
		}

		static ConditionLockRenderer LockPrefab()
		{
			GameObject go = Object("Lock");
			var conditionLock = go.AddComponent<ConditionLockRenderer>();
			conditionLock.backgroundSprite = SpriteObject("LockBackground", go.transform, new Color(0.7f, 0.7f, 0.8f));
			conditionLock.conditionText = Mesh("LockCondition", go.transform, "", new Color(0.2f, 0.2f, 0.4f));
			conditionLock.normalColor = new Color(0.7f, 0.7f, 0.8f);
			// This is the same orange as the square's split indicator, so a lock and a square
			// share one split colour.
			conditionLock.splitIndicatorColor = new Color(1f, 0.6f, 0.2f);
			return conditionLock;
		}

		static SickPoolRenderer PoolPrefab()
		{
			GameObject go = Object("SickPool");
			var pool = go.AddComponent<SickPoolRenderer>();
			pool.pool = SpriteObject("Pool", go.transform, new Color(0.5f, 0.8f, 0.3f));
			pool.transitionYoyoToColor = new Color(0.4f, 0.7f, 0.2f);
			pool.littleSickBubble = SpriteObject("LittleBubble", go.transform, new Color(0.5f, 0.9f, 0.3f));
			pool.bigSickBubble = SpriteObject("BigBubble", go.transform, new Color(0.5f, 0.9f, 0.3f));
			pool.hitParticleSystem = Object("HitParticles", go.transform).AddComponent<ParticleSystem>();
			return pool;
		}

		static SleepingPillowRenderer PillowPrefab()
		{
			GameObject go = Object("Pillow");
			var pillow = go.AddComponent<SleepingPillowRenderer>();
			pillow.pillowSpriteRenderer = SpriteObject("PillowSprite", go.transform, Color.white);
			pillow.sleepyMoonSpriteRenderer = SpriteObject("Moon", go.transform, new Color(1f, 1f, 0.6f));
			pillow.puffParticleSystem = Object("PuffParticles", go.transform).AddComponent<ParticleSystem>();
			return pillow;
		}

		static LevelCellView LevelCellPrefab()
		{
			// The cell is a root UI rect, not under any canvas. Engine.Asset keeps it out of the
			// scene for the scroller controller to clone.
			RectTransform rect = Ui("LevelCell", null);
			rect.gameObject.AddComponent<Image>();
			var cell = rect.gameObject.AddComponent<LevelCellView>();
			cell.button = rect.gameObject.AddComponent<Button>();
			cell.text = Label("CellText", rect, 0, 0);
			// The connecting lines sit 200 units to either side, with the completed mark below the
			// text.
			cell.leftLine = Ui("LeftLine", rect, -200, 0).gameObject.AddComponent<Image>();
			cell.rightLine = Ui("RightLine", rect, 200, 0).gameObject.AddComponent<Image>();
			cell.completedImage = Ui("Completed", rect, 0, -100).gameObject.AddComponent<Image>();
			return cell;
		}

		static void BuildLevels(bool touchOnly)
		{
			// Prefabs: kept out of the scene, cloned by the game.
			GameObject cellPrefab = Engine.Asset(CellPrefab);
			SquareRenderer squarePrefab = Engine.Asset(SquarePrefab);
			ObjectiveRenderer objectivePrefab = Engine.Asset(ObjectivePrefab);
			PathBlockerRenderer doorPrefab = Engine.Asset(DoorPrefab);
			ConditionLockRenderer lockPrefab = Engine.Asset(LockPrefab);
			SickPoolRenderer poolPrefab = Engine.Asset(PoolPrefab);
			SleepingPillowRenderer pillowPrefab = Engine.Asset(PillowPrefab);
			LevelCellView levelCellPrefab = Engine.Asset(LevelCellPrefab);

			// The camera is pulled back on z so that the grid, which is drawn in world units, lies
			// in front of it.
			GameObject cameraObject = Object("Main Camera");
			cameraObject.transform.position = new Vector3(0, 0, -10);
			var mainCamera = cameraObject.AddComponent<Camera>();
			// Session.InView treats this size as the half-height of the view. Ten world units are
			// shown from top to bottom, which is ten cells at the grid's cell size of 1, and the
			// width is scaled by the screen's aspect.
			mainCamera.orthographicSize = 5;

			// The screen's objects.
			Canvas canvas = MakeCanvas();
			// Children are drawn in the order they are added here. In Session's touch lookup a
			// later image is on top, so the order of the lines below decides what covers what.
			Transform ui = canvas.transform;
			RectTransform touchArea = Ui("TouchArea", ui);
			// The touch area is made first under the canvas. Session's swipes start at the
			// screen's centre on the topmost image there, so this transparent layer, which carries
			// the TouchInputGenerator, gets them unless a later full-screen image is active.
			FullScreenImage(touchArea, new Color(1, 1, 1, 0));
			// These labels have no key and start empty, so they appear in the screen report only
			// once game code writes their text.
			Text episode = Label("Episode", ui, 0, 800);
			Text tip = Label("Tip", ui, 0, -600);
			Text storyText = Label("StoryText", ui, 0, 400);
			// The whole introduction starts hidden. Its text and image become visible only when
			// this root is turned on.
			RectTransform introduction = Ui("Introduction", ui, 0, 0, false);
			Text introductionText = Label("IntroText", introduction, 0, 200, "intro");
			CanvasGroup introductionImage = Group("IntroImage", introduction, 0, -200);
			introductionImage.gameObject.AddComponent<Image>();

			// Each in-level button rests at anchored (0, 0) on its anchor by the screen's edge.
			Button replay = MakeButton("Replay", Ui("BottomLeftAnchor", ui, -300, -850), 0, 0);
			Button hint = MakeButton("Hint", Ui("BottomRightAnchor", ui, 300, -850), 0, 0);
			Button home = MakeButton("Home", Ui("TopLeftAnchor", ui, -400, 850), 0, 0);
			Button sound = MakeButton("Sound", Ui("TopRightAnchor", ui, 400, 850), 0, 0);
			// The sound button's Image is kept so the toggle can swap its sprite later.
			Image soundImage = sound.GetComponent<Image>();

			// The hand starts inactive. Its Animator and root are given to the HandRenderer below.
			RectTransform hand = Ui("Hand", ui, 0, 0, false);
			var handAnimator = hand.gameObject.AddComponent<Animator>();
			Label("HandIcon", hand, 0, 0, null, "[hand]");

			Image hintArrow = Ui("HintArrow", ui, 0, -300).gameObject.AddComponent<Image>();
			Text hintWord = Label("HintWord", ui, 0, -400);
			Text hintStep = Label("HintStep", ui, 0, -450);
			// The step text under the hint word is hidden at build, while the arrow and the word
			// stay active.
			hintStep.gameObject.SetActive(false);
			// The offer of a hint starts hidden, placed just above the hint button's anchor at
			// (300, -850).
			CanvasGroup needAHint = Group("NeedAHint", ui, 300, -750, false);
			Label("NeedAHintText", needAHint.transform, 0, 0, "need_a_hint");

			// All four tooltips share one spot and start hidden. LoadLevels gives tooltip types to
			// levels 0, 1, 5 and 9, and the tooltip renderer below receives all four groups.
			CanvasGroup firstTooltip = Group("TooltipMove", ui, 0, 500, false);
			Label("TooltipMoveText", firstTooltip.transform, 0, 0, "tooltip_move");
			CanvasGroup secondTooltip = Group("TooltipObjectives", ui, 0, 500, false);
			Label("TooltipObjectivesText", secondTooltip.transform, 0, 0, "tooltip_objectives");
			CanvasGroup doorTooltip = Group("TooltipDoor", ui, 0, 500, false);
			Label("TooltipDoorText", doorTooltip.transform, 0, 0, "tooltip_door");
			CanvasGroup pillowTooltip = Group("TooltipPillow", ui, 0, 500, false);
			Label("TooltipPillowText", pillowTooltip.transform, 0, 0, "tooltip_pillow");

			RectTransform levelSelection = Ui("LevelSelection", ui);
			RectTransform levelScroller = Ui("LevelScroller", levelSelection, 0, 0, false);
			// Once it is active, this full-screen image is drawn after the touch area and covers
			// it, so a centre swipe reaches the scroller instead.
			FullScreenImage(levelScroller, new Color(1, 1, 1, 0));

			CanvasGroup endGame = Group("EndGame", ui, 0, 0, false);
			Text endFirst = Label("EndFirstParagraph", endGame.transform, 0, 300, "end_1");
			Text endSecond = Label("EndSecondParagraph", endGame.transform, 0, 0, "end_2");
			Text endThanks = Label("EndThanks", endGame.transform, 0, -300, "end_thanks");

			CanvasGroup popupBackground = Group("PopupBackground", ui, 0, 0, false);
			// The dimming layer is made after the in-level buttons. When it is active, Session
			// finds it on top at their positions and drops them from the pressable buttons, while
			// the popup's buttons, made after it, stay pressable.
			FullScreenImage(popupBackground, new Color(0, 0, 0, 0.5f));
			RectTransform popup = Ui("Popup", ui, 0, 0, false);
			Text popupInfo = Label("PopupInfo", popup, 0, 300);
			Button yes = MakeButton("Yes", popup, 200, 0, "yes");
			// Yes and No each carry their own CanvasGroup, so Session's alpha check can fade each
			// of them on its own.
			yes.gameObject.AddComponent<CanvasGroup>();
			Button no = MakeButton("No", popup, -200, 0, "no");
			no.gameObject.AddComponent<CanvasGroup>();
			// The hint pack panel is active inside the inactive popup, so it shows whenever the
			// popup does, unless it is switched off separately.
			RectTransform hintPackPanel = Ui("BuyHintPackPanel", popup, 0, -300);
			Text hintPackTitle = Label("BuyHintPackTitle", hintPackPanel, 0, 100);
			Button buyHintPack = MakeButton("BuyHintPack", hintPackPanel, 0, 0, "buy_pack");
			Text hintPackPrice = Label("HintPackPrice", hintPackPanel, 0, -100);
			// The wait message starts hidden within the popup.
			RectTransform hintPackWait = Ui("HintPackWait", popup, 0, -500, false);
			Label("HintPackWaitText", hintPackWait, 0, 0, "please_wait");

			CanvasGroup paywall = Group("Paywall", ui, 0, 0, false);
			// The opaque paywall covers everything made before it whenever it is active. Its
			// buttons are its children and are made after it, so they stay on top and can be
			// pressed.
			FullScreenImage(paywall, Color.white);
			Text paywallTitle = Label("PaywallTitle", paywall.transform, 0, 500, "paywall_title");
			Text paywallFeatures = Label("PaywallFeatures", paywall.transform, 0, 300, "paywall_features");
			Button watchAd = MakeButton("WatchAd", paywall.transform, 0, 0, "watch_ad");
			Button buyFullGame = MakeButton("BuyFullGame", paywall.transform, 0, -200, "buy_full_game");
			Text fullGamePrice = Label("FullGamePrice", paywall.transform, 0, -280);
			Button restore = MakeButton("Restore", paywall.transform, 0, -400, "restore");
			RectTransform paywallWait = Ui("PleaseWait", paywall.transform, 0, -600, false);
			Label("PleaseWaitText", paywallWait, 0, 0, "please_wait");

			// Unlike the other panels, the victory panel is built active.
			RectTransform victory = Ui("Victory", ui);
			Label("VictoryText", victory, 0, 200, "victory");
			Button playNext = MakeButton("PlayNext", victory, 0, 0, "play_next");

			// The game's components, in the order the game needs.
			GameObject game = Object("Game");
			// The level manager and its serializers share the Game object. The level serializer
			// receives the grid and solution serializers as fields.
			var levelManager = game.AddComponent<LevelManager>();
			var levelSerializer = game.AddComponent<LevelSerializer>();
			var gridSerializer = game.AddComponent<GridStringSerializer>();
			var solutionSerializer = game.AddComponent<LevelSolutionSerializer>();
			levelManager.serializer = levelSerializer;
			// The level files are read here, each time scene 1 is built.
			levelManager.levelsMetaData = LoadLevels();
			levelManager.startLevelIndex = -1;
			levelSerializer.gridSerializer = gridSerializer;
			levelSerializer.levelSolutionSerializer = solutionSerializer;

			var gridRenderer = Object("Grid").AddComponent<GridRenderer>();
			// Cells are one world unit wide, which ties the grid to the camera's ten-unit view.
			gridRenderer.cellSize = 1;
			gridRenderer.cell = cellPrefab;
			gridRenderer.squareRendererPrefab = squarePrefab;
			gridRenderer.objectiveRendererPrefab = objectivePrefab;
			gridRenderer.pathBlockerRendererPrefab = doorPrefab;
			gridRenderer.conditionLockRendererPrefab = lockPrefab;
			gridRenderer.sickPoolRendererPrefab = poolPrefab;
			gridRenderer.sleepingPillowRendererPrefab = pillowPrefab;

			var inputProcessor = game.AddComponent<GameInputProcessor>();
			// In touch-only mode no keyboard object is made, so the play loop's keyboard field is
			// null. The arrow keys that Session's left, right, up and down commands press then
			// have no KeyboardInputGenerator in the scene to read them.
			KeyboardInputGenerator keyboard = touchOnly ? null : Object("Keyboard").AddComponent<KeyboardInputGenerator>();
			// The touch generator sits on the transparent full-screen layer, the image that centre
			// swipes hit.
			var touch = touchArea.gameObject.AddComponent<TouchInputGenerator>();

			// The two sources get no clip and go through the mixer, and the effect clips are
			// handed to the player separately.
			var audioPlayer = Object("SoundEffects").AddComponent<SoundEffectsAudioPlayer>();
			audioPlayer.moveAudioSource = Sound("MoveSound");
			audioPlayer.otherAudioSource = Sound("OtherSound");
			audioPlayer.moveAudioClip = new AudioClip("move");
			audioPlayer.mergeAudioClip = new AudioClip("merge");
			audioPlayer.divisionAudioClip = new AudioClip("division");
			audioPlayer.toggleSplitModeAudioClip = new AudioClip("toggle_split");
			audioPlayer.objectiveClearedAudioClip = new AudioClip("objective_cleared");
			audioPlayer.levelCompletedAudioClip = new AudioClip("level_completed");
			audioPlayer.doorCloseAudioClip = new AudioClip("door_close");
			audioPlayer.hitPillowAudioClip = new AudioClip("pillow_hit");
			audioPlayer.unlockLockAudioClip = new AudioClip("unlock_lock");
			audioPlayer.sickPoolHitAudioClip = new AudioClip("sick_pool_hit");
			audioPlayer.sicknessHitAudioClip = new AudioClip("sickness_hit");
			audioPlayer.deathAudioClip = new AudioClip("death");

			var playLoop = game.AddComponent<PlayLoopController>();
			playLoop.keyboardInputGenerator = keyboard;
			playLoop.touchInputGenerator = touch;
			playLoop.inputProcessor = inputProcessor;
			playLoop.gridRenderer = gridRenderer;
			playLoop.audioPlayer = audioPlayer;

			// The camera animator gets the one camera made above. The tracker is linked to the
			// play loop.
			var cameraAnimator = game.AddComponent<CameraAnimator>();
			cameraAnimator.mainCamera = mainCamera;
			var tracker = game.AddComponent<LevelSolutionTracker>();
			tracker.playLoopController = playLoop;

			// The introduction's parent is the canvas, so the story renderer lives on the canvas
			// object, as does the menus renderer added next.
			var story = introduction.parent.gameObject.AddComponent<StoryScreenRenderer>();
			story.textRenderer = storyText;
			story.levelManager = levelManager;
			story.firstIntroductionRoot = introduction;
			story.firstIntroductionText = introductionText;
			story.firstImageIntroductionImageCanvasGroup = introductionImage;
			storyText.color = Color.black;

			var menus = ui.gameObject.AddComponent<LevelMenusRenderer>();
			menus.restartLevelButtonTransform = (RectTransform)replay.transform;
			menus.hintButtonTransform = (RectTransform)hint.transform;
			menus.homeButtonTransform = (RectTransform)home.transform;
			menus.toggleSoundButtonTransform = (RectTransform)sound.transform;

			var handRenderer = hand.gameObject.AddComponent<HandRenderer>();
			handRenderer.handRoot = hand;
			handRenderer.handAnimator = handAnimator;
			handRenderer.playLoopController = playLoop;
			var tutorial = Object("Tutorial").AddComponent<TutorialHandRenderer>();
			tutorial.handRenderer = handRenderer;

			var tipRenderer = tip.gameObject.AddComponent<TipRenderer>();
			tipRenderer.tipText = tip;
			tipRenderer.levelManager = levelManager;
			var levelIndex = episode.gameObject.AddComponent<LevelIndexRenderer>();
			levelIndex.currentEpisodeText = episode;

			// Snapping is on and an auto-snap component sits beside the scroller on the same
			// object.
			var scroller = levelScroller.gameObject.AddComponent<EnhancedScroller>();
			scroller.snapping = true;
			levelScroller.gameObject.AddComponent<EnhancedScrollerAutoSnap>();
			var scrollerController = levelScroller.gameObject.AddComponent<LevelSelectionScrollerController>();
			scrollerController.scroller = scroller;
			scrollerController.canvas = canvas;
			scrollerController.levelCellViewPrefab = levelCellPrefab;
			scrollerController.levelManager = levelManager;
			var levelSelectionRenderer = levelSelection.gameObject.AddComponent<LevelSelectionRenderer>();
			levelSelectionRenderer.scrollerController = scrollerController;
			levelSelectionRenderer.levelManager = levelManager;

			var tooltips = Object("Tooltips").AddComponent<ElementsTooltipRenderer>();
			tooltips.showOnFirstLevel = firstTooltip;
			tooltips.showOnSecondLevel = secondTooltip;
			tooltips.showOnPathBlockerIntro = doorTooltip;
			tooltips.showPillowIntro = pillowTooltip;
			tooltips.levelManager = levelManager;

			var endGameRenderer = endGame.gameObject.AddComponent<EndGameRenderer>();
			endGameRenderer.canvasGroup = endGame;
			endGameRenderer.textFirsParagraph = endFirst;
			endGameRenderer.textSecondParagraph = endSecond;
			endGameRenderer.thankYouForPlayingText = endThanks;
			endGameRenderer.root = (RectTransform)endGame.transform;

			// The UI renderer collects every screen renderer made above, so it must come after all
			// of them.
			var uiRenderer = Object("UIRenderer").AddComponent<UIRenderer>();
			uiRenderer.storyScreenRenderer = story;
			uiRenderer.levelMenusRenderer = menus;
			uiRenderer.tutorialHandRenderer = tutorial;
			uiRenderer.tipRenderer = tipRenderer;
			uiRenderer.levelIndexRenderer = levelIndex;
			uiRenderer.cameraAnimator = cameraAnimator;
			uiRenderer.levelSelectionRenderer = levelSelectionRenderer;
			uiRenderer.canvas = canvas;
			uiRenderer.elementsTooltipRenderer = tooltips;
			uiRenderer.endGameRenderer = endGameRenderer;
			// These back links can only be set now that the UI renderer exists, which gives the
			// two renderers references in both directions.
			levelSelectionRenderer.uiRenderer = uiRenderer;
			endGameRenderer.uiRenderer = uiRenderer;

			// Each direction's sprite is a blank one told apart only by its name.
			var hintRenderer = hintArrow.gameObject.AddComponent<LevelSolutionHintRenderer>();
			hintRenderer.image = hintArrow;
			hintRenderer.text = hintWord;
			hintRenderer.hintTipText = hintStep;
			hintRenderer.rightSprite = Blank("right");
			hintRenderer.leftSprite = Blank("left");
			hintRenderer.downSprite = Blank("down");
			hintRenderer.upSprite = Blank("up");
			hintRenderer.tapSprite = Blank("tap");
			// The solution player needs the hint renderer and the menus, so it follows both.
			var solutionPlayer = game.AddComponent<LevelSolutionPlayer>();
			solutionPlayer.menusRenderer = menus;
			solutionPlayer.levelManager = levelManager;
			solutionPlayer.gridRenderer = gridRenderer;
			solutionPlayer.levelSolutionHintRenderer = hintRenderer;
			solutionPlayer.playLoopController = playLoop;

			// The confirmation popup gets its background, root, buttons and the hint pack parts
			// built earlier in the popup.
			var confirmation = popup.gameObject.AddComponent<WatchAdConfirmationRenderer>();
			confirmation.noButton = no;
			confirmation.yesButton = yes;
			confirmation.infoText = popupInfo;
			confirmation.tipRenderer = tipRenderer;
			confirmation.popupBackground = popupBackground;
			confirmation.popupRoot = popup;
			confirmation.canvas = canvas;
			confirmation.buyHintPackPanelRoot = hintPackPanel;
			confirmation.waitPanel = hintPackWait;
			confirmation.buyHintPackText = hintPackTitle;
			// The price label gets a fixed product id and the text to write into.
			var hintPackPriceRenderer = hintPackPrice.gameObject.AddComponent<ProductLocalizedPriceRenderer>();
			hintPackPriceRenderer.productID = "pack20hints";
			hintPackPriceRenderer.text = hintPackPrice;

			var paywallRenderer = paywall.gameObject.AddComponent<ProgressPaywallBlockerRenderer>();
			paywallRenderer.rootCanvasGroup = paywall;
			paywallRenderer.mainText = paywallTitle;
			paywallRenderer.gameFeaturesText = paywallFeatures;
			paywallRenderer.buyFullGameButton = buyFullGame;
			paywallRenderer.watchVideoAdButton = watchAd;
			paywallRenderer.restorePurchasesButton = restore;
			paywallRenderer.pleaseWaitRoot = paywallWait;

			var victoryRenderer = victory.gameObject.AddComponent<VictoryScreenRenderer>();
			victoryRenderer.victoryScreenTransform = victory;
			var playNextButton = playNext.gameObject.AddComponent<PlayNextLevelButton>();
			playNextButton.button = playNext;
			playNextButton.levelManager = levelManager;

			GameObject analytics = Object("Analytics");
			var googleAnalytics = analytics.AddComponent<GoogleAnalyticsV3>();
			// This manager's fields are set later, at its wiring below, because one of them needs
			// the paywall blocker, which is made further down.
			var googleAnalyticsManager = analytics.AddComponent<GoogleAnalyticsManager>();
			var unityAnalytics = analytics.AddComponent<UnityAnalyticsManager>();
			unityAnalytics.levelManager = levelManager;
			unityAnalytics.solutionTracker = tracker;
			// AskForPushToken gets the level manager whose entries carry the askForPushToken flag.
			game.AddComponent<AskForPushToken>().levelManager = levelManager;

			var solutionButton = hint.gameObject.AddComponent<SolutionButton>();
			solutionButton.button = hint;
			solutionButton.levelSolutionPlayer = solutionPlayer;
			solutionButton.levelManager = levelManager;
			solutionButton.needAnHintCanvasGroup = needAHint;
			// The installer is given the hint button's SolutionButton, the confirmation popup, the
			// touch generator, the tip renderer and the buy button.
			var installer = game.AddComponent<WatchAdRequirementInstaller>();
			installer.solutionButton = solutionButton;
			installer.watchAdConfirmationRenderer = confirmation;
			installer.touchInputGenerator = touch;
			installer.tipRenderer = tipRenderer;
			installer.buyHintPackButton = buyHintPack;

			// The paywall sets the level's wait hook in its Start, so it comes before the level scene.
			var paywallBlocker = game.AddComponent<ProgressPaywallBlocker>();
			var levelScene = game.AddComponent<PlayCampaignLevelScene>();
			// The blocker gets the level scene and the paywall renderer and buttons built above.
			paywallBlocker.playLevelScene = levelScene;
			paywallBlocker.progressPaywallBlockerRenderer = paywallRenderer;
			paywallBlocker.showVideoAdButton = watchAd;
			paywallBlocker.buyFullGameButton = buyFullGame;
			paywallBlocker.restorePurchasesButton = restore;
			paywallBlocker.buyFullGamePriceText = fullGamePrice;
			paywallBlocker.levelManager = levelManager;
			levelScene.levelManager = levelManager;
			levelScene.gridRenderer = gridRenderer;
			levelScene.loopController = playLoop;
			levelScene.cameraAnimator = cameraAnimator;
			levelScene.levelSolutionTracker = tracker;
			levelScene.levelSolutionSerializer = solutionSerializer;
			levelScene.uiRenderer = uiRenderer;

			googleAnalyticsManager.googleAnalytics = googleAnalytics;
			googleAnalyticsManager.levelManager = levelManager;
			googleAnalyticsManager.solutionTracker = tracker;
			googleAnalyticsManager.solutionButton = solutionButton;
			// The purchaser comes from a static instance rather than from an object in this scene.
			// The only Purchaser this file creates is on the title scene's Purchaser object.
			googleAnalyticsManager.purchaser = Purchaser.Instance;
			googleAnalyticsManager.paywallBlocker = paywallBlocker;

			// The buttons' own behaviours come last, after the installer has taken over the hint button.
			var homeButton = home.gameObject.AddComponent<HomeButton>();
			homeButton.button = home;
			homeButton.uiRenderer = uiRenderer;
			// Replay gets only its button; Home also gets the UI renderer.
			replay.gameObject.AddComponent<ReplayLevelButton>().button = replay;
			var toggleSound = sound.gameObject.AddComponent<ToggleSoundButton>();
			toggleSound.button = sound;
			toggleSound.buttonImage = soundImage;
			toggleSound.noSoundOverrideSprite = Blank("no_sound");
			// The toggle gets the same mixer as every audio source, so muting through it covers
			// all of them.
			toggleSound.audioMixer = mixerGroup.audioMixer;

			// These eleven buttons share the click sound, tracking and colour feedback. The
			// title's Play button is not among them.
			Button[] buttons = { replay, hint, home, sound, yes, no, buyHintPack, watchAd, buyFullGame, restore, playNext };
			var clickSound = Object("ButtonSound").AddComponent<PlayAudioOnButtonClick>();
			clickSound.buttons = buttons;
			clickSound.audioSource = Sound("ClickSound", "button_click");
			foreach (Button button in buttons)
			{
				// Each tracker's event label is the button's object name, such as "Replay", the
				// same name Session's click command uses.
				var clickTracker = button.gameObject.AddComponent<ButtonClickTracker>();
				clickTracker.EventLabel = button.name;
				clickTracker.googleAnalytics = googleAnalyticsManager;
				var transition = button.gameObject.AddComponent<ColorTransitionOnPointerDown>();
				// On pointer down, each button's own Image shifts to grey (0.7, 0.7, 0.7) over a
				// time of 0.3.
				transition.transitions = new[]
				{
					new GraphicColorTransition { graphic = button.GetComponent<Image>(), desiredColor = new Color(0.7f, 0.7f, 0.7f), time = 0.3f },
				};
			}
		}
	}
}
