using System;
using System.Collections.Generic;

using UnityEngine;

public class WorldLoader
{ 
  public List<string> levelsInWorld;
  
  public WorldLoader()
  {
    levelsInWorld = new List<String>();
  }
  
  /// <summary>
  /// Levels in the file are separated by a blank line ("\n\n"), and empty chunks are dropped. The
  /// result replaces GameManager.LevelsInWorld.
  /// </summary>
  public void GetWorld(string file)
  {
    TextAsset assetLevel = Resources.Load("Levels/"+file) as TextAsset;
    string rawData = assetLevel.text;
    string[] strSplit = rawData.Split(new string[] { "\n\n" }, System.StringSplitOptions.RemoveEmptyEntries);
    
    foreach (string strElements in strSplit)
    {
      levelsInWorld.Add(strElements);
    }
    
    GameManager.Instance.LevelsInWorld = levelsInWorld;
  }
  
}
