/*
 * Picks this object's sprite from mode and level in Start: three Arcade ranges split at levels 33
 * and 66, or the Survivor sprite. Each time it is enabled it waits 0.1 seconds, moves below the
 * screen and slides up, then hides itself in Puzzle.
 */
using UnityEngine;
using System.Collections;

public class Tapadera : MonoBehaviour {
	private tk2dSprite sprite;
	private GameManager gameManager;

	void Start () {
		sprite = gameObject.GetComponent<tk2dSprite>();

		gameManager = GameManager.Instance;

		if (gameManager.ActualMode == Structs.ModeTypes.Arcade &&
			gameManager.ActualLevel <= 33)
		{
			sprite.spriteId = sprite.GetSpriteIdByName("NubeArcadeDia");
		} else if (	gameManager.ActualMode == Structs.ModeTypes.Arcade &&
			gameManager.ActualLevel <= 66)
		{
			sprite.spriteId = sprite.GetSpriteIdByName("NubeArcadeTarde");
		} else if (	gameManager.ActualMode == Structs.ModeTypes.Arcade &&
			gameManager.ActualLevel <= Constants.ARCADE_LEVELS)
		{
			sprite.spriteId = sprite.GetSpriteIdByName("NubeArcadeNoche");
		} else if (gameManager.ActualMode == Structs.ModeTypes.Survivor)
		{
			sprite.spriteId = sprite.GetSpriteIdByName("NubeSurvivor");
		}
	}
		
	void Update () {
		
	}

	void OnEnable() {
		StartCoroutine(PonerEnPosicion());
	}

	IEnumerator PonerEnPosicion() {
		yield return new WaitForSeconds(0.1f);
		// Starting one screen height below the parent and adding that height plus 860 ends the
		// move at local y 860, whatever the screen height.
		transform.localPosition = new Vector3(0, -tk2dCamera.inst.ScreenExtents.height, 0);
		iTween.MoveAdd(gameObject, new Vector3(0, 860f + tk2dCamera.inst.ScreenExtents.height, 0), 2f);

		if (GameManager.Instance.ActualMode == Structs.ModeTypes.Puzzle) {
			gameObject.SetActive(false);
		}
	}
}
