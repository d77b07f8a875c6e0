/*
 * Registers itself with the game manager and hides the DebugPanel at Awake, then draws an
 * immediate-mode overlay each OnGUI. While DebugMenu is on, gameplay scenes get a button that
 * shows or hides the panel, and the main menu gets a button that deletes all saved PlayerPrefs.
 */
using UnityEngine;

public class DebugController : MonoBehaviour 
{
	private GameManager gameManager;
	private GameObject DebugPanel;
	public UITextList textList;

	private void Awake()
	{
		gameManager = GameManager.Instance;
		gameManager.DebugController = this;
		DebugPanel = GameObject.Find("DebugPanel");
		if(DebugPanel)
			DebugPanel.SetActive(false);
	}
	
	private void OnGUI()
	{
		if(gameManager.DebugMenu)
		{
			if(Application.loadedLevelName.Equals("GameScene") || Application.loadedLevelName.Equals("ArcadeScene") || Application.loadedLevelName.Equals("PuzzleScene") || Application.loadedLevelName.Equals("SurvivorScene"))
			{
				if (GUI.Button(new Rect(Screen.width * 0.85f, Screen.height * 0.03f, Screen.width * 0.15f, Screen.height * 0.05f), "Debug"))
				{
					if(DebugPanel)
						DebugPanel.SetActive(!DebugPanel.activeSelf);					
				}
			}
			else if(Application.loadedLevelName.Equals("MainMenu"))
			{
				if (GUI.Button(new Rect(Screen.width * 0.85f, Screen.height * 0.95f, Screen.width * 0.15f, Screen.height * 0.05f), "Reset"))
				{
					PlayerPrefs.DeleteAll();
				}
			}
		}
		// This toggle is drawn in every scene, and it both shows and sets the DebugMenu flag along
		// with the current level.
		GameManager.Instance.DebugMenu = GUI.Toggle(new Rect(Screen.width * 0.1f, Screen.height * 0.0f, Screen.width * 0.2f, Screen.height * 0.1f), GameManager.Instance.DebugMenu, "Lvl: " + GameManager.Instance.ActualLevel + " v1.5");
	}


}
