// Stand-in for the NGUI widgets, grid, tools and position tween that the game's scripts call.
using System;
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
	public Color color;
}

public class UISprite : MonoBehaviour { }

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
}

/// <summary>On the Update after repositionNow is set, lays the active children out in a column, one cell apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;
	public bool repositionNow;

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		var rows = transform.children.Where(t => t.gameObject.activeSelf).ToList();
		for (int i = 0; i < rows.Count; i++) rows[i].localPosition = new Vector3(0f, -cellHeight * i, 0f);
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }

	public static void SetActiveChildren(GameObject go, bool state)
	{
		foreach (var child in go.transform.children) child.gameObject.SetActive(state);
	}

	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj != null) UnityEngine.Object.Destroy(obj);
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}
}

public class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseInOut }

	public Method method = Method.Linear;
	public float duration = 1f;
	protected float startTime;

	/// <summary>How far the tween is, 0 to 1, along the method's curve.</summary>
	protected float factor
	{
		get
		{
			float t = Mathf.Min(1f, (Time.time - startTime) / duration);
			return method == Method.EaseInOut ? (1f - (float)Math.Cos(t * Math.PI)) / 2f : t;
		}
	}
}

/// <summary>Moves localPosition from where it was at Begin to the given position over the duration.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		tween.from = go.transform.localPosition;
		tween.to = pos;
		tween.duration = duration;
		tween.startTime = Time.time;
		return tween;
	}

	void Update()
	{
		transform.localPosition = from + (to - from) * factor;
	}
}
