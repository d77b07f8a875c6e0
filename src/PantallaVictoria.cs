using UnityEngine;

/// <summary>
/// Win screen. Its fields are filled in by GameplayManager.GameFinished.
/// </summary>
public class PantallaVictoria : MonoBehaviour {

    public UISprite TipoPuntos;
    public UISprite FondoDiamantes;
    public UISprite Diamante1;
    public UISprite Diamante2;
    public UISprite Diamante3;
    public UILabel LabelScore;
    public UILabel LabelBest;
    public GameObject ButtonNext;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {

     
    }
    
}
