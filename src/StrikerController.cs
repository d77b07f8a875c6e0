using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps two loaded bubbles and the actualIsCurrent flag. The flag says which object sits at the
/// current position and gets fired.
/// </summary>
public class StrikerController : MonoBehaviour {

    public GameObject BubblePrefab;
    public GameObject BubbleBombPrefab;

    public GameObject EffectFirePrefab;

    public Transform currentBubblePosition;
	public Transform nextBubblePosition;
	
	public float porcDestructivas;
	
	private bool actualIsCurrent;
	
	private GameManager gameManager;
	
	public GameObject currentBubbleObj;
	public GameObject nextBubbleObj;
    
    // Use this for initialization
    public IEnumerator Initialize () {
		gameManager = GameManager.Instance;
		// Set busy before the one-second wait, so taps are refused until the launcher is loaded,
		// and so the following GenerateBubble passes its guard and sets the launcher up.
		gameManager.GameplayManager.BoardController.BoardIsBusy = true;
		yield return new WaitForSeconds(1);
		
		actualIsCurrent = true;
		
		// This order fills the next slot first. GenerateBubble then moves it to current and fills
		// next again.
		GenerateNextBubble();
		GenerateBubble();
	}
	
	public void Shoot(Vector3 touchedPosition){
		//poner una bubble obj que determine cual bola estara disparando
		gameManager.GameplayManager.numShotsInPuzzle++;
		
		GameObject bubbleObjToShoot;
		
		//si la bolaemente estara como actual la bubbleObjToShoot poner el apuntador
		if(actualIsCurrent){
			bubbleObjToShoot = this.currentBubbleObj;
		}else{
			bubbleObjToShoot = this.nextBubbleObj;
		}
		
		//remozcar el vector del mouse
		Vector3 direction = (touchedPosition - bubbleObjToShoot.transform.position).normalized;

		if(!bubbleObjToShoot.name.Equals("Ball_Fire") && gameManager.SoundActivated){
			NGUITools.PlaySound(gameManager.GameplayManager.soundBank.Lanzar, 0.9f);
		}
		
		//lanzar la bola
		bubbleObjToShoot.SendMessage("Shoot", direction, SendMessageOptions.RequireReceiver);
		LogrosManager.IsUsadoPared = false;
		LogrosManager.IsPajarillos = gameManager.GameplayManager.BoardController.IsPajaritos;
	}

	void OnPress(bool pressed){
		Debug.Log("Hola");
	}
    
    void OnMouseDown(){
		Action(Input.mousePosition);
	}
	
	public void Action(Vector2 touchPos){
		// Swapping is blocked while a shot is in flight.
		if(!GameManager.Instance.GameplayManager.BoardController.BoardIsBusy){
			//cuando se deba realizar una accion, identificar la posicion donde se dio el evento touch y entonces ejecutar el cambio
			//de los objetos bola en current y nextBall
			if(actualIsCurrent){
				iTween.MoveTo(currentBubbleObj, nextBubblePosition.gameObject.transform.position, 0.5f);
				iTween.MoveTo(nextBubbleObj, currentBubblePosition.gameObject.transform.position, 0.5f);
				
				actualIsCurrent = false;
			}else{
				iTween.MoveTo(currentBubbleObj, currentBubblePosition.gameObject.transform.position, 0.5f);
				iTween.MoveTo(nextBubbleObj, nextBubblePosition.gameObject.transform.position, 0.5f);
				actualIsCurrent = true;
			}
			if (gameManager.SoundActivated) {
				NGUITools.PlaySound(gameManager.GameplayManager.soundBank.Swap, 0.7f);
			}
		}
	}
	
	public void GenerateBubble(){
		// Acts only once per shot, so several triggers from the same shot make just one new
		// bubble.
		if(gameManager.GameplayManager.BoardController.BoardIsBusy){
			gameManager.GameplayManager.BoardController.BoardIsBusy = false;
		
			//SOportar el cambio o intercambio con el fallo de bola
			if(actualIsCurrent){
				// The bubble waiting in the next slot slides into the firing position, and the
				// flag flips to match.
				iTween.MoveTo(nextBubbleObj, currentBubblePosition.position, 0.5f);
				actualIsCurrent = false;
			}else{
				iTween.MoveTo(currentBubbleObj, currentBubblePosition.position, 0.5f);
				actualIsCurrent = true;
			}

			// Runs after the flag flips, so the new bubble fills the slot that was just emptied.
			GenerateNextBubble();
		}
	}
	
	private void GenerateNextBubble(){
		string tmpBubbleName = GetRandomColor(true);
		GameObject tmpBubble;
		
		//preguntar por bolas especiales
		if(tmpBubbleName == "Ball_Fire")
		{
			tmpBubble = Instantiate(EffectFirePrefab, nextBubblePosition.position, Quaternion.identity) as GameObject;
		}else{
			tmpBubble = Instantiate(BubblePrefab, nextBubblePosition.position, Quaternion.identity) as GameObject;
		}
		tmpBubble.tag = "Bubble";
		tmpBubble.name = tmpBubbleName;
		
		//parentear la burbuja con el lanzador
		tmpBubble.transform.parent = this.gameObject.transform;
		
		//posicionar la burbuja
		tmpBubble.transform.position = nextBubblePosition.transform.position;

		//desactivamos sucollision para que no se mueva la bola antes de arrancarse
		tmpBubble.collider.enabled = false;
		
		//hacemos fade in de la burbuja
		tk2dSprite tmpBubbleSprite = tmpBubble.GetComponent<tk2dSprite>();
		tmpBubbleSprite.spriteId = tmpBubbleSprite.GetSpriteIdByName(tmpBubbleName);
		StartCoroutine(gameManager.GameplayManager.LevelController.FadeInBubble(tmpBubbleSprite));
		
		//-> add bubble to strikers list or array
		if(actualIsCurrent){
			nextBubbleObj = tmpBubble;
		}else{
			currentBubbleObj = tmpBubble;
		}
	}
	
	public string GetRandomColor(bool conEspecial){
		//default value
		string ballColor = "Ball_1";

		// Gives 1 to 99, since the integer upper bound is excluded.
		int probabilidad = Random.Range(1, 100);

		// The checks overlap in bands. With porcDestructivas 5: 1 to 5 gives fire, 6 to 10 gives a
		// bomb and, in Survivor only, 11 to 15 gives a rainbow.
		if(conEspecial && gameManager.ActualMode != Structs.ModeTypes.Puzzle && probabilidad <= porcDestructivas){
			ballColor = "Ball_Fire";
		}else if(conEspecial && gameManager.ActualMode != Structs.ModeTypes.Puzzle && probabilidad <= porcDestructivas * 2){
			ballColor = "Ball_Bomb";
		}else if(conEspecial && gameManager.ActualMode == Structs.ModeTypes.Survivor && probabilidad <= porcDestructivas * 3){
			ballColor = "Ball_Arcoiris";
		}else{
			//asignamos el color, primero por segregado de colores(en caso de probabilidades) en el level,
			int tmpAleatorio;

			// With no colours listed, the default Ball_1 is used.
			if(gameManager.GameplayManager.LevelController.ColorsInGame.Count > 0){
				tmpAleatorio = Random.Range(0, gameManager.GameplayManager.LevelController.ColorsInGame.Count);
				ballColor = "Ball_" + gameManager.GameplayManager.LevelController.ColorsInGame[tmpAleatorio];
			}
			
			if(gameManager.ColorBlind){
				// Only numeric colour names get colour-blind sprites. CompareBalls still matches
				// them through Contains.
				if (ballColor.Equals("Ball_1") || ballColor.Equals("Ball_2") 	|| ballColor.Equals("Ball_3") 
					|| ballColor.Equals("Ball_4") || ballColor.Equals("Ball_5") || ballColor.Equals("Ball_6")){
					ballColor = ballColor + "_cb";
				}
			}
		}
		return ballColor;
	}

}
