/*
 * Each time the lose panel is enabled, sets its header and score-type sprites for the current
 * mode, read from the GameManager singleton cached in Awake.
 */
using UnityEngine;

public class PantallaDerrota : MonoBehaviour {

    private GameManager gameManager;

    public UISprite Background;
    public UISprite TextoSuperior;
    public UISprite TipoPuntos;
    public UISprite FondoDiamantes;
    public UISprite Diamante1;
    public UISprite Diamante2;
    public UISprite Diamante3;
    public UILabel LabelScore;
    public UILabel LabelBest;

    void Awake()
    {
        gameManager = GameManager.Instance;
    }

	void Update () 
    {
        
	}

    /// <summary>
    /// GameOver sets these sprites and then activates the panel, which runs this method straight
    /// away. The names written here are therefore the ones shown, and MakePixelPerfect resizes the
    /// header to the sprite it now uses.
    /// </summary>
    void OnEnable()
    {
		if(gameManager.ActualMode == Structs.ModeTypes.Arcade)
		{
            TextoSuperior.spriteName = "failed!";
            TextoSuperior.MakePixelPerfect();
            TipoPuntos.spriteName = "score0001";
		}
        else if (gameManager.ActualMode == Structs.ModeTypes.Puzzle)
        {
            TextoSuperior.spriteName = "failed!";
            TextoSuperior.MakePixelPerfect();
            TipoPuntos.spriteName = "shots";
        }
        else if (gameManager.ActualMode == Structs.ModeTypes.Survivor)
        {
            TextoSuperior.spriteName = "survivor derrota";
            TextoSuperior.MakePixelPerfect();
            TipoPuntos.spriteName = "Level (survivor)";
        }
    }
}
