using UnityEngine;

/// <summary>
/// Shot bubble and grid bubble in one component. The tag marks its state: "Bubble" while loaded or
/// flying, "BubbleFixed" once it is snapped into the grid, "Untagged" once it has burst or fallen.
/// The GameObject name carries the colour or special kind, so renaming a bubble changes how it
/// matches.
/// </summary>
public class Bubble : MonoBehaviour {

	public LayerMask Layer;

	private GameManager gameManager;
	private BoardController boardController;

	//tags adyacentes de la burbuja
	public Bubble[] adjacentBubbles;
	//propiedades de la burbuja, que la identificaran entre las demas
	private Transform mTransform;
	public tk2dSprite spriteBubble;
	public tk2dAnimatedSprite spriteAnimation;
	public SphereCollider myCollider;

	public tk2dSpriteAnimation animationSprite;

	//lo que se movera la burbuja y la velocidad a la que se movera
	public Vector3 direction;
	private float speed;
	private float bubbleSpeed;

	private Transform sliderTransform;

	public bool isTraced;
	public bool isTracedForConnection;
	public bool isConnected = true;
	public bool isBusy;
	private bool isDetroyed;
	//variable para identificar si ha sido parte de un burst, para utilizarla mas adelante
	private bool isRemoved;
	public bool burst;
	private int numRebounds;

	void Awake(){
		// Slots are paired across the hex: slot i and slot i+3 point in opposite directions, which
		// the back-link code relies on.
		adjacentBubbles = new Bubble[Constants.NUMBER_ADJACENT_BUBBLES];
		spriteBubble= gameObject.GetComponent<tk2dSprite>();

		myCollider = gameObject.GetComponent<SphereCollider>();

		gameManager = GameManager.Instance;
		boardController = gameManager.GameplayManager.BoardController;

		mTransform = transform;
		direction = Vector3.zero;
		bubbleSpeed = Constants.BUBBLE_SPEED;
	}

	void Start(){
		RefreshAdjacentObjectList();
	}

	void FixedUpdate(){
		// update bubble pos
		if(isBusy){
			speed = bubbleSpeed * Time.deltaTime;
			mTransform.position += direction * speed;
		}
	}

	public void Shoot(Vector3 dir){
		myCollider.enabled = true;
		// A collider and a non-kinematic body are both needed for OnCollisionEnter to fire while
		// the bubble flies.
		rigidbody.isKinematic = false;
		direction = new Vector3(dir.x, dir.y, 0);
		isBusy = true;
		// The board stays busy until GenerateBubble clears it, which blocks swaps while a shot is
		// in flight.
		boardController.BoardIsBusy = true;
	}

	public void ShootFire(Vector3 dir){
		Shoot(dir);
	}

	public void ShootBomb(Vector3 dir){
		// The half speed stays on this instance. Only a Ball_G rebound overwrites it.
		bubbleSpeed = Constants.BUBBLE_SPEED/2;
		Shoot(dir);
	}

	void OnCollisionEnter(Collision other){
		//si colisionar con elementos indicados posiciona la esfera conrrespondiente
		if(other.gameObject.name == "Left" || other.gameObject.name == "Right" || other.gameObject.name == "TopBox" || other.gameObject.name == "Ball_G")
		{

			// In Puzzle mode the top box is a snapping surface, not a wall to bounce off.
			if(other.gameObject.name == "TopBox" && gameManager.ActualMode == Structs.ModeTypes.Puzzle){
				FixBubble(other.gameObject, true);
			}else{
				if(other.gameObject.name == "Ball_G") //RESORTERO
				{
					if (gameManager.SoundActivated)
						NGUITools.PlaySound(gameManager.GameplayManager.soundBank.BolaG, 0.8f);
					
					numRebounds++;
					// Each Ball_G hit sets the speed to a fixed 1.2x of the base. It does not
					// compound, so ten hits still give 1.2x.
					bubbleSpeed = Constants.BUBBLE_SPEED * 1.2f;
					LogrosManager.IsUsadoPared = true;
				}else{
					if (gameManager.SoundActivated)
						NGUITools.PlaySound(gameManager.GameplayManager.soundBank.RebotePared);
					
					numRebounds++;
					LogrosManager.IsUsadoPared = true;
				}
				// Only the first contact normal is used, so a corner hit that touches two walls
				// bounces off one of them.
				direction = Vector3.Reflect(direction, other.contacts[0].normal);
			}
	   }else if(!(other.gameObject.name == "Down" && isBusy) //Solo si no es la balle destructora que cae, el resto de objetos pueden colisionar entre ellos
				&& other.gameObject.tag == "BubbleFixed" 
				&& isBusy 
				&& !burst)
		{
			if(this.name == "Ball_Bomb")
			{				
				// Set before the two side bombs spawn, so the count is in place when they begin to
				// fly.
				gameManager.GameplayManager.BombasVivas = 2;
				CreateBubbleBomb(Vector3.left);
				CreateBubbleBomb(Vector3.right);
				
				// The bomb bursts as "burned", which scores the escalating destroyed-bubble points
				// instead of combo points.
				this.BurstMe(false, true);
				gameManager.GameplayManager.StrikerController.GenerateBubble();

			}else if(this.name.Equals("Ball_Arcoiris"))
			{
				if (gameManager.SoundActivated)
					NGUITools.PlaySound(gameManager.GameplayManager.soundBank.BombaColor, 0.5f);
				
				this.BurstMe(false, false);
				// The next bubble is requested before the colour wipe. GenerateBubble only acts
				// while the board is busy, so a second call from the same shot does nothing.
				gameManager.GameplayManager.StrikerController.GenerateBubble();
							
				//si es el color blanco
				if(!other.gameObject.name.Equals("Ball_B")){
					//si la bola es azul
					if(	other.gameObject.name.Equals("Ball_a") 
						|| other.gameObject.name.Equals("Ball_3"))
					{
						gameManager.GameplayManager.LevelController.DestroyColorBall("Ball_3", "Ball_a");
						
					}else if(
						other.gameObject.name.Equals("Ball_b") 
						|| other.gameObject.name.Equals("Ball_0"))
					{
						gameManager.GameplayManager.LevelController.DestroyColorBall("Ball_0", "Ball_b");
						
					}else if(
						other.gameObject.name.Equals("Ball_n") 
						|| other.gameObject.name.Equals("Ball_4"))
					{
						gameManager.GameplayManager.LevelController.DestroyColorBall("Ball_4", "Ball_n");
						
					}else if(
						other.gameObject.name.Equals("Ball_p") 
						|| other.gameObject.name.Equals("Ball_5"))
					{
						gameManager.GameplayManager.LevelController.DestroyColorBall("Ball_5", "Ball_p");
						
					}else if(
						other.gameObject.name.Equals("Ball_r") 
						|| other.gameObject.name.Equals("Ball_1"))
					{
						gameManager.GameplayManager.LevelController.DestroyColorBall("Ball_1", "Ball_r");
						
					}else if(
						other.gameObject.name.Equals("Ball_v") 
						|| other.gameObject.name.Equals("Ball_6"))
					{
						gameManager.GameplayManager.LevelController.DestroyColorBall("Ball_6", "Ball_v");
						
					}else if(
						other.gameObject.name.Equals("Ball_z") 
						|| other.gameObject.name.Equals("Ball_2"))
					{
						gameManager.GameplayManager.LevelController.DestroyColorBall("Ball_2", "Ball_z");
						
					}else{					
						// Any name not paired above is passed as both arguments, so only that
						// exact name is cleared.
						gameManager.GameplayManager.LevelController.DestroyColorBall(other.gameObject.name, other.gameObject.name);
					}
				}
			}else{
				FixBubble(other.gameObject, false);

				// A multicolour bubble that was hit takes the shooter's colour: its sprite first,
				// then its name, so later matching uses the new colour.
				if(other.gameObject.name == "Ball_M" && !this.name.Equals("Ball_Bomb")){
					other.gameObject.GetComponent<Bubble>().ChangeColor(this.name.Replace("Ball_", string.Empty));
					other.gameObject.name = this.name;
				}
			}
		}

		// Checked on every collision, including the one that just fixed the bubble. Once the count
		// reaches the limit, the bubble bursts and the next one is made.
		if(numRebounds >= Constants.MAX_NUM_REBOUNDS)
		{
			BurstMe(false, false);
			if (gameManager.SoundActivated) 
				NGUITools.PlaySound(gameManager.GameplayManager.soundBank.DestruccionBolaNormal, 0.7f);
			gameManager.GameplayManager.StrikerController.GenerateBubble();
		}
	}

	void OnTriggerEnter(Collider other){
		// end level
		if(!gameManager.GameplayManager.IsGameFinish && this.tag == "BubbleFixed" && other.gameObject.name.Equals("ThresoldLine")){
			gameManager.GameplayManager.GameOver();
			
		}else if(other.gameObject.name.Equals("Down"))
		{
			// ball dead
			if (isBusy) {
				// A shot still in flight that drops out needs a replacement. Bubbles that were
				// already falling do not.
				gameManager.GameplayManager.StrikerController.GenerateBubble();	
			}
			AnimarBurst();
			
			// Limits the death sound to one per short window when many bubbles fall together.
			if(gameManager.tiempoEntreMuertes > 0.05f)
			{
				if (gameManager.SoundActivated)
					NGUITools.PlaySound(gameManager.GameplayManager.soundBank.DestruccionBolaNormal, 0.7f);
				
				gameManager.tiempoEntreMuertes = 0;
			}
			if(this.tag == "Bubble"){
				gameManager.GameplayManager.LevelController.numShotsToDown++;
			}
		}
	}

	private void FixBubble(GameObject collidedObject, bool isTopBox){
		//marcamos la burbuja fija, colocando el padre de la burbuja en Level
		gameManager.GameplayManager.LevelController.numShotsToDown++;
		myCollider.radius = Constants.RADIUS_BUBBLE;
		if(!isTopBox){
			GetComponent<SphereCollider>().enabled = true;
		}
		tag = "BubbleFixed";
		// Becomes kinematic before moving, so physics does not push the bubble off its snapped
		// cell.
		rigidbody.isKinematic = true;
		
		transform.parent = gameManager.GameplayManager.LevelController.gameObject.transform;

		isBusy = false;
		// Registered before AdjustPosition, because the burst and fall checks run from inside it.
		gameManager.GameplayManager.LevelController.AddFixedBubble(this);
		
		AdjustPosition(collidedObject, isTopBox);

		// Recolours multicolour neighbours. This runs after AdjustPosition has already traced and
		// checked falls, so the new colour only counts for later shots.
		for(int i = 0; i < Constants.NUMBER_ADJACENT_BUBBLES; i++){
			Bubble tmpBubble = GetObjectInTheDirection(Constants.ADJACENT_BUBBLES_ANGLES[i]);
			if(tmpBubble != null && tmpBubble.name == "Ball_M" && !this.name.Equals("Ball_Bomb")){//si hay una burbuja multicolor adyacente le mandanos a cambair de color a la nuestra
				tmpBubble.ChangeColor(gameObject.name.Replace("Ball_", string.Empty));
				tmpBubble.name = gameObject.name;
            }
		}
		
		//creamos una nueva burbuja
        if (!gameManager.GameplayManager.IsGameFinish){
            gameManager.GameplayManager.StrikerController.GenerateBubble();
        }
	}

	private void AdjustPosition(GameObject collidedObject, bool isTopBox){
		//arreglo con la posicion de la burbuja con la que choco
		gameManager.GameplayManager.LevelController.CurrentObjectName = gameObject.name;
		Vector3 collidedObjectPostion = collidedObject.transform.localPosition;
		
		//buscamos hacía donde se desplazo la burbuja (derecha o izquierda) según en la cordenada en X
		float posX = 0f;
		float posY = 0f;
		if(!isTopBox){
			// Picks the cell from where the shot sits relative to the bubble it hit. A margin of
			// ±20 local units separates the row above, the same row and the row below.
			if (transform.localPosition.x < collidedObjectPostion.x){
				//fila de arriba
				if (transform.localPosition.y >= collidedObjectPostion.y + 20)
				{// top
					// Diagonal neighbours are half a gap sideways. A spot exactly on the -MaxX
					// edge is flipped to the other diagonal to stay on the board.
					posX = collidedObjectPostion.x - boardController.ObjectGap/2 + 0;
					posY = collidedObjectPostion.y + boardController.RowGap;

					// Exact float equality, so this only triggers when the gaps land exactly on
					// MaxX.
					if(posX == -boardController.MaxX){
						posX = collidedObjectPostion.x + boardController.ObjectGap/2 - 0;
					}

				}else	if (transform.localPosition.y < collidedObjectPostion.y + 20)
				{// mesma linha
					if(transform.localPosition.y > collidedObjectPostion.y - 20)
					{
						posX = collidedObjectPostion.x - boardController.ObjectGap;
						posY = collidedObjectPostion.y;
					}else
					{//fila de abajo
						posX = collidedObjectPostion.x - boardController.ObjectGap/2 + 0;
						posY = collidedObjectPostion.y - boardController.RowGap;
						
						if(posX == -boardController.MaxX){
							posX = collidedObjectPostion.x + boardController.ObjectGap/2 - 0;
						}

					}				
				}
			}else
			{
				if (transform.localPosition.y >= collidedObjectPostion.y + 20)
				{// top
					posX = collidedObjectPostion.x + boardController.ObjectGap/2 - 0;
					posY = collidedObjectPostion.y + boardController.RowGap;
					
					if(posX == boardController.MaxX){
						posX = collidedObjectPostion.x - boardController.ObjectGap/2 + 0;
					}

				}else if (transform.localPosition.y < collidedObjectPostion.y + 20)
				{// mesma linha
					if(transform.localPosition.y > collidedObjectPostion.y - 20)
					{
						posX = collidedObjectPostion.x + boardController.ObjectGap;
						posY = collidedObjectPostion.y;
					}else{
						//fila de abajo
						posX = collidedObjectPostion.x + boardController.ObjectGap/2 - 0;
						posY = collidedObjectPostion.y - boardController.RowGap;
						
						if(posX == boardController.MaxX){
							posX = collidedObjectPostion.x - boardController.ObjectGap/2 + 0;
						}

					}
				}
			}
		}else{
			//RELOAD POSITION este metodo es para la barra roja osease en el snapshot
			posY = gameManager.GameplayManager.LevelController.posYPrimeraFila;
			
			// Snaps x to the nearest half-offset column. For example, with ObjectGap 40 and x 95:
			// 95/40 - 0.5 = 1.875, which rounds to 2, giving posX 2*40+20 = 100.
			int posPrimeraFila = Mathf.RoundToInt(transform.localPosition.x/(boardController.ObjectGap) - 0.5f);
			posX = posPrimeraFila * boardController.ObjectGap + boardController.ObjectGap/2;

			if (posPrimeraFila > 0)
			{
				// Both branches shift by 5, so column 0 lands in slot 5. An x far enough from
				// centre gives an index outside topRowObjects and throws.
				posPrimeraFila = 5 + posPrimeraFila;
			}
			else
			{
				posPrimeraFila = 5 + posPrimeraFila;
			}

			gameManager.GameplayManager.LevelController.topRowObjects[posPrimeraFila] = this;
		}

		Vector3 ballPosition = new Vector3(posX, posY, 0);
		transform.localPosition = ballPosition;

		// Tracks the lowest fixed bubble in world space.
		if(transform.position.y < gameManager.GameplayManager.LevelController.PosYRealLastBubble){
			gameManager.GameplayManager.LevelController.PosYRealLastBubble = transform.position.y;
		}

		// The check runs after the bubble is placed. A snap below the threshold ends the game, and
		// no burst or fall is checked.
		if (transform.position.y < gameManager.GameplayManager.BoardController.ThresoldLineTransform.position.y){
			gameManager.GameplayManager.GameOver();
		}else{
			RefreshAdjacentObjectList();
			// Trace needs fresh neighbours, and CheckForObjectsFall needs the burst flags that
			// Trace sets. This order must be kept.
			Trace();
			//step 3: add points
			gameManager.GameplayManager.LevelController.UpdateScore();

			//step 4: lets check if a falling of balls, it will occurr
			gameManager.GameplayManager.LevelController.CheckForObjectsFall(this.name.Equals("Ball_Bomb") || this.name.Equals("Ball_Arcoiris"));
		}
	}

	public void RefreshAdjacentObjectList(){
		//refrescamos la lista de burbujas adyacentes
		for(int i = 0; i < Constants.NUMBER_ADJACENT_BUBBLES; i++){
			Bubble tmpBubble = GetObjectInTheDirection(Constants.ADJACENT_BUBBLES_ANGLES[i]);
			adjacentBubbles[i] = tmpBubble;

			if(tmpBubble != null){
				//le decimos al objeto que la burbuja es una burbuja adyacente
				if(i < 3){
					// Writes the back-link into the opposite slot (i+3 or i-3), so both bubbles
					// agree about their shared edge.
					tmpBubble.adjacentBubbles[i + 3] = this;
				}else{
					tmpBubble.adjacentBubbles[i - 3] = this;
				}
			}
		}
	}

	private Bubble GetObjectInTheDirection(float angle){
		Bubble tmpBubble = null;
		
		RaycastHit hitInfo;
		
		//lo que estará alcanzando nuestro raycast
		float distance = 45f;
		
		//obtenemos en coordenada cartesiana en lugar de polar
		float angleRad = angle * Mathf.Deg2Rad;
		
		//hacemos un raycast para saber si hay una burbuja adyacente
		Vector3 direction = new Vector3(Mathf.Cos(angleRad), Mathf.Sin(angleRad), 0);

		// Does the ray intersect any objects excluding the player layer
		if (Physics.Raycast (transform.position, direction, out hitInfo, distance, Layer)) 
		{
			//mandamos llamar objeto tipo burbuja
			if(hitInfo.collider.gameObject.tag == "BubbleFixed"){
				// Only fixed bubbles count as neighbours. Shots in flight and burst bubbles give
				// null.
				tmpBubble = hitInfo.collider.gameObject.GetComponent<Bubble>();
			}
		}

		return tmpBubble;
	}

	private void Trace(){
		// isTraced stops the recursion from visiting a bubble twice. Reset clears it before the
		// next shot.
		if(!isTraced){
			isTraced = true;
			burst = true;
			gameManager.GameplayManager.LevelController.BurstCounter++;

			//scale to make an effect
			iTween.PunchScale(this.gameObject, new Vector3(0.1f, 0.1f, 0.1f), 1);

			//indicamos a todas las burbujas adyacentes que la burbuja es parte de un grupo para que se reventen	
			for(int i = 0; i < Constants.NUMBER_ADJACENT_BUBBLES; i++){
				if(adjacentBubbles[i] != null)
				{					
					//le mandamos llamar esta validacion a la burbuja lanzadora si el color que toco es el mismo que el de nosotros
					if (CompareBalls(adjacentBubbles[i].name, gameManager.GameplayManager.LevelController.CurrentObjectName))
					{
						if(this.name == "Ball_r" || this.name == "Ball_z" || this.name == "Ball_a" || this.name == "Ball_n" || this.name == "Ball_p" 
						   || this.name == "Ball_v" || this.name == "Ball_g" || this.name == "Ball_b")
						{
							gameManager.GameplayManager.LevelController.IsBurstReforced = true;
						}
						adjacentBubbles[i].Trace();
					}
					else{
						// A neighbour of a different colour is marked visited but not burst, so it
						// is not rechecked.
						adjacentBubbles[i].isTraced = true;
						//scale to make an effect
						iTween.PunchScale(adjacentBubbles[i].gameObject, new Vector3(0.1f, 0.1f, 0.1f), 1);
					}
				}
			}
		}
	}
	
	public void TraceForConnection()
	{
		//indicamos a todas las burbujas adyacentes que la burbuja esta conectada
		if(!isTracedForConnection && !burst){
			isTracedForConnection = true;
			isConnected = true;
			
			if(transform.position.y < gameManager.GameplayManager.LevelController.PosYLastBubble){
				gameManager.GameplayManager.LevelController.PosYLastBubble = transform.position.y;
			}
			
			if(transform.position.y < gameManager.GameplayManager.LevelController.PosYRealLastBubble){
				gameManager.GameplayManager.LevelController.PosYRealLastBubble = transform.position.y;
			}
			
			for(int i = 0; i < Constants.NUMBER_ADJACENT_BUBBLES; i++){
				if(adjacentBubbles[i] != null){
					adjacentBubbles[i].TraceForConnection();
				}
			}
		}
	}
	
	public bool CompareBalls(string ball1, string ball2){	
		// The names are checked with Contains, so variants such as "Ball_1_cb" match their base
		// colour. Each digit is paired with a letter of the same colour.
		return ((ball1.Contains("Ball_0") || ball1.Contains("Ball_b")) && (ball2.Contains("Ball_0") || ball2.Contains("Ball_b"))
		        || (ball1.Contains("Ball_1") || ball1.Contains("Ball_r")) && (ball2.Contains("Ball_1") || ball2.Contains("Ball_r"))
		        || (ball1.Contains("Ball_2") || ball1.Contains("Ball_z")) && (ball2.Contains("Ball_2") || ball2.Contains("Ball_z"))
		        || (ball1.Contains("Ball_3") || ball1.Contains("Ball_a")) && (ball2.Contains("Ball_3") || ball2.Contains("Ball_a"))
		        || (ball1.Contains("Ball_4") || ball1.Contains("Ball_n")) && (ball2.Contains("Ball_4") || ball2.Contains("Ball_n"))
		        || (ball1.Contains("Ball_5") || ball1.Contains("Ball_p")) && (ball2.Contains("Ball_5") || ball2.Contains("Ball_p"))
		        || (ball1.Contains("Ball_6") || ball1.Contains("Ball_v")) && (ball2.Contains("Ball_6") || ball2.Contains("Ball_v"))
		        || (ball1.Contains("Ball_7") || ball1.Contains("Ball_g")) && (ball2.Contains("Ball_7") || ball2.Contains("Ball_g")));
	}
	
	public void BurstMe(bool fall, bool burned){
		// The guard makes a second call harmless.
		if(!isDetroyed){
			// The tag is cleared first, so neighbour raycasts stop seeing this bubble as fixed.
			gameObject.tag = "Untagged";
			isDetroyed = true;
			RefreshNeighbourAdjacentList();
			int puntosBrutos = 0;

			if(fall)
			{//esta destruida por caer sola de forma natural al haber burts que cortaron la sujecion de cuando menos una desde su origen
				// A bubble that already burst in this shot is not dropped or scored again as
				// falling.
				if(!burst)//es por que ya es parte de la red por lo que no es necesario asignarla como burst
				{
					burst = true;
					isRemoved = false;
					rigidbody.useGravity = true;
					rigidbody.isKinematic = false;
					collider.isTrigger = true;
					rigidbody.AddForce(new Vector3(Random.Range(-200f,200f), Random.Range(200f,300f), 0), ForceMode.VelocityChange);
					
					// Each falling or burned bubble is worth 10 more than the one before. For
					// example, with a start of 10 the scores run 10, 20, 30.
					puntosBrutos = gameManager.GameplayManager.puntosInicialesDestruidas;
					gameManager.GameplayManager.puntosInicialesDestruidas += 10;
					
					gameManager.GameplayManager.puntosLevel += puntosBrutos;
					
					//hacemos el número que se desvanece con los puntos obtenidos por esta burbuja en específico
					DibujarPuntuacion(puntosBrutos);
					
					gameManager.GameplayManager.LevelController.PintarScore();
					gameManager.GameplayManager.LevelController.AddAirBubble(this);
				}
				
			}else{				
				isRemoved = true;

				if(burned){
					puntosBrutos = gameManager.GameplayManager.puntosInicialesDestruidas;
					gameManager.GameplayManager.puntosInicialesDestruidas += 10;
				
				}else{
					puntosBrutos = gameManager.GameplayManager.puntosInicialesCombo * gameManager.GameplayManager.comboActual;
					gameManager.GameplayManager.LevelController.numBurstSeguidos++;
					// From the fourth burst in a row on, the bonus per bubble grows by 5×combo
					// each time, and it is added to every burst, including the first three.
					if(gameManager.GameplayManager.LevelController.numBurstSeguidos > 3){
						gameManager.GameplayManager.puntosPorBolaAdicional += 5 * gameManager.GameplayManager.comboActual;
					}
					puntosBrutos += gameManager.GameplayManager.puntosPorBolaAdicional;//esto le da el incremeto de puntos por la gran cantidad de bolas en un tiro continuo
				}
								
				gameManager.GameplayManager.puntosLevel += puntosBrutos;
				//hacemos el número que se desvanece con los puntos obtenidos por esta burbuja en específico
				DibujarPuntuacion(puntosBrutos);
				
				gameManager.GameplayManager.LevelController.PintarScore();

				// Falling bubbles skip this animation. They are physics-driven and get handled as
				// air bubbles.
				AnimarBurst();
			}
		}
	}
	
	void AnimarBurst(){
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		isBusy = false;

		// The static sprite is removed so the animated sprite added below can take its place.
		Destroy(spriteBubble);

		if(this.name == "Ball_Arcoiris"){
			spriteAnimation = tk2dAnimatedSprite.AddComponent(this.gameObject, animationSprite, animationSprite.GetClipIdByName("BallArcoiris"));
		}else{
			spriteAnimation = tk2dAnimatedSprite.AddComponent(this.gameObject, animationSprite, animationSprite.GetClipIdByName("BurstBall"));
		}
		spriteAnimation.MakePixelPerfect();

		// The GameObject is destroyed only when the clip ends, so the animation has time to play.
		spriteAnimation.animationCompleteDelegate = AnimationCompleteDelegate;
			
		if(this.name == "Ball_Arcoiris"){
			spriteAnimation.Play("BallArcoiris");
		}else{
			spriteAnimation.Play("BurstBall");
		}
	}
	
	void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId) {
		Destroy(this.gameObject);
	}
	
	private void RefreshNeighbourAdjacentList(){
		for(int i = 0; i < Constants.NUMBER_ADJACENT_BUBBLES; i++){
			// Removes this bubble from each neighbour's list through the opposite slot, so later
			// traces skip it.
			if(adjacentBubbles[i])
			{
				if(i < 3){
					adjacentBubbles[i].adjacentBubbles[i + 3] = null;
				}else{
					adjacentBubbles[i].adjacentBubbles[i - 3] = null;
				}
			}
		}
	}

	private void DibujarPuntuacion(int puntos){
		if(gameManager.ActualMode == Structs.ModeTypes.Arcade){
			GameObject pointObj = Instantiate(gameManager.GameplayManager.LabelPuntos, Vector3.zero, Quaternion.identity) as GameObject;
			pointObj.transform.parent = gameManager.GameplayManager.PointsPanel.transform;
			pointObj.transform.localPosition = Vector3.zero;
			pointObj.GetComponent<LabelPoint>().SetLabel(puntos, transform.position);
        
			// The label is removed after 3 seconds whether or not its animation has finished.
			Destroy(pointObj, 3f);
		}
	}

	private void ChangeColor(string type){

		// Only B and G have per-mode sprite variants. Any other type maps directly to "Ball_" +
		// type.
		if(type == "B" || type == "G"){
			if(gameManager.ActualMode == Structs.ModeTypes.Arcade){
				// Random.Range with int bounds excludes the upper bound, so id is 1, 2 or 3.
				int id = Random.Range(1, 4);
				type = type + "_" + id;
			}else if(gameManager.ActualMode == Structs.ModeTypes.Puzzle){
				if(gameManager.ActualWorld == Structs.WorldTypes.BoneGraveyard){
					type += "_2";
				}
				
				if(gameManager.ActualWorld == Structs.WorldTypes.MagicForest){
					type += "_3";
				}
				
				if(gameManager.ActualWorld == Structs.WorldTypes.Supernova){
					type += "_4";
				}
			}else if(gameManager.ActualMode == Structs.ModeTypes.Survivor){
				type += "_4";				
			}
		}

		spriteBubble.spriteId = spriteBubble.GetSpriteIdByName("Ball_" + type);
	}

	public void Reset(){
		isTracedForConnection = false;
		isTraced = false;
		// A bubble that has been destroyed keeps burst set, so the connection trace keeps treating
		// it as a barrier.
		if(!isDetroyed){
			burst = false;
		}
	}

	void CreateBubbleBomb(Vector3 dir){
		GameObject tmpBubble = Instantiate(gameManager.GameplayManager.StrikerController.BubbleBombPrefab, this.transform.position, Quaternion.identity) as GameObject;
		tmpBubble.tag = "Bubble";
		tmpBubble.name = "Bomb";
		
		//poner a todas las burbujas en el mismo padre para facilitar una referencia
		tmpBubble.transform.parent = gameManager.GameplayManager.LevelController.gameObject.transform;
		// RequireReceiver logs an error if the prefab has no Shoot receiver.
		tmpBubble.SendMessage("Shoot", dir, SendMessageOptions.RequireReceiver);
	}

	void OnDestroy(){
		// Bubbles removed by bursting were never added as air bubbles, so only the others are
		// unregistered here.
		if(!isRemoved){
			gameManager.GameplayManager.LevelController.RemoveAirBubble(this);
		}
	}
}
