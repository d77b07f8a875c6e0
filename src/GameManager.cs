/*
 * Holds game-wide state in one ScriptableObject instance, created by the static constructor and
 * reached through Instance. That state covers mode, world, menu state, per-level score lists,
 * audio objects and settings. On creation it sets frame rate and orientation and picks a
 * resolution tag from the screen height. PointsLoader fills the score lists and WorldLoader the
 * level text; ContarDiamantes turns a list into the diamond total that unlocks worlds and
 * achievements.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : ScriptableObject 
{
  private bool debugMenu;
  private GameplayManager gameplayManager;
  private DebugController debugController;
  private Structs.ModeTypes actualMode;
  private Structs.WorldTypes actualWorld;
  private List<string> levelsInWorld;
  public Structs.MenuState menuState;
  private string screenResolution = "HD";
  private string sceneToLoad = string.Empty;
  private bool colorBlind;
  private bool pause;
  public string OnlineName;
  public int NumeroPartidasRate;
  public bool IsGiftizMission;
  public bool entrarMain;
  public float tiempoEntreMuertes;

  public List<Structs.LevelData> listPuntosArcade;
  public List<Structs.LevelData> listPuntosBone;
  public List<Structs.LevelData> listPuntosForest;
  public List<Structs.LevelData> listPuntosNova;
  /// <summary>
  /// Set by the world button to one of the three puzzle-world lists. List assignment shares the
  /// same list object rather than copying it.
  /// </summary>
  public List<Structs.LevelData> listActual;
  private int actualLevel = 1;
  public int BestLevelSurvivor;
  public int CheckpointLevelSurvivor=1;
  
  private GameObject musicManager;
  private GameObject soundManager;
  private bool musicActivated;
  private bool soundActivated;

  private static GameManager instance;

  private GameManager()
  {
    Initialize();
  }

  static GameManager()
  {
    // Created when the type is first used, so Instance returns this same object on every call.
    instance = ScriptableObject.CreateInstance<GameManager>();
  }
  
  public static GameManager Instance
  {
    get { return instance; }
  }
  
  private void Initialize()
  {
    Application.targetFrameRate = 60;
    Screen.orientation = ScreenOrientation.Portrait;

    // Heights that match none of these keep the "HD" default from the field initializer.
    if(Screen.height == 768 || Screen.height == 1536) //iPad -pro (1536)
    {
      screenResolution = "IPAD";
    }
    else if(Screen.height == 640) //iPhone4
    {
      screenResolution = "HD";
    }
    else if(Screen.height == 320) //iPhone3
    {
      screenResolution = "SD";
    }
  }
  
  public bool Lotery(float percentage)
  {
    bool ret = false;
    // Float Random.Range includes both ends. So percentage 25 succeeds for draws 0 through 25,
    // about a quarter of calls; 100 or more always succeeds, and 0 only on a draw of exactly 0.
    float randomValue = Random.Range(0.0f, 100.0f);

    if(randomValue <= percentage)
    {
      ret = true;
    }

    return ret;
  }

  /// <summary>
  /// Up to three diamonds per level: one for finishing, one for a best score at or below PuntosD2,
  /// and one at or below PuntosD3 (at or above them in Arcade, where the best is a score).
  /// Example: best 120, D2 150, D3 100 gives 2. A null list gives 0.
  /// </summary>
  public int ContarDiamantes(List<Structs.LevelData> lista)
  {
    int diamantes = 0;
    // Arcade is recognised by reference equality with listPuntosArcade, so only that exact list
    // object gets the inverted comparison.
    bool arcade = lista == listPuntosArcade;
    if(lista != null)
    {
      for(int i = 0; i < lista.Count; i++)
      {
        if(lista[i].IsFinalizado)
        {
          diamantes++;
        }
        // A best of 0 means no recorded score. A level with best 0 earns no score diamonds from
        // either threshold.
        if(lista[i].MejorPuntuacion != 0)
        {
          if(arcade ? lista[i].MejorPuntuacion >= lista[i].PuntosD2 : lista[i].MejorPuntuacion <= lista[i].PuntosD2)
          {
            diamantes++;
          }
        }
        if(lista[i].MejorPuntuacion != 0)
        {
          if(arcade ? lista[i].MejorPuntuacion >= lista[i].PuntosD3 : lista[i].MejorPuntuacion <= lista[i].PuntosD3)
          {
            diamantes++;
          }
        }
      }
    }    
    return diamantes;
  }

  public string ScreenResolution
  {
    get { return screenResolution; }
    set { screenResolution = value; }
  }
  
  public bool DebugMenu
  {
    get { return debugMenu; }
    set { debugMenu = value; }
  }

  public GameplayManager GameplayManager
  {
    get { return gameplayManager; }
    set { gameplayManager = value; }
  }
  
  public DebugController DebugController
  {
    get { return debugController; }
    set { debugController = value; }
  }

  public string SceneToLoad
  {
    get { return sceneToLoad; }
    set { sceneToLoad = value; }
  }

  public Structs.ModeTypes ActualMode
  {
    get { return actualMode; }
    set { actualMode = value; }
  }

  public Structs.WorldTypes ActualWorld
  {
    get { return actualWorld; }
    set { actualWorld = value; }
  }
  
  public int ActualLevel
  {
    get { return actualLevel; }
    set { actualLevel = value; }
  }
  
  public List<string> LevelsInWorld
  {
    get { return levelsInWorld; }
    set { levelsInWorld = value; }
  }
  
  public bool ColorBlind
  {
    get { return colorBlind; }
    set { colorBlind = value; }
  }
  
  public bool Pause
  {
    get { return pause; }
    set { pause = value; }
  }
  
  public GameObject MusicManager
  {
    get { return musicManager; }
    set { musicManager = value; }
  }
  
  public GameObject SoundManager
  {
    get { return soundManager; }
    set { soundManager = value; }
  }
  
  public bool MusicActivated
  {
    get { return musicActivated; }
    set { musicActivated = value; }
  }
  
  public bool SoundActivated
  {
    get { return soundActivated; }
    set { soundActivated = value; }
  }
}
