/*
 * Enums for gameplay, menu, mode and world states, plus a LevelData struct holding two flags and
 * three integer scores.
 */
using UnityEngine;

namespace Structs{

	public enum GameplayState {Playing, PauseMenu, MainMenu, TryAgain, NextLevel}	
	public enum MenuState {SplashMenu, MainMenu, ArcadeMode_Level, PuzzleMode_World, PuzzleMode_Level, SurvivorMode, Play, PubliPanel}
	public enum ModeTypes {Arcade, Puzzle, Survivor}
	public enum WorldTypes {BoneGraveyard, MagicForest, Supernova }
	
	/// <summary>
	/// As a struct, LevelData is copied on assignment, so changing a copy leaves the stored value
	/// unchanged.
	/// </summary>
	public struct LevelData
	{		
		public bool IsActivo;
		public bool IsFinalizado;
		
		public int PuntosD2;
		public int PuntosD3;
		public int MejorPuntuacion;		
	}
}
