/*
 * Moves a fired fire or bomb shot along a fixed direction each physics step once Shoot has started
 * it. Trigger contacts either end the shot at the side or top walls, or mark fixed bubbles to
 * burst and ask the level controller to check for falling objects. Destruir does its work at most
 * once: it counts the shot, asks the striker for the next bubble, and handles the sound. The bomb
 * sound stops according to BombasVivas, a counter that bombs share through the gameplay manager.
 */
using UnityEngine;

/// <summary>
/// Fire or bomb shot that flies straight, bursts fixed bubbles it touches, and destroys itself on
/// walls or after enough hits. Its behaviour depends on the object's name, Ball_Fire or Bomb.
/// </summary>
public class BallFire : MonoBehaviour {

    public Vector3 direction;
    public float speed;
    public float bubbleSpeed;
    public int ballsFired;
    public bool isDestroyed;

    AudioSource audioSource;


	public SphereCollider myCollider;
	// Use this for initialization
	void Awake () 
    {
        audioSource = GetComponent<AudioSource>();
		myCollider = GetComponent<SphereCollider>();
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}

    void FixedUpdate()
    {
        // Time.deltaTime inside FixedUpdate is the fixed step, so speed is the distance for this
        // step, and the step length also scales with the length of direction.
        speed = bubbleSpeed * Time.deltaTime;
        transform.position += direction * speed;
    }

    public void Shoot(Vector3 dir)
    {
		// Turns the collider on here, so trigger contacts register from the moment the shot is
		// fired.
		myCollider.enabled = true;
        direction = dir;
        // Marks the board busy; GenerateBubble, called from Destruir, clears it.
        GameManager.Instance.GameplayManager.BoardController.BoardIsBusy = true;
        // Shots travel at half the normal bubble speed.
        bubbleSpeed = Constants.BUBBLE_SPEED / 2 ;	

        if (this.name.Equals("Ball_Fire") && GameManager.Instance.SoundActivated)
        {
            audioSource = NGUITools.PlaySound(GameManager.Instance.GameplayManager.soundBank.Fuego, .9f);            
        }
        else if (GameManager.Instance.SoundActivated)
            audioSource = NGUITools.PlaySound(GameManager.Instance.GameplayManager.soundBank.Bomba, .9f);
    }
      
    void OnTriggerEnter(Collider other)
    {
        // Walls end the shot. The bubble branch is an else-if, so a wall contact never counts as a
        // hit, but the hit-limit check below runs after every trigger.
        if (other.gameObject.name == "Left" || other.gameObject.name == "Right" || other.gameObject.name == "TopBox")
        {
            Destruir();
        }
        else if (other.gameObject.tag == "BubbleFixed")
        {
            if (this.name.Equals("Ball_Fire"))
            {
                LogrosManager.IsUsadoFuego = true;
            }
            else if (this.name.Equals("Bomb"))
            {
                LogrosManager.IsUsadoBomba = true;
            }

            // Each fixed bubble touched counts once. For example, if NUMBER_BALLS_FIRED is 3, the
            // third bubble marked here also ends the shot.
            ballsFired++;
            other.gameObject.GetComponent<Bubble>().burst = true;
            other.gameObject.GetComponent<Bubble>().isTraced = true;
            GameManager.Instance.GameplayManager.LevelController.CheckForAllObjectsFall(true);
        }
        if (ballsFired >= Constants.NUMBER_BALLS_FIRED)
        {
            Destruir();
        }
    }

    void OnCollisionEnter(Collision other)
    {
    }

    void Destruir()
    {
        // Destroy takes effect only at the end of the frame, so more triggers can still arrive.
        // This flag keeps numShotsToDown and GenerateBubble from running twice for one shot.
        if (!isDestroyed)
        {
            GameManager.Instance.GameplayManager.LevelController.numShotsToDown++;
            isDestroyed = true;
            GameManager.Instance.GameplayManager.StrikerController.GenerateBubble();
            if (this.name.Equals("Ball_Fire"))
            {
                // audioSource holds the source that PlaySound returned in Shoot when sound was on,
                // and otherwise the component found in Awake.
                audioSource.Stop();
            }
            else
            {
                // When BombasVivas is 1, the ending bomb stops its sound. With any other value, it
                // sets the counter to 1 and leaves its sound playing.
                if (GameManager.Instance.GameplayManager.BombasVivas == 1)
                {
                    audioSource.Stop();
                }
                else
                    GameManager.Instance.GameplayManager.BombasVivas = 1;
            }
            Destroy(gameObject);
        }
    }
}
