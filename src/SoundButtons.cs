/*
 * Sets up music and effects on Start. It finds or creates the music and sound manager objects,
 * restores the saved on or off states, starts a theme and sets both buttons' sprites. Each
 * Activate method flips one setting, saves it, applies music or volume, then refreshes its button.
 */
using UnityEngine;

public class SoundButtons : MonoBehaviour 
{
  public UIImageButton MusicBtn;
  public UIImageButton SoundBtn;

  public GameObject SoundPrefab;

  private SoundBank soundBank;
  private GameManager gameManager;

  void Start () 
  {
    gameManager = GameManager.Instance;
    CheckSound();
  }
  
  void CheckSound()
  {
    if(soundBank == null)
    {
      soundBank = GameObject.Find("SoundBank").GetComponent<SoundBank>();
    }

    // Unity objects test false when unset or destroyed, so missing ones are looked up by name.
    // Failing that, SoundPrefab is spawned and searched again, so it must contain objects named
    // MusicManager and SoundManager.
    if(!gameManager.MusicManager || !gameManager.SoundManager)
    {
      gameManager.MusicManager = GameObject.Find("MusicManager");
      gameManager.SoundManager = GameObject.Find("SoundManager");
      
      if(!gameManager.MusicManager || !gameManager.SoundManager)
      {
        Instantiate(SoundPrefab, Vector3.zero, Quaternion.identity);
        gameManager.MusicManager = GameObject.Find("MusicManager");
        gameManager.SoundManager = GameObject.Find("SoundManager");
      }
    }
    
    // Negated because the toggles below flip the value again. A saved true becomes false here,
    // then ActivateMusicVolume turns music on and saves true, so the stored state is kept. A
    // missing key leaves music off.
    gameManager.MusicActivated = !PlayerPrefsX.GetBool(Constants.PREF_MUSIC_ACTIVATED, false);
    gameManager.SoundActivated = !PlayerPrefsX.GetBool(Constants.PREF_SOUND_ACTIVATED, false);
    
    NGUITools.musicSource = gameManager.MusicManager.audio;
    
    ActivateMusicVolume();
    ActivateFXVolume();
  }
	
  void ActivateMusicVolume()
  {
    if(gameManager.MusicActivated)
    {
      gameManager.MusicActivated = false;
      PlayerPrefsX.SetBool(Constants.PREF_MUSIC_ACTIVATED, false);
      NGUITools.StopMusic();
    }
    else
    {
      gameManager.MusicActivated = true;
      PlayerPrefsX.SetBool(Constants.PREF_MUSIC_ACTIVATED, true);
      NGUITools.musicVolume = 0.75f;

      // In Play, Survivor gets its own theme and other modes the game theme, both at 0.65. Any
      // other menu state plays the main theme at 0.75.
      if(gameManager.menuState == Structs.MenuState.Play)
      {
			if(gameManager.ActualMode==Structs.ModeTypes.Survivor){
        NGUITools.PlayMusic(soundBank.GameThemeSurvivor, 0.65f, true);}
			else
				NGUITools.PlayMusic(soundBank.GameTheme, 0.65f, true);

      }
      else
      {
        NGUITools.PlayMusic(soundBank.MainTheme, 0.75f, true);
      }
    }
    
    CheckMusicButton();
  }
  
  void ActivateFXVolume()
  {
    if(gameManager.SoundActivated)
    {
      gameManager.SoundActivated = false;
      PlayerPrefsX.SetBool(Constants.PREF_SOUND_ACTIVATED, false);
      NGUITools.soundVolume = 0.0f;
    }
    else
    {
      gameManager.SoundActivated = true;
      PlayerPrefsX.SetBool(Constants.PREF_SOUND_ACTIVATED, true);
      NGUITools.soundVolume = 1.0f;
    }
        
    CheckSoundButton();
  }
  
  void CheckMusicButton()
  {
    if(gameManager.MusicActivated)
    {
      // Hover and pressed sprites show the state a tap would switch to.
      MusicBtn.normalSprite = "Music_on";
      MusicBtn.hoverSprite = "Music_off";
      MusicBtn.pressedSprite = "Music_off";
      MusicBtn.target.spriteName = "Music_on";
    }
    else
    {
      MusicBtn.normalSprite = "Music_off";
      MusicBtn.hoverSprite = "Music_on";
      MusicBtn.pressedSprite = "Music_on";
      MusicBtn.target.spriteName = "Music_off";
    }
  }
  
  void CheckSoundButton()
  {
    if(gameManager.SoundActivated)
    {
      SoundBtn.normalSprite = "FX_on";
      SoundBtn.hoverSprite = "FX_off";
      SoundBtn.pressedSprite = "FX_off";
      SoundBtn.target.spriteName = "FX_on";	
    }
    else
    {
      SoundBtn.normalSprite = "FX_off";
      SoundBtn.hoverSprite = "FX_on";
      SoundBtn.pressedSprite = "FX_on";
      SoundBtn.target.spriteName = "FX_off";	
    }
  }
}
