/*
 * Runs one play scene. On start it registers itself with the GameManager singleton, finds the
 * level, board and striker controllers by object name, sets up the mode-specific UI and
 * initializes the controllers. Each frame it handles the back key, advances timers and maps the
 * Arcade score or the Puzzle shot count onto the progress bar against two thresholds. GameOver and
 * GameFinished end play once, filling the lose or victory panel, saving bests and checkpoints to
 * PlayerPrefs and posting leaderboard scores. The Go methods record a state, set the scene to load
 * and start a fade; FadeCompleted then loads the loading scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Structs;

public class GameplayManager : MonoBehaviour
{
    public GameObject SoundPrefab;
    public GameObject FadePanel;
    public GameObject FadeIn;
    public GameObject FadeOut;

    public GameObject LabelPuntos;
    public PantallaVictoria VictoryPanel;
    public PantallaDerrota LosePanel;
    public PantallaPause PausePanel;

    public GameObject PointsPanel;
    public UIImageButton PauseBtn;

    public tk2dSprite Bordes;
    public UILabel txtPoints;
    public UILabel txtShots;
    public UILabel txtSwaps;

    public Personaje Personaje;
    public int puntosInicialesCombo = 10;
    public int puntosInicialesDestruidas = 10;
    public int comboActual = 1;

    /// <summary>
    /// BallFire reads and sets this when a bomb ends: a value of 1 makes the ending bomb stop its
    /// sound, and any other value is set to 1. No code in this class changes it.
    /// </summary>
    public int BombasVivas;

    private GameManager gameManager;
    public SoundBank soundBank;
    private LevelController levelController;
    private BoardController boardController;
    private StrikerController strikerController;

    public UILabel LabelTest;
    public GameObject ButtonResetCheck;

    /// <summary>
    /// Records which exit the player chose. Each Go method checks it so that repeated presses start
    /// only one fade, and FadeCompleted switches on it.
    /// </summary>
    private GameplayState gameplayState;

    /// <summary>
    /// GameOver or GameFinished sets this once. It blocks a second end screen and stops pausing
    /// after play has ended.
    /// </summary>
    private bool isGameFinish;

    public int puntosPorBolaAdicional;
    /// <summary>
    /// Arcade score. The progress bar, the diamonds and the saved best compare it with the level's
    /// PuntosD2 and PuntosD3.
    /// </summary>
    public int puntosLevel;
    /// <summary>
    /// Puzzle shot count, where fewer is better, so the thresholds act as upper limits.
    /// </summary>
    public int numShotsInPuzzle;
    public UISlider BarraProgreso;
    public GameObject PosRect1;
    public GameObject PosRect2;
    public GameObject PosRect3;
    public GameObject RectDiamantes;
	public UISprite SpriteCheckpoint;
	// Use this for initialization
	void Start () 
    {
        // Registers itself first, so that other scripts such as BallFire can reach this manager
        // and its controllers through GameManager.Instance.
        gameManager = GameManager.Instance;
        gameManager.GameplayManager = this;

        // The fade panel starts active and the lose, victory and pause panels start hidden, so no
        // result screen shows when the scene opens.
        FadePanel.gameObject.SetActive(true);
        VictoryPanel.gameObject.SetActive(false);
        LosePanel.gameObject.SetActive(false);
        PausePanel.gameObject.SetActive(false);  

       
		// Resets the counter that Update grows every frame and unpauses the game.
		gameManager.tiempoEntreMuertes = 0;
        gameManager.Pause = false;

        // Must run before the Initialize calls and CheckBackground, which use the controllers it
        // looks up.
        SetComponents();

        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the old banner is removed and a new one is created, and an ad click
            // pauses play through adWasClickedEvent.
            MoPubAndroid.destroyBanner();
            // Subscribed on every scene start and taken off in OnDestroy, so only the running game
            // hears the click.
            MoPubAndroidManager.onAdClickedEvent += adWasClickedEvent;
            MoPubAndroid.createBanner(Constants._bannerAdUnitIdMovil, MoPubAdPlacement.MoPubAdPlacementBottomCenter);
        }

        // The achievement flags and the bird timer restart at zero for each play. BallFire sets
        // the flags when a fire or bomb shot hits a bubble.
        LogrosManager.IsUsadoFuego = false;
        LogrosManager.IsUsadoBomba = false;
        LogrosManager.TiempoPajarillos = 0;

        // The Arcade bar starts empty and fills with score, and the Puzzle bar starts full and
        // drains with shots. Other modes hide the bar and show the checkpoint reset button
        // instead.
        if (gameManager.ActualMode == ModeTypes.Arcade)
        {
            BarraProgreso.gameObject.SetActive(true);
            BarraProgreso.sliderValue = 0;

            ButtonResetCheck.SetActive(false);
        }
        else if (gameManager.ActualMode == ModeTypes.Puzzle)
        {
            BarraProgreso.gameObject.SetActive(true);
            BarraProgreso.sliderValue = 1;

            ButtonResetCheck.SetActive(false);
        }
        else
        {
            BarraProgreso.gameObject.SetActive(false);

            ButtonResetCheck.SetActive(true);
        }
               
        // Initializes the board, then the level, then the striker. The striker's Initialize is a
        // coroutine, so it can keep running over later frames after Start returns.
        boardController.Initialize();
        levelController.Initialize();
        StartCoroutine(strikerController.Initialize());

        CheckBackground();
        CheckPauseButton();

    }

    // Update is called once per frame
    void Update() 
    {
        //Botón back en android
        if (Input.GetKeyDown(KeyCode.Escape))
            ActivatePause();

        gameManager.tiempoEntreMuertes += Time.deltaTime;
        
        // Bird time only accumulates in Survivor while the board reports IsPajaritos, and the bird
        // achievements are checked on every such frame.
        if(boardController.IsPajaritos && gameManager.ActualMode == ModeTypes.Survivor)
        {
            LogrosManager.TiempoPajarillos += Time.deltaTime;
            LogrosManager.ComprobarLogrosPajarillos();
        }

        if (gameManager.ActualMode != ModeTypes.Survivor)
        {
            // ActualLevel is one-based, so level 1 reads index 0. GameFinished shows the second
            // and third diamonds against PuntosD2 and PuntosD3.
            int limiteL2 = gameManager.listActual[gameManager.ActualLevel - 1].PuntosD2;
            int limiteL3 = gameManager.listActual[gameManager.ActualLevel - 1].PuntosD3;

            if (gameManager.ActualMode == ModeTypes.Arcade)
            {
                // Trace with PuntosD2 at 1000 and PuntosD3 at 2000: 500 points gives 0.25, 1500
                // points gives 0.5 + 500*0.5/1000 = 0.75, and 2000 or more gives 1.
                if (puntosLevel >= limiteL3)
                    BarraProgreso.sliderValue = 1;
                else if (puntosLevel >= limiteL2)
                    BarraProgreso.sliderValue = .5f + ((puntosLevel - limiteL2) * .5f) / (limiteL3 - limiteL2);
                else
                    BarraProgreso.sliderValue = (puntosLevel * .5f) / limiteL2;
            }
            else if (gameManager.ActualMode == ModeTypes.Puzzle)
            {
                // Trace with PuntosD3 at 10 shots and PuntosD2 at 20: 6 shots gives 1 - 0.3 = 0.7,
                // 15 shots gives 0.5 - 5*0.5/10 = 0.25, and more than 20 gives 0.
                if (numShotsInPuzzle <= limiteL3)
                    BarraProgreso.sliderValue = (1 - (numShotsInPuzzle * .5f) / limiteL3);
                else if (numShotsInPuzzle <= limiteL2)
                    BarraProgreso.sliderValue = (.5f - (numShotsInPuzzle - limiteL3) * .5f / (limiteL2 - limiteL3));
                else
                    BarraProgreso.sliderValue = 0;
            }
        }
              
    }  

    /// <summary>
    /// Pauses only while play is running and not already paused, so an ad click never unpauses the
    /// game.
    /// </summary>
    private void adWasClickedEvent(){
        if (!gameManager.Pause && !isGameFinish)
            ActivatePause();
    }

    void OnDestroy()
    {
        // Removes the handler added in Start, so a destroyed scene's manager no longer receives ad
        // clicks.
        MoPubAndroidManager.onAdClickedEvent -= adWasClickedEvent;
    }
    
    private void SetComponents()
    {
        // Looks components up by object name and type name. The sound bank is only searched for
        // when none was assigned on this component.
        if (soundBank == null)
            soundBank = (GameObject.Find("SoundBank").GetComponent("SoundBank")) as SoundBank;
        levelController = GameObject.Find("Bubbles").GetComponent("LevelController") as LevelController;
        boardController = GameObject.Find("Board").GetComponent("BoardController") as BoardController;
        strikerController = GameObject.Find("Striker").GetComponent("StrikerController") as StrikerController;
    }

    private void CheckBackground()
    {
        tk2dSprite backgroundSprite = boardController.gameObject.GetComponent<tk2dSprite>();
        tk2dSprite BarreraSuperior = boardController.TopBox.gameObject.GetComponent<tk2dSprite>();

        string baseBackground = string.Empty;

        if (gameManager.ActualMode == ModeTypes.Arcade)
        {
            baseBackground = "BeachBG";
            BarreraSuperior.spriteId = BarreraSuperior.GetSpriteIdByName("BarreraArcade");
            Bordes.spriteId = Bordes.GetSpriteIdByName("InterfazArcade");
        }
        else if(gameManager.ActualMode == ModeTypes.Puzzle && gameManager.ActualWorld == WorldTypes.BoneGraveyard)
        {
            BarreraSuperior.spriteId = BarreraSuperior.GetSpriteIdByName("BarreraPuzzle1");
            baseBackground = "BonesBG";
            Bordes.spriteId = Bordes.GetSpriteIdByName("InterfazBones");
        }
        else if(gameManager.ActualMode == ModeTypes.Puzzle && gameManager.ActualWorld == WorldTypes.MagicForest)
        {
            BarreraSuperior.spriteId = BarreraSuperior.GetSpriteIdByName("BarreraPuzzle2");
            baseBackground = "ForestBG";
            Bordes.spriteId = Bordes.GetSpriteIdByName("InterfazForest");
        }
        else if(gameManager.ActualMode == ModeTypes.Puzzle && gameManager.ActualWorld == WorldTypes.Supernova)
        {
            BarreraSuperior.spriteId = BarreraSuperior.GetSpriteIdByName("BarreraPuzzle3");
            baseBackground = "SpaceBG";
            Bordes.spriteId = Bordes.GetSpriteIdByName("InterfazNova");
        }
        else if (gameManager.ActualMode == ModeTypes.Survivor)
        {
            BarreraSuperior.spriteId = BarreraSuperior.GetSpriteIdByName("BarreraPuzzle3");
            baseBackground = "MarsBG";
            Bordes.spriteId = Bordes.GetSpriteIdByName("InterfazSurvivor");
        }

        if (gameManager.ActualMode != ModeTypes.Survivor)
        {
            // Backgrounds outside Survivor come in three level bands. For example, Arcade level 40
            // gives BeachBG2 and level 67 gives BeachBG3.
            if (gameManager.ActualLevel <= 33)
                baseBackground = baseBackground + "1";
            else if (gameManager.ActualLevel <= 66)
                baseBackground = baseBackground + "2";
            else
                baseBackground = baseBackground + "3";
        }

        backgroundSprite.spriteId = backgroundSprite.GetSpriteIdByName(baseBackground);
    }

    private void CheckPauseButton()
    {
        // Swaps the normal and hover sprites so that the button's look shows whether the game is
        // paused.
        if (gameManager.Pause)
        {
            PauseBtn.normalSprite = "PauseBtn_on";
            PauseBtn.hoverSprite = "PauseBtn";
            PauseBtn.pressedSprite = "PauseBtn";
            PauseBtn.target.spriteName = "PauseBtn_on";
        }
        else
        {
            PauseBtn.normalSprite = "PauseBtn";
            PauseBtn.hoverSprite = "PauseBtn_on";
            PauseBtn.pressedSprite = "PauseBtn_on";
            PauseBtn.target.spriteName = "PauseBtn";
        }
    }

    private void ActivatePause()
    {
        if (gameManager.SoundActivated)
            NGUITools.PlaySound(soundBank.Boton, .8f);

        // Toggles pause only while play is running. After the game ends, a press still plays the
        // click and refreshes the button but changes nothing else.
        if (gameManager.Pause && !isGameFinish)
        {
            gameManager.Pause = false;
            PausePanel.gameObject.SetActive(false);
        }
        else if (!isGameFinish)
        {
            gameManager.Pause = true;
            // The pause panel shows the score in Arcade, the shot count in Puzzle and the survivor
            // level in any other mode.
            if (gameManager.ActualMode == ModeTypes.Arcade)
            {
            	PausePanel.LabelTexto.text = "SCORE:";
				PausePanel.LabelScore.text = puntosLevel.ToString();
            }
			else if (gameManager.ActualMode == ModeTypes.Puzzle)
			{
				PausePanel.LabelTexto.text = "SHOTS:";
				PausePanel.LabelScore.text = numShotsInPuzzle.ToString();
            }
            else 
            {
                PausePanel.LabelTexto.text = "LEVEL:";
                PausePanel.LabelScore.text = levelController.NivelSurvivor.ToString();
            }

            PausePanel.gameObject.SetActive(true);
        }
        CheckPauseButton();
    }

    private void GoHome()
    {
        if (gameManager.SoundActivated)
            NGUITools.PlaySound(soundBank.Boton, .8f);

        // Because of the state guard, a second press during the fade only plays the click.
        if (gameplayState != GameplayState.MainMenu)
        {
            gameManager.entrarMain = true;
            gameplayState = GameplayState.MainMenu;
            gameManager.menuState = MenuState.MainMenu;
            gameManager.SceneToLoad = "MainMenu";

            ShowFade();
        }
    }

    private void GoNext()
    {
        if (gameManager.SoundActivated)
            NGUITools.PlaySound(soundBank.Boton, .8f);

        if (gameplayState != GameplayState.NextLevel)
        {
            gameplayState = GameplayState.NextLevel;
            // Next level and retry both reload the current scene name. For next level, ActualLevel
            // is increased first.
            gameManager.SceneToLoad = Application.loadedLevelName;
            gameManager.ActualLevel++;

            ShowFade();
        }
    }

    private void GoTryAgain()
    {
        if (gameManager.SoundActivated)
            NGUITools.PlaySound(soundBank.Boton, .8f);

        if (gameplayState != GameplayState.TryAgain)
        {
            gameplayState = GameplayState.TryAgain;
            gameManager.SceneToLoad = Application.loadedLevelName;

            ShowFade();
        }

    }

    private void GoTryAgainReset()
    {
        // Resets the survivor checkpoint to level 1, both in memory and in saved preferences. This
        // happens even when a retry is already under way.
        gameManager.CheckpointLevelSurvivor = 1;
        PlayerPrefs.SetInt("CHECKPOINT_LEVEL", 1);

		if (gameManager.SoundActivated)
			NGUITools.PlaySound(soundBank.Boton, .8f);
        
		if (gameplayState != GameplayState.TryAgain)
        {
            gameplayState = GameplayState.TryAgain;
            gameManager.SceneToLoad = Application.loadedLevelName;

            ShowFade();
        }
        
    }

    private void FadeCompleted()
    {
        // Every exit loads LoadScene, and the real destination was stored in SceneToLoad by the Go
        // method. Any other state loads nothing.
        switch (gameplayState)
        {
            case GameplayState.MainMenu:
                Application.LoadLevel("LoadScene");
                break;

            case GameplayState.NextLevel:
                Application.LoadLevel("LoadScene");
                break;

            case GameplayState.TryAgain:
                Application.LoadLevel("LoadScene");
                break;
        }
    }

    private void HideFade()
    {
        // Each fade call adds a new instance of the fade prefab as a child of FadePanel.
        NGUITools.AddChild(FadePanel, FadeOut);
    }

    private void ShowFade()
    {
        NGUITools.AddChild(FadePanel, FadeIn);
    }

    public void GameOver()
    {
        // Acts only on the first call. Later calls, and calls after a win, do nothing because
        // isGameFinish is already set.
        if (!isGameFinish && LosePanel != null)
        {
            isGameFinish = true;

            levelController.PintarScore();

            if (gameManager.ActualMode == ModeTypes.Arcade)
            {
                LosePanel.TextoSuperior.spriteName = "failed!";
            	LosePanel.TipoPuntos.spriteName = "score0001";
                LosePanel.LabelScore.text = puntosLevel.ToString();
                LosePanel.LabelBest.text = (gameManager.listActual[(gameManager.ActualLevel - 1)].MejorPuntuacion).ToString();
            }
            else if(gameManager.ActualMode == ModeTypes.Puzzle)
            {
                LosePanel.TextoSuperior.spriteName = "failed!";
                LosePanel.TipoPuntos.spriteName = "shots";
                LosePanel.LabelScore.text = numShotsInPuzzle.ToString();
                LosePanel.LabelBest.text = (gameManager.listActual[(gameManager.ActualLevel - 1)].MejorPuntuacion).ToString();
            }
            else
            {
                // The survivor best level is only raised, never lowered, and is saved whenever it
                // is beaten.
                if (gameManager.BestLevelSurvivor < levelController.NivelSurvivor)
                {
                    gameManager.BestLevelSurvivor = levelController.NivelSurvivor;
                    PlayerPrefs.SetInt("SURVIVOR_BEST", levelController.NivelSurvivor);
                }

                // Submits the reached survivor level to the leaderboard on every survivor loss.
                SwarmLeaderboard.submitScore(11803, levelController.NivelSurvivor);

                // The checkpoint only moves up, and only at multiples of 10. Losing on level 23
                // with checkpoint 10 keeps 10, while losing on level 30 saves 30.
                if (gameManager.CheckpointLevelSurvivor < levelController.NivelSurvivor && levelController.NivelSurvivor % 10 == 0)
                {
                    gameManager.CheckpointLevelSurvivor = levelController.NivelSurvivor;
                    PlayerPrefs.SetInt("CHECKPOINT_LEVEL", levelController.NivelSurvivor);
                }

                LosePanel.TextoSuperior.spriteName = "survivor derrota";
                LosePanel.TipoPuntos.spriteName = "Level (survivo)";
                LosePanel.LabelScore.text = levelController.NivelSurvivor.ToString();
                LosePanel.LabelBest.text = gameManager.BestLevelSurvivor.ToString();
            }

			NGUITools.musicVolume = .1f;

			if (gameManager.SoundActivated)
				NGUITools.PlaySound(gameManager.GameplayManager.soundBank.Derrota, .8f);

			LosePanel.gameObject.SetActive(true);
			Personaje.ActivarDerrota();
        }
    }

	public void GameFinished()
	{
		if (!isGameFinish && VictoryPanel != null)
		{
			isGameFinish = true;
            LevelData levelFinished = gameManager.listActual[(gameManager.ActualLevel - 1)];

            if (gameManager.ActualMode == ModeTypes.Arcade)
            {
                // The Arcade best only rises. It is saved under a key made from the mode and the
                // zero-based level, for example Arcade_4_BEST for level 5.
                if (levelFinished.MejorPuntuacion < puntosLevel)
                {
                    levelFinished.MejorPuntuacion = puntosLevel;
                    PlayerPrefs.SetInt(gameManager.ActualMode.ToString() + "_" + (gameManager.ActualLevel - 1) + "_BEST", levelFinished.MejorPuntuacion);
                }                
            }
            else if (gameManager.ActualMode == ModeTypes.Puzzle)
            {
                // The Puzzle best is the lowest shot count, and a level not finished before takes
                // the current count whatever it is. The key uses the world name, for example
                // MagicForest_0_BEST for level 1.
                if (!levelFinished.IsFinalizado || levelFinished.MejorPuntuacion > numShotsInPuzzle)
                {
                    levelFinished.MejorPuntuacion = numShotsInPuzzle;
                    PlayerPrefs.SetInt(gameManager.ActualWorld.ToString() + "_" + (gameManager.ActualLevel - 1) + "_BEST", levelFinished.MejorPuntuacion);
                }
            }

			levelFinished.IsFinalizado = true;
			// LevelData is a value type, so the changed copy is written back into the list.
			gameManager.listActual[(gameManager.ActualLevel - 1)] = levelFinished;
            
            if (gameManager.ActualMode == ModeTypes.Arcade)
            {
                VictoryPanel.TipoPuntos.spriteName = "score0001";
                VictoryPanel.LabelScore.text = puntosLevel.ToString();
                VictoryPanel.LabelBest.text = levelFinished.MejorPuntuacion.ToString();
                VictoryPanel.Diamante1.gameObject.SetActive(true);
                // The first diamond always shows on a win. With thresholds of 1000 and 2000, a
                // score of 1500 shows two diamonds.
                VictoryPanel.Diamante2.gameObject.SetActive(puntosLevel >= levelFinished.PuntosD2);
                VictoryPanel.Diamante3.gameObject.SetActive(puntosLevel >= levelFinished.PuntosD3);
            }
            else if (gameManager.ActualMode == ModeTypes.Puzzle)
            {
                VictoryPanel.TipoPuntos.spriteName = "shots";
                VictoryPanel.LabelScore.text = numShotsInPuzzle.ToString();
                VictoryPanel.LabelBest.text = levelFinished.MejorPuntuacion.ToString();
                VictoryPanel.Diamante1.gameObject.SetActive(true);
                // Puzzle diamonds treat the thresholds as shot limits. With PuntosD2 at 20 and
                // PuntosD3 at 10, 12 shots shows two diamonds.
                VictoryPanel.Diamante2.gameObject.SetActive(numShotsInPuzzle <= levelFinished.PuntosD2);
                VictoryPanel.Diamante3.gameObject.SetActive(numShotsInPuzzle <= levelFinished.PuntosD3);
            }

			// The Next button shows only while ActualLevel is below 100.
			VictoryPanel.ButtonNext.SetActive(gameManager.ActualLevel < 100);
			
            LogrosManager.ComprobarLogrosFinPartida();
            LogrosManager.ComprobarLogrosPajarillos();

            // Runs after listActual was updated above, so the level just finished counts toward
            // the totals.
            SubirPuntuacionOnline();

			NGUITools.musicVolume = .1f;

			if (gameManager.SoundActivated)
				NGUITools.PlaySound(gameManager.GameplayManager.soundBank.Victoria, 1);

			
			VictoryPanel.gameObject.SetActive(true);
			Personaje.ActivarVictoria();
		}
	}

    private void SubirPuntuacionOnline()
    {
        int puntos = 0;
        // Submits a total only when every level in the current list is finished, and each branch
        // uses its own fixed leaderboard id.
        if(gameManager.ActualMode == ModeTypes.Arcade && TodosLevelsCompletados(gameManager.listActual, out puntos))
        {
            SwarmLeaderboard.submitScore(11795, puntos);
        }
        else if (gameManager.ActualWorld == WorldTypes.BoneGraveyard && TodosLevelsCompletados(gameManager.listActual, out puntos))
        {
            SwarmLeaderboard.submitScore(11797, puntos);
        }
        else if (gameManager.ActualWorld == WorldTypes.MagicForest && TodosLevelsCompletados(gameManager.listActual, out puntos))
        {
            SwarmLeaderboard.submitScore(11799, puntos);
        }
        else if (gameManager.ActualWorld == WorldTypes.Supernova && TodosLevelsCompletados(gameManager.listActual, out puntos))
        {
            SwarmLeaderboard.submitScore(11801, puntos);
        }

    }

    /// <summary>
    /// Sums MejorPuntuacion over every entry, finished or not, and returns false if any entry is
    /// unfinished. An empty list returns true with a total of 0.
    /// </summary>
    private bool TodosLevelsCompletados(List<LevelData> lista, out int puntos)
    {
        bool isCompleto = true;
        puntos = 0;
        for(int i=0; i< lista.Count;i++)
        {
            puntos += lista[i].MejorPuntuacion;
            if (!lista[i].IsFinalizado)
                isCompleto = false;
        }
        return isCompleto;
        
    }

    /// <summary>
    /// SetComponents fills these in Start, and other scripts reach them through
    /// GameManager.Instance.GameplayManager.
    /// </summary>
    public LevelController LevelController
    {
        get { return levelController; }
        set { levelController = value; }
    }

    public BoardController BoardController
    {
        get { return boardController; }
        set { boardController = value; }
    }

    public StrikerController StrikerController
    {
        get { return strikerController; }
        set { strikerController = value; }
    }

    public bool IsGameFinish
    {
        get { return isGameFinish; }
        set { isGameFinish = value; }
    }
}
