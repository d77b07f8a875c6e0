/*
 * Shows a points value as a label anchored at a position given in native-resolution pixels.
 */
using UnityEngine;

public class LabelPoint : MonoBehaviour {

    public UILabel label;
    public UIAnchor anchor;

    private void OnEnable()
    {
        label = GetComponent<UILabel>();
        anchor = GetComponent<UIAnchor>();
    }

    private void Update()
    {

    }

    public void SetLabel(int puntos, Vector3 pos)
    {
        anchor.panelContainer = transform.parent.gameObject.GetComponent<UIPanel>();
        label.text = puntos.ToString();
        label.MakePixelPerfect();

        // Converts pixels to a screen fraction. For example, an x of 480 at a native width of 960
        // gives 0.5.
        anchor.relativeOffset.x = pos.x / tk2dCamera.inst.nativeResolutionWidth;
		anchor.relativeOffset.y = pos.y / tk2dCamera.inst.nativeResolutionHeight;
    }
}
