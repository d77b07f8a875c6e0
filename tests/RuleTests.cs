using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on.
/// </summary>
public class RuleTests : Play
{
	[Fact]
	public void Matching_ThreeBurstTwoStayAndAReinforcedGroupNeedsFour()
	{
		Open("Puzzle", custom: Level("11415r1670"));
		Load("Ball_1");
		Shoot(100, 350);
		Assert.Equal(8, Fixed().Count);
		Assert.Equal(2, game.GameplayManager.comboActual);
		Load("Ball_1");
		Shoot(265, 350);
		Assert.Equal(9, Fixed().Count);
		Assert.Equal(1, game.GameplayManager.comboActual);
		Load("Ball_1");
		Shoot(375, 350);
		Assert.Equal(10, Fixed().Count);
		Load("Ball_1");
		Shoot(375, 300);
		Assert.Equal(7, Fixed().Count);
		Assert.DoesNotContain(Fixed(), b => b.name == "Ball_r");
	}

	[Fact]
	public void Falling_CutOffBubblesFallScoringTenTwentyThirty()
	{
		Open("Puzzle", custom: Level("0000000000", "111------", "----------"));
		Load("Ball_0");
		Shoot(430, 450);
		Assert.Equal(290 + 10 + 20 + 30, game.GameplayManager.puntosLevel);
		Do("wait 1");
		Assert.Empty(Fixed());
		// In Puzzle this label counts shots rather than points, so one shot shows "1".
		Assert.Equal("\"1\"", Shown("LabelScore"));
		NoExceptions();
	}

	[Fact]
	public void Multicolour_TakesTheShootersColour()
	{
		Open("Puzzle", custom: Level("2222M22222"));
		Load("Ball_1");
		Shoot(292, 350);
		Assert.DoesNotContain(Fixed(), b => b.name == "Ball_M");
		Assert.Equal(2, Fixed().Count(b => b.name == "Ball_1"));
	}

	[Fact]
	public void ProgressBars_FillWithScoreAndDrainWithShots()
	{
		Open("Arcade");
		GameplayManager play = game.GameplayManager;
		// Each pair is a score and the expected slider value, compared to three decimal places.
		foreach (var point in new[] { new[] { 50, 0.25f }, new[] { 175, 0.75f }, new[] { 300, 1f } })
		{
			play.puntosLevel = (int)point[0];
			Do("wait 0.1");
			Assert.Equal(point[1], play.BarraProgreso.sliderValue, 3);
		}
		Do("click PauseBtn", "click Home", "wait 2", "click Puzzle", "wait 1.2", "click World_1", "wait 1.2", "click 1", "wait 2.5");
		play = game.GameplayManager;
		// Here the bar drains as shots rise: 2 shots give 0.75 and 11 give 0.
		foreach (var shots in new[] { new[] { 2, 0.75f }, new[] { 7, 0.25f }, new[] { 11, 0f } })
		{
			play.numShotsInPuzzle = (int)shots[0];
			Do("wait 0.1");
			Assert.Equal(shots[1], play.BarraProgreso.sliderValue, 3);
		}
	}

	[Fact]
	public void Bests_ArcadeKeepsTheHighestScorePuzzleTheFewestShots()
	{
		// A stored best of 500 sits above the 290 this shot earns, so it must survive unchanged.
		PlayerPrefs.SetInt("Arcade_0_BEST", 500);
		Open("Arcade");
		Shoot(300, 700);
		Assert.Equal(new[] { "\"290\"", "\"500\"" }, new[] { Shown("LabelScore"), Shown("LabelBest") });
		Assert.Equal(500, PlayerPrefs.GetInt("Arcade_0_BEST"));
		// A best of one shot must stay, since this run takes two.
		PlayerPrefs.SetInt("BoneGraveyard_0_BEST", 1);
		Do("click Home", "wait 2", "click Puzzle", "wait 1.2", "click World_1", "wait 1.2", "click 1", "wait 2.5");
		Load("Ball_5");
		Shoot(72, 350);
		Load("Ball_0");
		Shoot(402, 350);
		Do("wait 1");
		Assert.Equal(new[] { "\"2\"", "\"1\"" }, new[] { Shown("LabelScore"), Shown("LabelBest") });
		Assert.Equal(1, PlayerPrefs.GetInt("BoneGraveyard_0_BEST"));
	}

	[Fact]
	public void Arcade_LosesWhenTheBoardReachesTheLine()
	{
		PlayerPrefs.SetInt("Arcade_0_BEST", 1);
		Open("Arcade", 2);
		// The loss must not come within 80 seconds, but it must come within the next 15.
		Do("wait 80");
		Assert.Null(Shown("TextoSuperior"));
		Do("wait 15");
		Assert.Equal(new[] { "failed!", "\"0\"" }, new[] { Shown("TextoSuperior"), Shown("LabelScore") });
		Assert.StartsWith("Triste", Shown("Personaje"));
		// After the loss the board must still hold ten bubbles when a shot is fired.
		Shoot(300, 700);
		Assert.Equal(10, Fixed().Count);
		NoExceptions();
	}

	[Fact]
	public void Bomb_SplitsIntoTwoSideBombs()
	{
		Open("Arcade", custom: Level("0000000000"));
		Load("Ball_Bomb");
		Do("tap 300 700");
		// This polls frame by frame, for at most 120 frames, so the split is caught before the
		// halves travel far.
		for (int i = 0; i < 120 && GameObject.Find("Bomb") == null; i++) Engine.Frame();
		GameObject[] bombs = GameObject.FindGameObjectsWithTag("Bubble").Where(b => b.name == "Bomb").ToArray();
		Assert.Equal(2, bombs.Length);
		float[] x = bombs.Select(b => b.transform.position.x).ToArray();
		Do("wait 0.1");
		// A sign product of -1 means the two bombs moved in opposite x directions.
		Assert.Equal(-1, System.Math.Sign(bombs[0].transform.position.x - x[0]) * System.Math.Sign(bombs[1].transform.position.x - x[1]));
		Do("wait 3");
		Assert.True(PlayerPrefs.GetInt("Arcade_0_BEST") > 0);
		Assert.True(LogrosManager.IsUsadoBomba);
		Assert.Equal(0, PlayerPrefs.GetInt("LEVELS_SIN_USAR_BOMBA"));
		NoExceptions();
	}

	[Fact]
	public void Birds_ComeToTheCreepingSurvivorBoard()
	{
		Open("Survivor");
		BoardController board = game.GameplayManager.BoardController;
		for (int i = 0; i < 6000 && !board.IsPajaritos; i++) Engine.Frame();
		Assert.InRange(Fixed().Min(b => b.transform.position.y), 305, 315);
		Do("wait 1");
		Assert.StartsWith("Pajarillos", Shown("ThresoldLine"));
	}

	[Fact]
	public void Rainbow_ClearsOneColourInSurvivor()
	{
		Open("Survivor");
		// Only six-character names ending in a digit are picked, and the lowest one is the target.
		GameObject target = Fixed().Where(b => b.name.Length == 6 && char.IsDigit(b.name[5])).OrderBy(b => b.transform.position.y).First();
		string colour = target.name;
		Load("Ball_Arcoiris");
		Shoot(target.transform.position.x, target.transform.position.y);
		Assert.DoesNotContain(Fixed(), b => b.name == colour);
		NoExceptions();
	}

	[Fact]
	public void Backgrounds_FollowTheWorldAndTheLevelBand()
	{
		for (int i = 0; i < 34; i++) PlayerPrefs.SetInt("BoneGraveyard_" + i + "_BEST", 1);
		PlayerPrefs.SetInt("MagicForest_38_BEST", 1);
		Open("Puzzle", 40, 2);
		Assert.StartsWith("ForestBG2 ", Shown("Board"));
		Assert.StartsWith("BarreraPuzzle2 ", Shown("TopBox"));
		Assert.StartsWith("InterfazForest ", Shown("Bordes"));
		Assert.Null(Shown("Tapadera"));
	}

	[Fact]
	public void Achievements_UnlockAtTheirThresholds()
	{
		// The count starts at 9 so that finishing this level brings it to 10.
		PlayerPrefs.SetInt("LEVELS_SIN_USAR_FUEGO", 9);
		for (int i = 1; i < 100; i++) PlayerPrefs.SetInt("Arcade_" + i + "_BEST", 2000);
		Open("Arcade", custom: Level("0000000000"));
		Load("Ball_0");
		Shoot(300, 700);
		Assert.Equal(10, PlayerPrefs.GetInt("LEVELS_SIN_USAR_FUEGO"));
		Assert.Equal(1, PlayerPrefs.GetInt("LEVELS_SIN_USAR_BOMBA"));
		Assert.Equal(1, Logged("Swarm: achievement 16321 unlocked"));
		Assert.Equal(0, Logged("Swarm: achievement 16323"));
		Assert.Equal(1, Logged("Swarm: achievement 16349 unlocked"));
		Assert.True(PlayerPrefsX.GetBool("LOGRO_DIAMANTES_ARCADE"));
	}
}
