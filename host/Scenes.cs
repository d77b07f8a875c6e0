// The scenes and prefabs, built in code as Unity's scene files would hold them: the objects, names,
// tags, components and field values that the scripts look up. Art is a blank placeholder: a sprite is
// its name, a sound a named clip.
using System.Reflection;
using UnityEngine;

static class Scenes
{
	const int BubbleLayer = 8;

	/// <summary>
	/// Engine.SceneBuilder calls this; the three game modes share one layout, and an unknown name
	/// returns false so that the Engine logs a load error.
	/// </summary>
	public static bool Build(string name)
	{
		Game.Print("scene " + name);
		switch (name)
		{
			case "Splash": Splash(); return true;
			case "LoadScene": Load(); return true;
			case "MainMenu": MainMenu(); return true;
			case "ArcadeScene":
			case "PuzzleScene":
			case "SurvivorScene": GameScene(); return true;
		}
		return false;
	}

	/// <summary>
	/// The position is local, so it is relative to the parent when one is given; z sets the depth
	/// in front of or behind the camera.
	/// </summary>
	static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel label = Go(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent, string sprite)
	{
		UISprite s = Go(name, parent).AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	/// <summary>
	/// The sprite is named after the button plus "Btn", so "Play" shows PlayBtn; a click on it
	/// makes UIButtonMessage send the function to the target with the button's object as its
	/// argument.
	/// </summary>
	static GameObject Button(string name, GameObject parent, GameObject target, string function)
	{
		GameObject go = Sprite(name, parent, name + "Btn").gameObject;
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		return go;
	}

	static UIImageButton ImageButton(string name, GameObject parent, GameObject target, string function)
	{
		UIImageButton button = Button(name, parent, target, function).AddComponent<UIImageButton>();
		// The image button swaps sprites on its own UISprite, the one Button added.
		button.target = button.GetComponent<UISprite>();
		return button;
	}

	static T Tk<T>(GameObject go, string sprite) where T : tk2dSprite
	{
		T s = go.AddComponent<T>();
		s.spriteId = s.GetSpriteIdByName(sprite);
		return s;
	}

	// Four frames a clip, named after it.
	static tk2dSpriteAnimation Animation(tk2dSprite names, params string[] clips)
	{
		// Sprite ids are looked up by the clip name plus the frame index, so "Standard" uses
		// Standard0 to Standard3; at 20 fps each clip lasts 0.2 s. Only the first clip can loop,
		// and only when it is Standard.
		tk2dSpriteAnimation anim = new tk2dSpriteAnimation { name = clips[0], clips = new tk2dSpriteAnimationClip[clips.Length] };
		for (int i = 0; i < clips.Length; i++)
		{
			var frames = new tk2dSpriteAnimationFrame[4];
			for (int f = 0; f < 4; f++) frames[f] = new tk2dSpriteAnimationFrame { spriteId = names.GetSpriteIdByName(clips[i] + f) };
			anim.clips[i] = new tk2dSpriteAnimationClip { name = clips[i], fps = 20, frames = frames, loop = i == 0 && clips[0] == "Standard" };
		}
		return anim;
	}

	static T Collider<T>(GameObject go, bool trigger, float w, float h) where T : Collider
	{
		T c = go.AddComponent<T>();
		c.isTrigger = trigger;
		// The box is 40 units deep; a sphere takes w as its radius and ignores h.
		if (c is BoxCollider) (c as BoxCollider).size = new Vector3(w, h, 40);
		else (c as SphereCollider).radius = w;
		return c;
	}

	// Camera, UI root and sound bank: in every scene.
	static GameObject Common(out SoundBank bank)
	{
		// The camera sits at the middle of the 640 x 960 screen; an orthographic size of 480 is
		// half the height, so the view spans y from 0 to 960.
		GameObject cam = Go("Main Camera", null, 320, 480, -100);
		// MainCamera is the tag Unity's Camera.main looks for.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographicSize = 480;
		cam.AddComponent<tk2dCamera>();
		bank = Go("SoundBank").AddComponent<SoundBank>();
		// Each public AudioClip field of SoundBank gets a clip named after the field, so every
		// sound the scripts play has a name to print.
		foreach (FieldInfo f in typeof(SoundBank).GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(bank, new AudioClip { name = f.Name });
		// The combo list gets seven clips, Combo2 to Combo8.
		for (int i = 2; i <= 8; i++) bank.listaCombos.Add(new AudioClip { name = "Combo" + i });
		GameObject root = Go("UI Root");
		root.AddComponent<AspectRatioFixer>();
		return root;
	}

	// The fade panel (off until the Director turns it on) and the fade prefabs that end with
	// EndedShow and EndedHide.
	static GameObject Fades(GameObject root, out GameObject fadeIn, out GameObject fadeOut)
	{
		GameObject panel = Go("FadePanel", root);
		panel.AddComponent<ActiveFade>();
		panel.SetActive(false);
		// FadeIn goes from clear to black and FadeOut from black to clear. The tween reports to
		// the fade's own object, where FadeController sits.
		fadeIn = Fade("FadeIn", 0, 1, "EndedShow");
		fadeOut = Fade("FadeOut", 1, 0, "EndedHide");
		return panel;
	}

	static GameObject Fade(string name, float from, float to, string finished)
	{
		UISprite black = Sprite(name, null, "Fade");
		black.alpha = from;
		TweenAlpha tween = black.gameObject.AddComponent<TweenAlpha>();
		tween.from = from;
		tween.to = to;
		// At the Engine's 60 frames a second, a fade takes 30 frames.
		tween.duration = 0.5f;
		tween.eventReceiver = black.gameObject;
		tween.callWhenFinished = finished;
		black.gameObject.AddComponent<FadeController>().Hide = to == 0;
		// As a prefab, the fade stays out of the scene; MainMenuManager's ShowFade and HideFade
		// put copies of it under FadePanel with NGUITools.AddChild.
		return Engine.Prefab(black.gameObject);
	}

	static GameObject SoundPrefab()
	{
		GameObject go = Go("SoundPrefab");
		go.AddComponent<DontDestroyOnLoad>();
		Go("MusicManager", go).AddComponent<AudioSource>();
		Go("SoundManager", go).AddComponent<AudioSource>();
		return Engine.Prefab(go);
	}

	// The music and effects buttons, with SoundButtons on an object that stays on.
	static void SoundButtonsFor(GameObject panel, GameObject root)
	{
		GameObject holder = Go("SoundButtons", root);
		SoundButtons buttons = holder.AddComponent<SoundButtons>();
		// Each call builds its own SoundPrefab, with a music and a sound AudioSource on two
		// children.
		buttons.SoundPrefab = SoundPrefab();
		// The buttons send their messages to the holder, which is parented to the root and not to
		// the panel, so hiding the panel does not switch SoundButtons off.
		buttons.MusicBtn = ImageButton("MusicBtn", panel, holder, "ActivateMusicVolume");
		buttons.SoundBtn = ImageButton("SoundBtn", panel, holder, "ActivateFXVolume");
	}

	static void Splash()
	{
		SoundBank bank;
		GameObject root = Common(out bank);
		SplashMenuManager director = Go("Director").AddComponent<SplashMenuManager>();
		director.SoundPrefab = SoundPrefab();
		// The out arguments write the fade prefabs straight into the director's fields.
		director.FadePanel = Fades(root, out director.FadeIn, out director.FadeOut);
		Sprite("Logo", root, "Splash");
		// The command "click Play" reaches GoMainMenu on the director through this button.
		Button("Play", root, director.gameObject, "GoMainMenu");
	}

	static void Load()
	{
		// The loading scene skips Common, so it has no camera, UI root or sound bank.
		Go("Loader").AddComponent<LoadManager>();
		Label("Loading", null, "LOADING...");
	}

	static void MainMenu()
	{
		SoundBank bank;
		GameObject root = Common(out bank);
		Go("Debug").AddComponent<DebugController>();
		GameObject directorGo = Go("Director");
		directorGo.AddComponent<PointsLoader>();
		MainMenuManager director = directorGo.AddComponent<MainMenuManager>();
		director.soundBank = bank;
		director.FadePanel = Fades(root, out director.FadeIn, out director.FadeOut);

		director.MainPanel = Go("MainPanel", root);
		// The buttons Arcade, Puzzle and Survivor send GoArcade, GoPuzzle and GoSurvivor to
		// MainMenuManager.
		foreach (string mode in new[] { "Arcade", "Puzzle", "Survivor" }) Button(mode, director.MainPanel, directorGo, "Go" + mode);
		SoundButtonsFor(director.MainPanel, root);

		director.WorldsPanel = Go("WorldsPanel", root);
		// Three world cards, World_1 to World_3; the card for i carries WorldTypes value i - 1, so
		// World_1 has 0.
		for (int i = 1; i <= 3; i++)
		{
			GameObject world = Sprite("World_" + i, director.WorldsPanel, "WorldBtn" + i).gameObject;
			world.AddComponent<UIButton>().tweenTarget = world;
			BotonSelectWorld select = world.AddComponent<BotonSelectWorld>();
			select.world = (Structs.WorldTypes)(i - 1);
			select.menuManager = director;
			select.LabelDiamantes = Label("Diamantes_" + i, world, "");
		}
		// The worlds and levels panels each get an object named Back; ShowPanel keeps at most one
		// of the two panels active.
		Button("Back", director.WorldsPanel, directorGo, "GoBack");

		director.LevelsPanel = Go("LevelsPanel", root);
		director.BackgndSelectPuzzle = Go("BackgndSelectPuzzle", director.LevelsPanel).AddComponent<UITexture>();
		director.BackPuzzleBones = new Texture { name = "BackPuzzleBones" };
		director.BackPuzzleForest = new Texture { name = "BackPuzzleForest" };
		director.BackPuzzleNova = new Texture { name = "BackPuzzleNova" };
		Button("Back", director.LevelsPanel, directorGo, "GoBack");

		// The grids scroll under a viewport camera set by its two corners.
		GameObject view = Go("GridCamera", director.LevelsPanel, 320, 480, -100);
		UIViewport viewport = view.AddComponent<UIViewport>();
		view.AddComponent<Camera>();
		// The corners enclose a 560 x 700 area, from x 40 to 600 and from y 160 to 860.
		viewport.topLeft = Go("TopLeft", director.LevelsPanel, 40, 860).transform;
		viewport.bottomRight = Go("BottomRight", director.LevelsPanel, 600, 160).transform;
		viewport.fullSize = 480;

		LevelScrollController scroll = Go("LevelScroll", director.LevelsPanel).AddComponent<LevelScrollController>();
		director.LevelScroll = scroll;
		scroll.MainMenu = director;
		// ShowPanel activates at most one grid and fills it with cells the first time it has no
		// children.
		scroll.GridArcade = Go("GridArcade", director.LevelsPanel);
		scroll.GridBone = Go("GridBone", director.LevelsPanel);
		scroll.GridForest = Go("GridForest", director.LevelsPanel);
		scroll.GridNova = Go("GridNova", director.LevelsPanel);
		// The cell prefab is saved inactive; MountLevels turns each cell on once it is named.
		GameObject cell = Go("ScrollItem");
		LevelScrollItem item = cell.AddComponent<LevelScrollItem>();
		item.Background = cell.AddComponent<UISprite>();
		item.Background.spriteName = "cuadradonivel";
		item.Nivel = cell.AddComponent<UILabel>();
		// No target is set here; with none, UIButtonMessage sends GoLevel to the cell's own
		// object.
		cell.AddComponent<UIButtonMessage>().functionName = "GoLevel";
		cell.SetActive(false);
		scroll.ScrollItem = Engine.Prefab(cell);
	}

	static GameObject BubblePrefab()
	{
		GameObject go = Go("Bubble");
		go.layer = BubbleLayer;
		tk2dSprite sprite = Tk<tk2dSprite>(go, "Ball_1");
		Collider<SphereCollider>(go, false, Constants.RADIUS_BUBBLE, 0);
		Rigidbody body = go.AddComponent<Rigidbody>();
		// Kinematic and without gravity, the bubble is moved only by scripts and is not pulled by
		// the -2000 gravity.
		body.isKinematic = true;
		body.useGravity = false;
		Bubble bubble = go.AddComponent<Bubble>();
		bubble.Layer = 1 << BubbleLayer;
		// The clips use the sprites BurstBall0 to 3 and BallArcoiris0 to 3; neither loops, because
		// the first clip is not Standard.
		bubble.animationSprite = Animation(sprite, "BurstBall", "BallArcoiris");
		return Engine.Prefab(go);
	}

	// Fire and the side bombs: triggers that burn what they touch.
	static GameObject BallPrefab(string name, string sprite)
	{
		GameObject go = Go(name);
		Tk<tk2dSprite>(go, sprite);
		// The radius is the same as a bubble's.
		Collider<SphereCollider>(go, true, Constants.RADIUS_BUBBLE, 0);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		go.AddComponent<AudioSource>();
		go.AddComponent<BallFire>();
		return Engine.Prefab(go);
	}

	/// <summary>
	/// Each result screen gets Home and TryAgain buttons sending GoHome and GoTryAgain; the new
	/// panel object is also returned through panel, so callers can add more buttons to it.
	/// </summary>
	static T Panel<T>(string name, GameObject root, GameObject director, out GameObject panel) where T : MonoBehaviour
	{
		panel = Go(name, root);
		Button("Home", panel, director, "GoHome");
		Button("TryAgain", panel, director, "GoTryAgain");
		T screen = panel.AddComponent<T>();
		// The result screens' sprites and labels, named as their fields.
		foreach (FieldInfo f in typeof(T).GetFields())
			if (f.FieldType == typeof(UISprite)) f.SetValue(screen, Sprite(f.Name, panel, f.Name));
			else if (f.FieldType == typeof(UILabel) && typeof(T) != typeof(PantallaPause)) f.SetValue(screen, Label(f.Name, panel, ""));
		return screen;
	}

	static void GameScene()
	{
		SoundBank bank;
		GameObject root = Common(out bank);
		GameObject directorGo = Go("Director");
		GameplayManager game = directorGo.AddComponent<GameplayManager>();
		game.soundBank = bank;
		game.SoundPrefab = SoundPrefab();
		game.FadePanel = Fades(root, out game.FadeIn, out game.FadeOut);

		// The board fills the screen as a solid 640 x 960 box at depth -50, behind the striker at
		// -60.
		GameObject board = Go("Board", null, 320, 480, -50);
		board.AddComponent<BoardController>();
		Tk<tk2dSprite>(board, "BeachBG1");
		Collider<BoxCollider>(board, false, 640, 960);
		LevelController level = Go("Bubbles", null, 320, 0).AddComponent<LevelController>();
		level.BubblePrefab = BubblePrefab();

		GameObject strikerGo = Go("Striker", null, 320, 80, -60);
		Collider<BoxCollider>(strikerGo, false, 240, 110);
		StrikerController striker = strikerGo.AddComponent<StrikerController>();
		striker.BubblePrefab = level.BubblePrefab;
		striker.BubbleBombPrefab = BallPrefab("BubbleBomb", "Ball_Bomb");
		striker.EffectFirePrefab = BallPrefab("BallFire", "Ball_Fire");
		striker.currentBubblePosition = Go("CurrentPosition", strikerGo, 0, 0, 60).transform;
		// The next bubble waits 90 right of and 20 below the current one, and both sit 60 in front
		// of the striker.
		striker.nextBubblePosition = Go("NextPosition", strikerGo, 90, -20, 60).transform;

		GameObject line = Go("ThresoldLine", null, 320, 200);
		// The line is a thin trigger at y 200; its sprite's alpha 0 keeps look from listing it,
		// since look prints tk2d sprites only when alpha is above zero.
		Collider<BoxCollider>(line, true, 640, 4);
		Tk<tk2dAnimatedSprite>(line, "Pajarillos").color = new Color(1, 1, 1, 0);
		GameObject top = Go("TopBox", null, 320, 935);
		// The top barrier spans y 925 to 945.
		Collider<BoxCollider>(top, false, 640, 20);
		Tk<tk2dSprite>(top, "BarreraArcade");
		// The walls span x -5 to 45 and 595 to 645 and are 2000 tall, which leaves 550 units of
		// play between them.
		Collider<BoxCollider>(Go("Left", null, 20, 480), false, 50, 2000);
		Collider<BoxCollider>(Go("Right", null, 620, 480), false, 50, 2000);
		// This trigger spans y -200 to -100, below the screen's bottom edge at 0.
		Collider<BoxCollider>(Go("Down", null, 320, -150), true, 2000, 100);

		game.Bordes = Tk<tk2dSprite>(Go("Bordes", null, 320, 480, -1), "InterfazArcade");
		Tk<tk2dSprite>(Go("Tapadera", board), "NubePuzzle").gameObject.AddComponent<Tapadera>();
		GameObject mascot = Go("Personaje", null, 100, 80, -1);
		tk2dAnimatedSprite clips = Tk<tk2dAnimatedSprite>(mascot, "Standard0");
		clips.anim = Animation(clips, "Standard", "Triste", "Alegre", "RompeBolas");
		// Clip index 3 is RompeBolas, and its last frame carries the event PonerEnStandard.
		clips.anim.clips[3].frames[3].eventInfo = "PonerEnStandard";
		game.Personaje = mascot.AddComponent<Personaje>();

		game.PauseBtn = ImageButton("PauseBtn", root, directorGo, "ActivatePause");
		Label("LabelTexto", root, "Score").gameObject.AddComponent<LabelTexto>();
		game.txtPoints = Label("Points", root, "0");
		game.txtShots = Label("Shots", root, "0");
		game.txtSwaps = Label("Swaps", root, "");
		game.LabelTest = Label("LabelTest", root, "");
		game.BarraProgreso = Go("BarraProgreso", root).AddComponent<UISlider>();
		game.PosRect1 = Go("PosRect1", root);
		game.PosRect2 = Go("PosRect2", root);
		game.PosRect3 = Go("PosRect3", root);
		game.RectDiamantes = Go("RectDiamantes", root);
		game.PointsPanel = Go("PointsPanel", root);
		game.PointsPanel.AddComponent<UIPanel>();
		game.SpriteCheckpoint = Sprite("Checkpoint", root, "checkpoint");
		// The checkpoint sprite starts at alpha 0, so look does not list it.
		game.SpriteCheckpoint.alpha = 0;
		GameObject points = Go("LabelPuntos");
		points.AddComponent<UILabel>();
		points.AddComponent<UIAnchor>();
		points.AddComponent<LabelPoint>();
		game.LabelPuntos = Engine.Prefab(points);

		GameObject panel;
		// The chained assignment stores the victory screen in both game.VictoryPanel and win;
		// panel now holds its object for the Next button.
		PantallaVictoria win = game.VictoryPanel = Panel<PantallaVictoria>("VictoryPanel", root, directorGo, out panel);
		win.ButtonNext = Button("Next", panel, directorGo, "GoNext");
		game.LosePanel = Panel<PantallaDerrota>("LosePanel", root, directorGo, out panel);
		// Panel has just been reassigned to the lose panel, so ResetCheck is added there, but it
		// is stored on the game and not on PantallaDerrota.
		game.ButtonResetCheck = Button("ResetCheck", panel, directorGo, "GoTryAgainReset");
		PantallaPause pause = game.PausePanel = Panel<PantallaPause>("PausePanel", root, directorGo, out panel);
		pause.LabelTexto = Label("PauseTexto", panel, "");
		pause.LabelScore = Label("PauseScore", panel, "");
		// This adds a second SoundButtons holder under the root, for the pause panel's music and
		// effects buttons.
		SoundButtonsFor(panel, root);

		GameObject debug = Go("DebugPanel", root);
		Label("DebugText", debug, "Debug");
		// DebugController writes to the UITextList on DebugPanel.
		Go("Debug").AddComponent<DebugController>().textList = debug.AddComponent<UITextList>();
	}
}
