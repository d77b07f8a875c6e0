/*
 * Runs the splash screen. Start seeds default preferences once, makes sure music and sound manager
 * objects exist, and plays the main theme when music is on. ActiveFade and FadeController send
 * HideFade and FadeCompleted by name to an object called Director, so these method names must stay
 * as they are.
 */
using UnityEngine;
using Structs;

public class SplashMenuManager : MonoBehaviour {

	public GameObject SoundPrefab;

	public GameObject FadePanel;
	public GameObject FadeIn;
	public GameObject FadeOut;

	private GameManager gameManager;
	private SoundBank soundBank;
	private MenuState menuState;

	void Start() {
		gameManager = GameManager.Instance;
		
		FadePanel.gameObject.SetActive(true);

		menuState = MenuState.SplashMenu;

		FirstInitialization();
		CheckSound();
	}

	private void FirstInitialization() {
		
		// A missing key reads as false, so defaults are written only on the first run and later
		// runs keep the player's settings.
		if (!PlayerPrefsX.GetBool(Constants.PREF_FIRST_INITIALIZATION)) {
			PlayerPrefsX.SetBool(Constants.PREF_FIRST_INITIALIZATION, true);
			PlayerPrefsX.SetBool(Constants.PREF_COLORBLIND_ACTIVATED, false);
			PlayerPrefsX.SetBool(Constants.PREF_MUSIC_ACTIVATED, true);
			PlayerPrefsX.SetBool(Constants.PREF_SOUND_ACTIVATED,true);
		}
	}

	private void CheckSound() {
		if (soundBank == null) {
			soundBank = GameObject.Find ("SoundBank").GetComponent<SoundBank> ();
		}
		if (!gameManager.MusicManager || !gameManager.SoundManager) {
			gameManager.MusicManager = GameObject.Find ("MusicManager");
			gameManager.SoundManager = GameObject.Find ("SoundManager");
			// If both objects are still not found, SoundPrefab is instantiated and searched again.
			// That second lookup succeeds only if the prefab holds objects named MusicManager and
			// SoundManager.
			if (!gameManager.MusicManager || !gameManager.SoundManager) {
				Instantiate (SoundPrefab, Vector3.zero, Quaternion.identity);
				gameManager.MusicManager = GameObject.Find ("MusicManager");
				gameManager.SoundManager = GameObject.Find ("SoundManager");
			}
		}
		gameManager.MusicActivated = PlayerPrefsX.GetBool (Constants.PREF_MUSIC_ACTIVATED);
		gameManager.SoundActivated = PlayerPrefsX.GetBool (Constants.PREF_SOUND_ACTIVATED);

		if (gameManager.MusicActivated) {
			NGUITools.PlayMusic(soundBank.MainTheme,NGUITools.musicVolume,true);
		}
	}
	
	private void GoMainMenu() {
		// The state guard means repeated calls start only one fade.
		if (menuState != MenuState.MainMenu) {
			menuState = MenuState.MainMenu;
			ShowFade();
		}
	}
	
	/// <summary>
	/// Loads LoadScene and leaves the target in SceneToLoad. Because SceneToLoad is no longer
	/// empty, FadeController keeps its fade object instead of destroying it.
	/// </summary>
	private void FadeCompleted() {
		gameManager.SceneToLoad = "MainMenu";
		Application.LoadLevel ("LoadScene");
	}

	private void HideFade() {
		NGUITools.AddChild(FadePanel,FadeOut);
	}
	private void ShowFade() {
		NGUITools.AddChild(FadePanel,FadeIn);
	}


}
