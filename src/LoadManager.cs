/*
 * Acts as a stop between scenes. On Start it reads the scene name stored in GameManager and, for
 * Arcade or Puzzle, loads the level text. It then clears the stored name, frees unused assets and
 * memory, and loads that scene.
 */
using UnityEngine;

public class LoadManager : MonoBehaviour 
{
  private GameManager gameManager;
  private string nextScene;
  
  void Start()
  {
    gameManager = GameManager.Instance;
    nextScene = gameManager.SceneToLoad;
	
		//Comprobar si tengo que construir los niveles  
	if(gameManager.ActualMode==Structs.ModeTypes.Arcade || gameManager.ActualMode==Structs.ModeTypes.Puzzle)  
		LoadWorld();

    gameManager.SceneToLoad = string.Empty;
    Resources.UnloadUnusedAssets();
    System.GC.Collect();
    Application.LoadLevel(nextScene);
  }
  
  void LoadWorld()
  {
    WorldLoader wl = new WorldLoader();
    
    if(gameManager.ActualMode==Structs.ModeTypes.Arcade)
    wl.GetWorld(gameManager.ActualMode.ToString());
    else
    wl.GetWorld(gameManager.ActualMode+"_"+gameManager.ActualWorld);
  }

  void OnEnable()
  {
    if(Application.platform != RuntimePlatform.WindowsEditor)
    {
      MoPubAndroid.hideBanner(true);
    }
  }
}
