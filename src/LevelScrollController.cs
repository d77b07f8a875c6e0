using UnityEngine;
using Structs;

public class LevelScrollController : MonoBehaviour {

	public MainMenuManager MainMenu;
	public GameObject ScrollItem;
    public GameObject GridArcade;
    public GameObject GridBone;
    public GameObject GridForest;
    public GameObject GridNova;
    public ModeTypes modeType;

    private GameManager gameManager;
    private int levels;

    private void Awake() {
        gameManager = GameManager.Instance;
    }

    /// <summary>
    /// Builds one grid cell per level, named "1".."levels" so each LevelScrollItem can parse its
    /// own number from the name.
    /// </summary>
    public void MountLevels(int levels, GameObject prefab, GameObject parent) {
        for (int i = 0; i < levels; i++) {
            GameObject levelItem = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            // The name must stay a plain integer string: LevelScrollItem.Awake parses it with
            // int.Parse. The cell prefab is saved inactive, so Awake runs here, once it is named.
            levelItem.name = (i+1).ToString();
            levelItem.SetActive(true);
            levelItem.transform.parent = parent.transform;
            levelItem.transform.localPosition = Vector3.zero;
            levelItem.transform.localScale = Vector3.one;
            LevelScrollItem levelScrollItem = levelItem.GetComponent<LevelScrollItem>();
            levelScrollItem.Nivel.text = (i + 1).ToString();
            // Button clicks on every cell are sent to the main menu object.
            levelItem.GetComponentInChildren<UIButtonMessage>().target = MainMenu.gameObject;
        }
    }
}
