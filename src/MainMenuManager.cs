using UnityEngine;
using Structs;

/// <summary>
/// The main menu's Director: the mode buttons, the Puzzle worlds and the level grids. Every change of
/// panel goes through a fade; FadeCompleted shows the panel of gameManager.menuState or, with Play,
/// starts the game through LoadScene.
/// </summary>
public class MainMenuManager : MonoBehaviour {

	public GameObject FadePanel;
	public GameObject FadeIn;
	public GameObject FadeOut;

	public SoundBank soundBank;

	public GameObject MainPanel;
	public GameObject WorldsPanel;
	public GameObject LevelsPanel;
	public LevelScrollController LevelScroll;

	public UITexture BackgndSelectPuzzle;
	public Texture BackPuzzleBones;
	public Texture BackPuzzleForest;
	public Texture BackPuzzleNova;

	private GameManager gameManager;

	void Start() {
		gameManager = GameManager.Instance;

		FadePanel.gameObject.SetActive(true);

		// After the splash the state is still SplashMenu; GoHome leaves MainMenu.
		if (gameManager.menuState == MenuState.SplashMenu) {
			gameManager.menuState = MenuState.MainMenu;
		}
		ShowPanel();
	}

	private void GoArcade() {
		PlayBoton();
		gameManager.ActualMode = ModeTypes.Arcade;
		gameManager.listActual = gameManager.listPuntosArcade;
		gameManager.menuState = MenuState.ArcadeMode_Level;
		ShowFade();
	}

	private void GoPuzzle() {
		PlayBoton();
		gameManager.ActualMode = ModeTypes.Puzzle;
		gameManager.menuState = MenuState.PuzzleMode_World;
		ShowFade();
	}

	private void GoSurvivor() {
		PlayBoton();
		gameManager.ActualMode = ModeTypes.Survivor;
		gameManager.menuState = MenuState.Play;
		ShowFade();
	}

	/// <summary>
	/// A level cell's message; the cell named "N" is level N. A locked level, by the rule
	/// LevelScrollItem draws its padlock by, does nothing.
	/// </summary>
	private void GoLevel(GameObject cell) {
		int id = int.Parse(cell.name) - 1;
		if (id != 0 && !gameManager.listActual[id].IsActivo && !gameManager.listActual[id - 1].IsFinalizado) {
			return;
		}
		PlayBoton();
		gameManager.ActualLevel = id + 1;
		gameManager.menuState = MenuState.Play;
		ShowFade();
	}

	private void GoBack() {
		PlayBoton();
		if (gameManager.menuState == MenuState.PuzzleMode_Level) {
			gameManager.menuState = MenuState.PuzzleMode_World;
		} else {
			gameManager.menuState = MenuState.MainMenu;
		}
		ShowFade();
	}

	private void PlayBoton() {
		if (gameManager.SoundActivated) {
			NGUITools.PlaySound(soundBank.Boton, .8f);
		}
	}

	/// <summary>
	/// Each grid is filled once, when it is first shown.
	/// </summary>
	private void ShowPanel() {
		bool levels = gameManager.menuState == MenuState.ArcadeMode_Level || gameManager.menuState == MenuState.PuzzleMode_Level;
		bool puzzleLevels = gameManager.menuState == MenuState.PuzzleMode_Level;

		MainPanel.SetActive(gameManager.menuState == MenuState.MainMenu);
		WorldsPanel.SetActive(gameManager.menuState == MenuState.PuzzleMode_World);
		LevelsPanel.SetActive(levels);
		BackgndSelectPuzzle.gameObject.SetActive(puzzleLevels);

		ShowGrid(LevelScroll.GridArcade, gameManager.menuState == MenuState.ArcadeMode_Level, Constants.ARCADE_LEVELS);
		ShowGrid(LevelScroll.GridBone, puzzleLevels && gameManager.ActualWorld == WorldTypes.BoneGraveyard, Constants.PUZZLE_LEVELS_WORLD);
		ShowGrid(LevelScroll.GridForest, puzzleLevels && gameManager.ActualWorld == WorldTypes.MagicForest, Constants.PUZZLE_LEVELS_WORLD);
		ShowGrid(LevelScroll.GridNova, puzzleLevels && gameManager.ActualWorld == WorldTypes.Supernova, Constants.PUZZLE_LEVELS_WORLD);
	}

	private void ShowGrid(GameObject grid, bool show, int levels) {
		grid.SetActive(show);
		if (show && grid.transform.childCount == 0) {
			LevelScroll.MountLevels(levels, LevelScroll.ScrollItem, grid);
		}
	}

	private void FadeCompleted() {
		if (gameManager.menuState == MenuState.Play) {
			gameManager.SceneToLoad = gameManager.ActualMode.ToString() + "Scene";
			Application.LoadLevel("LoadScene");
		} else {
			ShowPanel();
			HideFade();
		}
	}

	private void HideFade() {
		NGUITools.AddChild(FadePanel, FadeOut);
	}

	public void ShowFade() {
		NGUITools.AddChild(FadePanel, FadeIn);
	}
}
