using UnityEngine;

/// <summary>
/// Pause screen labels, filled in by GameplayManager.ActivatePause.
/// </summary>
public class PantallaPause : MonoBehaviour {

    public UILabel LabelTexto;
    public UILabel LabelScore;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	    	
	}
}
