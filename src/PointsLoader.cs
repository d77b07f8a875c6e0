/*
 * On Awake, builds fresh level lists in GameManager for Arcade and the three puzzle worlds. Each
 * list is filled from a text resource of diamond thresholds plus the saved best scores; saved
 * counters and achievement state load afterwards. The lists are replaced, so running this again
 * resets them to stored values.
 */
using UnityEngine;
using System.Collections.Generic;

public class PointsLoader : MonoBehaviour 
{
  private GameManager gameManager;
  
  void Awake () 
  {
    gameManager = GameManager.Instance;

    LoadPoints();
  }

  void LoadPoints()
  {
    gameManager.listPuntosArcade = new List<Structs.LevelData>();
    gameManager.listPuntosBone = new List<Structs.LevelData>();
    gameManager.listPuntosForest = new List<Structs.LevelData>();
    gameManager.listPuntosNova = new List<Structs.LevelData>();

    SubLoad(gameManager.listPuntosArcade, Structs.ModeTypes.Arcade.ToString());
    SubLoad(gameManager.listPuntosBone, Structs.WorldTypes.BoneGraveyard.ToString());
    SubLoad(gameManager.listPuntosForest, Structs.WorldTypes.MagicForest.ToString());
    SubLoad(gameManager.listPuntosNova, Structs.WorldTypes.Supernova.ToString());

    gameManager.BestLevelSurvivor = PlayerPrefs.GetInt("SURVIVOR_BEST", 0);
    gameManager.NumeroPartidasRate = PlayerPrefs.GetInt("NumeroPartidasRate", 0);
    gameManager.IsGiftizMission = PlayerPrefsX.GetBool("GIFTIZ_MISSION", false);
    gameManager.CheckpointLevelSurvivor = PlayerPrefs.GetInt("CHECKPOINT_LEVEL", 1);

    LogrosManager.LoadLogros();
  }

  void SubLoad(List<Structs.LevelData> list, string modo)
  {
    // Each non-empty line is one level with #-separated fields: D3 is at index 1 and D2 at index
    // 2; index 0 is not read.
    TextAsset assetPuntos = Resources.Load("Levels/Diamantes_"+modo) as TextAsset;
    string rawData = assetPuntos.text;
    Structs.LevelData level = new Structs.LevelData();
    string[] strSplit = rawData.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
    
    int index = 0;
    bool isActiveBefore = false;
    
    foreach (string strElements in strSplit)
    {
      string[] strDataSplit = strElements.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);

      // Best scores are keyed by name and line index, for example BoneGraveyard_4_BEST for the
      // fifth level.
      level.MejorPuntuacion = PlayerPrefs.GetInt(modo+"_"+index+"_BEST", 0);
      // A level is open when it is the first or the previous level has a best above 0. For
      // example, bests 50, 0, 0 open levels 0 and 1 only.
      level.IsActivo = (index == 0 || isActiveBefore);
      level.IsFinalizado = (level.MejorPuntuacion > 0);

      level.PuntosD2 = int.Parse(strDataSplit[2]);
      level.PuntosD3 = int.Parse(strDataSplit[1]);

      list.Add(level);
      index ++;
      
      isActiveBefore = level.IsFinalizado;
    }
  }
}
