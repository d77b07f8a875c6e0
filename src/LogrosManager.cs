/*
 * Tracks achievements as static flags and counters. LoadLogros copies them from player prefs, and
 * the Comprobar methods test thresholds for the current GameManager mode. Each achievement follows
 * the same steps: skip it if its flag is set; otherwise set the flag, save it under its key and
 * call SwarmAchievement.unlockAchievement. So a reached threshold is reported once per saved
 * state, and counters are saved as they grow so progress survives restarts.
 */
using UnityEngine;

public static class LogrosManager 
{
	/// <summary>
	/// Usage flags for the current game. ComprobarLogrosFinPartida reads them to decide whether to
	/// add to the no-fire and no-bomb counters.
	/// </summary>
	public static bool IsUsadoFuego;
	public static bool IsUsadoBomba;

	/// <summary>
	/// Counts of Arcade games ended without fire or without bomb, loaded from and saved to player
	/// prefs.
	/// </summary>
	public static int LevelsSinUsarFuego;
	public static int LevelsSinUsarBomba;

	/// <summary>
	/// Earned flags. Once true, they block saving and reporting that achievement again.
	/// </summary>
	public static bool LogroVolunteer;
	public static bool LogroFireman;
	public static bool LogroHippie;
	public static bool LogroMonk;

	//SURVIVOR
	public static bool IsUsadoPared;

	public static bool LogroDetour;
	public static bool LogroLabyrinthic;

	public static float TiempoPajarillos;

	public static bool LogroPlayfulSurvivor;
	public static bool LogroDeathWishSurvivor;
	public static bool LogroManiacSurvivor;
	public static bool LogroSuicidalSurvivor;

	//PUZZLE



	public static bool IsPajarillos;
	/// <summary>
	/// Count of Puzzle-mode calls to ComprobarLogrosPajarillos made while IsPajarillos was set.
	/// </summary>
	public static int LevelsConPajarillos;
	
	public static bool LogroPlayfulPuzzle;
	public static bool LogroDeathWishPuzzle;
	public static bool LogroManiacPuzzle;
	public static bool LogroSuicidalPuzzle;

	//DIAMANTES
	public static bool LogroDiamantesArcade;
	public static bool LogroDiamantesBones;
	public static bool LogroDiamantesMagic;
	public static bool LogroDiamantesNova;
	
	/// <summary>
	/// Must run before any Comprobar method. Otherwise flags start false and counters at 0, and
	/// earned achievements would be saved and reported again. Missing keys default to false or 0.
	/// </summary>
	public static void LoadLogros()
	{
		LevelsSinUsarFuego = PlayerPrefs.GetInt("LEVELS_SIN_USAR_FUEGO",0);
		LogroVolunteer = PlayerPrefsX.GetBool("LOGRO_VOLUNTEER", false);
		LogroFireman = PlayerPrefsX.GetBool("LOGRO_FIREMAN", false);

		LevelsSinUsarBomba = PlayerPrefs.GetInt("LEVELS_SIN_USAR_BOMBA",0);
		LogroHippie = PlayerPrefsX.GetBool("LOGRO_HIPPIE", false);
		LogroMonk = PlayerPrefsX.GetBool("LOGRO_MONK", false);

		LogroDetour = PlayerPrefsX.GetBool("LOGRO_DETOUR", false);
		LogroLabyrinthic = PlayerPrefsX.GetBool("LOGRO_LABYRINTHIC", false);

		
		LogroPlayfulSurvivor = PlayerPrefsX.GetBool("LOGRO_PLAYFUL_SURVIVOR", false);
		LogroDeathWishSurvivor = PlayerPrefsX.GetBool("LOGRO_DEATHWISH_SURVIVOR", false);
		LogroManiacSurvivor = PlayerPrefsX.GetBool("LOGRO_MANIAC_SURVIVOR", false);
		LogroSuicidalSurvivor = PlayerPrefsX.GetBool("LOGRO_SUICIDAL_SURVIVOR", false);


		LevelsConPajarillos = PlayerPrefs.GetInt("LEVELS_CON_PAJARILLOS",0);
		LogroPlayfulPuzzle = PlayerPrefsX.GetBool("LOGRO_PLAYFUL_PUZZLE", false);
		LogroDeathWishPuzzle = PlayerPrefsX.GetBool("LOGRO_DEATHWISH_PUZZLE", false);
		LogroManiacPuzzle = PlayerPrefsX.GetBool("LOGRO_MANIAC_PUZZLE", false);
		LogroSuicidalPuzzle = PlayerPrefsX.GetBool("LOGRO_SUICIDAL_PUZZLE", false);


		LogroDiamantesArcade = PlayerPrefsX.GetBool("LOGRO_DIAMANTES_ARCADE", false);
		LogroDiamantesBones = PlayerPrefsX.GetBool("LOGRO_DIAMANTES_BONES", false);
		LogroDiamantesMagic = PlayerPrefsX.GetBool("LOGRO_DIAMANTES_MAGIC", false);
		LogroDiamantesNova = PlayerPrefsX.GetBool("LOGRO_DIAMANTES_NOVA", false);
	}

	
	/// <summary>
	/// The two checks are independent, so a combo of 6 with neither earned unlocks both in one
	/// call. Outside Arcade nothing happens.
	/// </summary>
	public static void ComprobarLogrosRachas(int combo)
	{
		if(!LogroDetour && GameManager.Instance.ActualMode==Structs.ModeTypes.Arcade && combo>=3)
		{
			LogroDetour=true;
			PlayerPrefsX.SetBool("LOGRO_DETOUR", true);

			SwarmAchievement.unlockAchievement(16345);
		}

		if(!LogroLabyrinthic && GameManager.Instance.ActualMode==Structs.ModeTypes.Arcade && combo>=6)
		{
			LogroLabyrinthic=true;
			PlayerPrefsX.SetBool("LOGRO_LABYRINTHIC", true);

			SwarmAchievement.unlockAchievement(16347);
		}

	}

	/// <summary>
	/// In Survivor it compares the accumulated TiempoPajarillos with four rising thresholds. In
	/// Puzzle it first adds one to the saved counter when IsPajarillos is set, then compares the
	/// counter with 15, 30, 45 and 90. One call can unlock several tiers; for example, a time of
	/// 650 gives the first two.
	/// </summary>
	public static void ComprobarLogrosPajarillos()
	{
		if(GameManager.Instance.ActualMode==Structs.ModeTypes.Survivor)
		{
			if(!LogroPlayfulSurvivor && TiempoPajarillos>=300f)
			{
				LogroPlayfulSurvivor=true;
				PlayerPrefsX.SetBool("LOGRO_PLAYFUL_SURVIVOR", true);
				
				SwarmAchievement.unlockAchievement(16329);
			}

			if(!LogroDeathWishSurvivor && TiempoPajarillos>=600f)
			{
				LogroDeathWishSurvivor=true;
				PlayerPrefsX.SetBool("LOGRO_DEATHWISH_SURVIVOR", true);
				
				SwarmAchievement.unlockAchievement(16331);
			}

			if(!LogroManiacSurvivor && TiempoPajarillos>=900f)
			{
				LogroManiacSurvivor=true;
				PlayerPrefsX.SetBool("LOGRO_MANIAC_SURVIVOR", true);
				
				SwarmAchievement.unlockAchievement(16333);
			}


			if(!LogroSuicidalSurvivor && TiempoPajarillos>=1200f)
			{
				LogroSuicidalSurvivor=true;
				PlayerPrefsX.SetBool("LOGRO_SUICIDAL_SURVIVOR", true);
				
				SwarmAchievement.unlockAchievement(16335);
			}
		}
		else if(GameManager.Instance.ActualMode==Structs.ModeTypes.Puzzle)
		{
			// Each Puzzle call with IsPajarillos set adds one, so calling this twice for one level
			// counts twice.
			if(IsPajarillos)
			{
				LevelsConPajarillos++;
				PlayerPrefs.SetInt("LEVELS_CON_PAJARILLOS", LevelsConPajarillos);
			}

			// The thresholds use >=, so a loaded count already past 45 unlocks every missing lower
			// tier in this one call.
			if(!LogroPlayfulPuzzle && LevelsConPajarillos>=15)
			{
				LogroPlayfulPuzzle=true;
				PlayerPrefsX.SetBool("LOGRO_PLAYFUL_PUZZLE", true);
				
				SwarmAchievement.unlockAchievement(16337);
			}
			
			if(!LogroDeathWishPuzzle && LevelsConPajarillos>=30)
			{	
				LogroDeathWishPuzzle=true;
				PlayerPrefsX.SetBool("LOGRO_DEATHWISH_PUZZLE", true);
				
				SwarmAchievement.unlockAchievement(16339);
			}
			
			if(!LogroManiacPuzzle && LevelsConPajarillos>=45)
			{
				LogroManiacPuzzle=true;
				PlayerPrefsX.SetBool("LOGRO_MANIAC_PUZZLE", true);
				
				SwarmAchievement.unlockAchievement(16341);
			}

			if(!LogroSuicidalPuzzle && LevelsConPajarillos>=90)
			{
				LogroSuicidalPuzzle=true;
				PlayerPrefsX.SetBool("LOGRO_SUICIDAL_PUZZLE", true);
				
				SwarmAchievement.unlockAchievement(16343);
			}
		}
	}

	/// <summary>
	/// Counters grow only in Arcade, but their threshold checks run in every mode. So a saved count
	/// of 10 unlocks Volunteer on the next call in any mode.
	/// </summary>
	public static void ComprobarLogrosFinPartida()
	{
		//FUEGO
		if(!IsUsadoFuego && GameManager.Instance.ActualMode==Structs.ModeTypes.Arcade)
		{
			LevelsSinUsarFuego++;
			PlayerPrefs.SetInt("LEVELS_SIN_USAR_FUEGO", LevelsSinUsarFuego);
		}

		if(!LogroVolunteer && LevelsSinUsarFuego>=10)
		{
			LogroVolunteer=true;
			PlayerPrefsX.SetBool("LOGRO_VOLUNTEER", true);

			SwarmAchievement.unlockAchievement(16321);
		}
		
		if(!LogroFireman && LevelsSinUsarFuego>=50)
		{
			LogroFireman=true;
			PlayerPrefsX.SetBool("LOGRO_FIREMAN", true);

			SwarmAchievement.unlockAchievement(16323);
		}

		//BOMBA
		if(!IsUsadoBomba && GameManager.Instance.ActualMode==Structs.ModeTypes.Arcade)
		{
			LevelsSinUsarBomba++;
			PlayerPrefs.SetInt("LEVELS_SIN_USAR_BOMBA", LevelsSinUsarBomba);
		}
		
		if(!LogroHippie && LevelsSinUsarBomba>=10)
		{
			LogroHippie=true;
			PlayerPrefsX.SetBool("LOGRO_HIPPIE", true);

			SwarmAchievement.unlockAchievement(16325);
		}
		
		if(!LogroMonk && LevelsSinUsarBomba>=50)
		{
			LogroMonk=true;
			PlayerPrefsX.SetBool("LOGRO_MONK", true);

			SwarmAchievement.unlockAchievement(16327);
		}

		// Each diamond achievement needs the current mode and world to match the list it counts,
		// and ContarDiamantes must return at least 300.
		if(!LogroDiamantesArcade && GameManager.Instance.ActualMode==Structs.ModeTypes.Arcade && GameManager.Instance.ContarDiamantes(GameManager.Instance.listPuntosArcade)>=300)
		{
			LogroDiamantesArcade=true;
			PlayerPrefsX.SetBool("LOGRO_DIAMANTES_ARCADE", true);
			
			SwarmAchievement.unlockAchievement(16349);
		}

		if(!LogroDiamantesBones && GameManager.Instance.ActualMode==Structs.ModeTypes.Puzzle && GameManager.Instance.ActualWorld==Structs.WorldTypes.BoneGraveyard && GameManager.Instance.ContarDiamantes(GameManager.Instance.listPuntosBone)>=300)
		{
			LogroDiamantesBones=true;
			PlayerPrefsX.SetBool("LOGRO_DIAMANTES_BONES", true);
			
			SwarmAchievement.unlockAchievement(16355);
		}

		if(!LogroDiamantesMagic && GameManager.Instance.ActualMode==Structs.ModeTypes.Puzzle && GameManager.Instance.ActualWorld==Structs.WorldTypes.MagicForest && GameManager.Instance.ContarDiamantes(GameManager.Instance.listPuntosForest)>=300)
		{
			LogroDiamantesMagic=true;
			PlayerPrefsX.SetBool("LOGRO_DIAMANTES_MAGIC", true);
			
			SwarmAchievement.unlockAchievement(16351);
		}

		if(!LogroDiamantesNova && GameManager.Instance.ActualMode==Structs.ModeTypes.Puzzle && GameManager.Instance.ActualWorld==Structs.WorldTypes.Supernova && GameManager.Instance.ContarDiamantes(GameManager.Instance.listPuntosNova)>=300)
		{
			LogroDiamantesNova=true;
			PlayerPrefsX.SetBool("LOGRO_DIAMANTES_NOVA", true);
			
			SwarmAchievement.unlockAchievement(16353);
		}
	}

}
