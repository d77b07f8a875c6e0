/*
 * Turns a click on the board into a striker shot, and fades the sprite on the threshold line in or
 * out. Initialize must run before any click or fade call, because it looks up the game manager,
 * the threshold line, the line's animated sprite and the top box. A click is ignored while the
 * board is busy, the game is finished or the game is paused.
 */
using UnityEngine;
using System.Collections;

public class BoardController : MonoBehaviour
{
	private GameManager gameManager;
	private Transform thresoldLineTransform;
	private tk2dAnimatedSprite Pajarillos;
	private GameObject topBox;
	public bool IsPajaritos;

	private float objectGap = 55f;
	private float rowGap = 50f;
	private float maxX = 275f;
	private bool boardIsBusy;


	public Transform ThresoldLineTransform
	{
		get
		{
			return this.thresoldLineTransform;
		}
		set
		{
			this.thresoldLineTransform = value;
		}
	}
	public GameObject TopBox
	{
		get
		{
			return this.topBox;
		}
		set
		{
			this.topBox = value;
		}
	}

	public float ObjectGap
	{
		get
		{
			return this.objectGap;
		}
		set
		{
			this.objectGap = value;
		}
	}

	public float RowGap
	{
		get
		{
			return this.rowGap;
		}
		set
		{
			this.rowGap = value;
		}
	}

	public float MaxX
	{
		get
		{
			return this.maxX;
		}
		set
		{
			this.maxX = value;
		}
	}

	public bool BoardIsBusy
	{
		get
		{
			return this.boardIsBusy;
		}
		set
		{
			this.boardIsBusy = value;
		}
	}

	public void Initialize()
	{
		this.gameManager = GameManager.Instance;
		this.thresoldLineTransform = GameObject.Find("ThresoldLine").transform;
		this.Pajarillos = this.thresoldLineTransform.gameObject.GetComponent<tk2dAnimatedSprite>();
		this.topBox = GameObject.Find("TopBox");
	}

	private void OnMouseDown()
	{
		this.Action(Input.mousePosition);
	}

	private void Action(Vector2 touchPos)
	{
		if (this.boardIsBusy || gameManager.GameplayManager.IsGameFinish || gameManager.Pause)
		{
			return;
		}
		// As a Vector2 it drops z, so only the x and y world position matter.
		Vector2 worldPos = Camera.main.ScreenToWorldPoint(touchPos);
		// Only clicks at or above the threshold line's height reach the striker.
		if (worldPos.y >= this.thresoldLineTransform.position.y)
		{
			gameManager.GameplayManager.StrikerController.Shoot(worldPos);

		}
		
	}
	public void ActivarPajarillos(){
		
		StartCoroutine(FadeInSprite(Pajarillos));
		// The flag is set at once, before the fade has finished.
		IsPajaritos = true;
	}
		public IEnumerator FadeOutSprite(tk2dSprite sprite) {
			
			Color c = sprite.color;
			// Alpha drops by 0.03 each frame, so from 1 it takes about 34 frames and can end just
			// below zero.
			while (c.a > 0f) {
				c = new Color(c.r, c.g, c.b, c.a - 0.03f);
				sprite.color = c;
				yield return null;
			}
		}
		
		
		public IEnumerator FadeInSprite(tk2dSprite sprite) {
			// The fade always starts from transparent white, whatever the sprite's current colour
			// or tint.
			Color c = new Color(1,1,1,0);
			while (c.a < 1f) {
				c = new Color(c.r, c.g, c.b, c.a + 0.03f);
				sprite.color = c;
				yield return null;
			}
		}
	public void DesactivarPajarillos(){
		StartCoroutine(FadeOutSprite(Pajarillos));
		IsPajaritos = false;
	}
}
