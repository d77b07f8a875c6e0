/*
 * EndedShow tells the Director the fade finished, then removes this object only if no scene is
 * queued. EndedHide always removes it.
 */
using UnityEngine;

public class FadeController : MonoBehaviour {

    public bool Hide;
    private GameObject director; 

    private void Awake() {
        director = GameObject.Find("Director");
    }
    private void EndedShow() {
        director.SendMessage("FadeCompleted");
		if(GameManager.Instance.SceneToLoad.Equals(string.Empty)) {
			Destroy(gameObject);
		}
    }

    private void EndedHide() {
        Destroy(gameObject);
    }
}
