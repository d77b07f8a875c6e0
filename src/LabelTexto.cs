/*
 * At Start, sets its UILabel's text from the current game mode; any other mode leaves the text
 * unchanged.
 */
using UnityEngine;

public class LabelTexto : MonoBehaviour
{
	private UILabel label;
	// Use this for initialization
	void Start () 
	{
		label = GetComponent<UILabel>();
	
		if(GameManager.Instance.ActualMode == Structs.ModeTypes.Arcade)
			label.text = "Score";
		else if(GameManager.Instance.ActualMode == Structs.ModeTypes.Puzzle)
			label.text = "Shots";
		else if(GameManager.Instance.ActualMode == Structs.ModeTypes.Survivor)
			label.text = "Level";
	}

}
