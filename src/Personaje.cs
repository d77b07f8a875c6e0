/*
 * Plays named clips on this object's tk2dAnimatedSprite on request; Start must run before any
 * Activar call, and RompeBolas is skipped once the game has finished.
 */
using UnityEngine;

public class Personaje : MonoBehaviour {
	private tk2dAnimatedSprite bicho;

	void Start () {
		bicho = gameObject.GetComponent<tk2dAnimatedSprite>();
		bicho.animationEventDelegate = AnimationEventDelegate;
	}
	
	void Update () {
		
	}

	public void ActivarStandard() {
		bicho.Play("Standard");
	}

	public void ActivarDerrota() {
		bicho.Play("Triste");
	}

	public void ActivarVictoria() {
		bicho.Play("Alegre");
	}

	public void ActivarExplotarbola() {
		if(!GameManager.Instance.GameplayManager.IsGameFinish) {
			bicho.Play("RompeBolas");
		}
	}

	/// <summary>
	/// A frame event named PonerEnStandard returns the sprite to Standard.
	/// </summary>
	void AnimationEventDelegate (tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		if (frame.eventInfo == "PonerEnStandard")
		{
			ActivarStandard();
		}
	}
}
