using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Keeps this object alive across scene loads, so the object is not rebuilt each time a
        // scene opens.
        DontDestroyOnLoad(gameObject);
	}
}
