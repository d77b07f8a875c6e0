// Stand-in for NGUI, the UI library: its widgets, buttons, tweens and NGUITools, written from what
// the scripts call. Nothing is drawn; a widget holds what it would show.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha { get { return color.a; } set { color.a = value; } }

	/// <summary>
	/// Placeholder art has no pixel size to fit.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled }

	public string spriteName = "";

	public virtual Type type { get { return Type.Simple; } }
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour { }

public class UITextList : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
}

public class UISlider : MonoBehaviour
{
	float mValue;

	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIAnchor : MonoBehaviour
{
	public UIPanel panelContainer;
	public Vector2 relativeOffset;
}

/// <summary>
/// On click, sends its function to the target (itself when none), with the clicked object.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// Fades the widgets of its object from one alpha to another, then sends callWhenFinished to the
/// eventReceiver.
/// </summary>
public class TweenAlpha : MonoBehaviour
{
	public float from;
	public float to = 1;
	public float duration = 1;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float factor;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		UIWidget widget = go.GetComponent<UIWidget>();
		tween.from = widget != null ? widget.alpha : 1;
		tween.to = alpha;
		tween.duration = duration;
		tween.factor = 0;
		tween.enabled = true;
		return tween;
	}

	void Update()
	{
		factor = duration > 0 ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1;
		foreach (UIWidget w in gameObject.GetComponents<UIWidget>()) w.alpha = Mathf.Lerp(from, to, factor);
		if (factor < 1) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUITools
{
	static AudioSource mMusic, mSound;

	public static float musicVolume = 1;
	public static float soundVolume = 1;

	/// <summary>
	/// The source that plays the music; a new one stops the one it replaces.
	/// </summary>
	public static AudioSource musicSource
	{
		get { return mMusic; }
		set
		{
			if (mMusic != null && mMusic != value) mMusic.Stop();
			mMusic = value;
		}
	}

	static AudioSource Source(string name)
	{
		GameObject go = new GameObject(name);
		Object.DontDestroyOnLoad(go);
		return go.AddComponent<AudioSource>();
	}

	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1); }

	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		if (mSound == null) mSound = Source("NGUI Sound");
		mSound.clip = clip;
		mSound.volume = volume * soundVolume;
		mSound.Play();
		return mSound;
	}

	public static void PlayMusic(AudioClip clip, float volume, bool loop)
	{
		if (musicSource == null) musicSource = Source("NGUI Music");
		musicSource.clip = clip;
		musicSource.volume = volume;
		musicSource.loop = loop;
		musicSource.Play();
	}

	public static void StopMusic()
	{
		if (musicSource != null) musicSource.Stop();
	}

	/// <summary>
	/// Instantiates the prefab under the parent, at its origin.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
