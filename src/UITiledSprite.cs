using UnityEngine;

/// <summary>
/// Tiled version of the UI sprite.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Reuses all sliced sprite behaviour; only the reported type becomes Tiled.
	/// </summary>
	public override Type type { get { return Type.Tiled; } }
}
