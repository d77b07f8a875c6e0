// Stand-in for iTween, the tweening library: moves and punches an object over time, written from
// what the scripts call. A new tween of the same kind on an object replaces the running one.
using UnityEngine;

public class iTween : MonoBehaviour
{
	bool punch;
	Vector3 from, to;
	float time, elapsed;

	static iTween Begin(GameObject target, bool punch, float time)
	{
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.punch == punch && old.enabled)
			{
				old.enabled = false;
				Destroy(old);
			}
		iTween tween = target.AddComponent<iTween>();
		tween.punch = punch;
		tween.time = time;
		return tween;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		iTween tween = Begin(target, false, time);
		tween.from = target.transform.position;
		tween.to = position;
	}

	public static void MoveAdd(GameObject target, Vector3 amount, float time)
	{
		MoveTo(target, target.transform.position + amount, time);
	}

	/// <summary>
	/// Shakes the scale by up to the amount and settles back on the scale it had.
	/// </summary>
	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Vector3 scale = target.transform.localScale;
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.punch && old.enabled) scale = old.from;
		iTween tween = Begin(target, true, time);
		tween.from = scale;
		tween.to = amount;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		if (punch) transform.localScale = from + to * (Mathf.Sin(t * 6 * Mathf.Deg2Rad * 180) * (1 - t));
		else transform.position = t < 1 ? Vector3.Lerp(from, to, t) : to;
		if (t < 1) return;
		enabled = false;
		Destroy(this);
	}
}
