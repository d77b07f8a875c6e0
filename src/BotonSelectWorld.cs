/*
 * Drives one world button on the menu. When the button is enabled, it uses the player's diamond
 * totals to decide whether the world is unlocked, then sets the button sprite and the diamonds
 * label. When clicked, it stores the chosen world and its level list in the shared GameManager and
 * starts the fade into level selection. OnEnable computes IsActivo and OnClick reads it, so a
 * click only works after the button has been enabled.
 */
using UnityEngine;

public class BotonSelectWorld : MonoBehaviour 
{
	public UILabel LabelDiamantes;

	private UIButton boton;
	private GameManager gameManager;
	public MainMenuManager menuManager;

	public Structs.WorldTypes world;

	/// <summary>
	/// False from Awake until OnEnable runs. A world value other than the three handled leaves it
	/// false.
	/// </summary>
	public bool IsActivo;

	void Awake () 
	{
		gameManager = GameManager.Instance;

		boton = GetComponent<UIButton>();
		IsActivo = false;
	}

	void OnEnable()
	{
		if(world==Structs.WorldTypes.BoneGraveyard)
		{
			IsActivo=true;
			LabelDiamantes.text =gameManager.ContarDiamantes(gameManager.listPuntosBone)+"/300";
		}
		else if(world==Structs.WorldTypes.MagicForest)
		{
			// Forest unlocks at 100 diamonds from the Bone list. For example, 99 keeps the padlock
			// sprite and hides the label.
			int cont = gameManager.ContarDiamantes(gameManager.listPuntosBone);

			IsActivo = (cont>=100);

			if(IsActivo)
			{
			LabelDiamantes.text =gameManager.ContarDiamantes(gameManager.listPuntosForest)+"/300";
			boton.tweenTarget.GetComponent<UISprite>().spriteName = "WorldBtn2";

			LabelDiamantes.gameObject.SetActive(true);

			}
			else
			{
				boton.tweenTarget.GetComponent<UISprite>().spriteName = "WorldBtn2Candado";

				LabelDiamantes.gameObject.SetActive(false);

			}
		}
		else if(world==Structs.WorldTypes.Supernova)
		{
			// Supernova needs the Bone and Forest totals combined to reach 200. For example, 120 +
			// 80 unlocks it, and 150 + 40 does not.
			int cont = gameManager.ContarDiamantes(gameManager.listPuntosBone) + gameManager.ContarDiamantes(gameManager.listPuntosForest);

			IsActivo = (cont>=200);

			if(IsActivo)
			{
				LabelDiamantes.text =gameManager.ContarDiamantes(gameManager.listPuntosNova)+"/300";
				boton.tweenTarget.GetComponent<UISprite>().spriteName = "WorldBtn3";

				LabelDiamantes.gameObject.SetActive(true);

			}
			else
			{
				boton.tweenTarget.GetComponent<UISprite>().spriteName = "WorldBtn3Candado";

				LabelDiamantes.gameObject.SetActive(false);

			}
		}
	}
	
	void OnClick()
	{ 
    if(gameManager.SoundActivated)
    {
      NGUITools.PlaySound(menuManager.soundBank.Boton, 0.8f);
    }
		// The menu state check stops a second click from redoing the switch while level selection
		// is already the current state.
		if(IsActivo && gameManager.menuState != Structs.MenuState.PuzzleMode_Level)
		{
			gameManager.menuState = Structs.MenuState.PuzzleMode_Level;

			// The world here comes from the GameObject name, not the world field, so the objects
			// must be named World_1 to World_3.
			if(gameObject.name == "World_1")
			{
				gameManager.ActualWorld = Structs.WorldTypes.BoneGraveyard;
				menuManager.BackgndSelectPuzzle.mainTexture = menuManager.BackPuzzleBones;
				gameManager.listActual = gameManager.listPuntosBone;
			}
			else if(gameObject.name == "World_2")
			{
				gameManager.ActualWorld = Structs.WorldTypes.MagicForest;
				menuManager.BackgndSelectPuzzle.mainTexture = menuManager.BackPuzzleForest;
				gameManager.listActual = gameManager.listPuntosForest;
			}
			else if(gameObject.name == "World_3")
			{
				gameManager.ActualWorld = Structs.WorldTypes.Supernova;
				menuManager.BackgndSelectPuzzle.mainTexture = menuManager.BackPuzzleNova;
				gameManager.listActual = gameManager.listPuntosNova;
			}
			menuManager.ShowFade();
		}
	}
}
