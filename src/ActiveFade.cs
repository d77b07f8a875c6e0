/*
 * Each enable asks the Director, looked up once in Awake, to run HideFade if it has one.
 */
using UnityEngine;

public class ActiveFade : MonoBehaviour {

    private GameObject director;
    private void Awake() {
        director = GameObject.Find("Director");
    }
	// Use this for initialization
	void OnEnable () {
        director.SendMessage("HideFade", SendMessageOptions.DontRequireReceiver);
	}
}
