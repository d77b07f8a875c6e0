/*
 * Picks the background sprite for one cell of the level scroll from the player's progress. Awake
 * turns the cell's name into a level number and a zero-based index into GameManager.listActual.
 * OnEnable reads that entry and the one before it, and chooses among the cuadradonivel sprites.
 */
using UnityEngine;
using Structs;

public class LevelScrollItem : MonoBehaviour {

    public UISprite Background;
    public UILabel Nivel;

    private GameManager gameManager;
    private int Numero;
    private int Id;

	// Use this for initialization
	void Awake () {
        gameManager = GameManager.Instance;
        // MountLevels activates the cell once it has named it, so the name here is the number.
        Nivel.text = int.Parse(this.name).ToString();
        Numero = int.Parse(this.name);
        Id = Numero - 1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void OnEnable() {
        gameManager = GameManager.Instance;
        // The first level is never locked. A later one gets the locked sprite only when it is not
        // active and the previous level is not finished. For example, Id 4 is locked while
        // listActual[4] is inactive and listActual[3] is unfinished.
        if (Id != 0) {
            if (!gameManager.listActual[Id].IsActivo) {
                if (!gameManager.listActual[Id - 1].IsFinalizado) {
                    Background.spriteName = "cuadradonivelcandado";
                    return;
                }
            }
        }
        if (gameManager.ActualMode == ModeTypes.Arcade){
            // Thresholds are tested from PuntosD3 down, so a best score of at least PuntosD3 stops
            // at the first branch. Meeting neither threshold still gives the level-1 sprite if the
            // level is finished.
            if (gameManager.listActual[Id].MejorPuntuacion >= gameManager.listActual[Id].PuntosD3) {
                Background.spriteName = "cuadradonivel3";
            }
            else if (gameManager.listActual[Id].MejorPuntuacion >= gameManager.listActual[Id].PuntosD2) {
                Background.spriteName = "cuadradonivel2";
            }
            else if (gameManager.listActual[Id].IsFinalizado) {
                Background.spriteName = "cuadradonivel1";
            }
            else {
                Background.spriteName = "cuadradonivel";
            }
        }
        else if (gameManager.ActualMode == ModeTypes.Puzzle) {
            // Puzzle compares with <=, so a lower best score ranks higher, the reverse of Arcade.
            // Every graded branch here also requires the level to be finished.
            if (gameManager.listActual[Id].IsFinalizado && gameManager.listActual[Id].MejorPuntuacion <= gameManager.listActual[Id].PuntosD3) {
                Background.spriteName = "cuadradonivel3";
            }
            else if (gameManager.listActual[Id].IsFinalizado && gameManager.listActual[Id].MejorPuntuacion <= gameManager.listActual[Id].PuntosD2) {
                Background.spriteName = "cuadradonivel2";
            }
            else if (gameManager.listActual[Id].IsFinalizado) {
                Background.spriteName = "cuadradonivel1";
            }
            else {
                Background.spriteName = "cuadradonivel";
            }
        }
    }
}
