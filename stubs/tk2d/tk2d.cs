// Stand-in for 2D Toolkit (tk2d): sprites, sprite animations and its camera, written from what the
// scripts call. Art is a placeholder: a sprite is its name.
using UnityEngine;

public class tk2dSpriteCollectionData : Object { }

public class tk2dSprite : MonoBehaviour
{
	static System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();

	public Color color = Color.white;
	public int spriteId;

	public string spriteName { get { return spriteId >= 0 && spriteId < names.Count ? names[spriteId] : ""; } }

	/// <summary>
	/// Every name has a blank sprite, numbered on first use.
	/// </summary>
	public int GetSpriteIdByName(string name)
	{
		if (!names.Contains(name)) names.Add(name);
		return names.IndexOf(name);
	}
}

public class tk2dSpriteAnimationFrame
{
	public int spriteId;
	public string eventInfo = "";
}

public class tk2dSpriteAnimationClip
{
	public string name;
	public float fps = 30;
	public bool loop;
	public tk2dSpriteAnimationFrame[] frames;
}

public class tk2dSpriteAnimation : Object
{
	public tk2dSpriteAnimationClip[] clips;

	public int GetClipIdByName(string name) { return System.Array.FindIndex(clips, c => c.name == name); }
}

/// <summary>
/// Plays a clip frame by frame: animationEventDelegate on a frame with eventInfo,
/// animationCompleteDelegate when a clip that does not loop ends.
/// </summary>
public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
	public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);

	public tk2dSpriteAnimation anim;
	public int clipId;
	public AnimationCompleteDelegate animationCompleteDelegate;
	public AnimationEventDelegate animationEventDelegate;
	bool playing;
	float clipTime;
	int frame = -1;

	public static tk2dAnimatedSprite AddComponent(GameObject go, tk2dSpriteAnimation anim, int clipId)
	{
		tk2dAnimatedSprite sprite = go.AddComponent<tk2dAnimatedSprite>();
		sprite.anim = anim;
		sprite.clipId = clipId;
		return sprite;
	}

	public void Play(string name)
	{
		clipId = anim.GetClipIdByName(name);
		playing = clipId >= 0;
		clipTime = 0;
		frame = -1;
		if (playing) SetFrame(0);
	}

	public void MakePixelPerfect() { }

	void SetFrame(int f)
	{
		tk2dSpriteAnimationClip clip = anim.clips[clipId];
		frame = f;
		spriteId = clip.frames[f].spriteId;
		if (!string.IsNullOrEmpty(clip.frames[f].eventInfo) && animationEventDelegate != null) animationEventDelegate(this, clip, clip.frames[f], f);
	}

	void Update()
	{
		if (!playing) return;
		tk2dSpriteAnimationClip clip = anim.clips[clipId];
		clipTime += Time.deltaTime;
		int f = (int)(clipTime * clip.fps);
		if (f >= clip.frames.Length && !clip.loop)
		{
			playing = false;
			if (animationCompleteDelegate != null) animationCompleteDelegate(this, clipId);
			return;
		}
		f %= clip.frames.Length;
		if (f != frame) SetFrame(f);
	}
}

/// <summary>
/// The camera at its native resolution; ScreenExtents is the world area it shows.
/// </summary>
public class tk2dCamera : MonoBehaviour
{
	public static tk2dCamera inst;
	public int nativeResolutionWidth = 640;
	public int nativeResolutionHeight = 960;

	public Rect ScreenExtents
	{
		get
		{
			Camera cam = camera;
			float h = 2 * cam.orthographicSize * cam.rect.height, w = h * Screen.width * cam.rect.width / (Screen.height * cam.rect.height);
			return new Rect(cam.transform.position.x - w / 2, cam.transform.position.y - h / 2, w, h);
		}
	}

	void Awake() { inst = this; }
}
