// Stand-in for EZ GUI / SpriteManager 2 (PackedSprite, UVAnimation, SpriteText, UIButton, UIPanel, UIScrollList, UIProgressBar, UITextField): state only, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Shared state of the EZ GUI controls: colour and visibility.</summary>
public abstract class SpriteRoot : MonoBehaviour
{
	bool hidden;
	public Color Color { get; private set; } = Color.white;
	public void SetColor(Color c) { Color = c; }
	public void Hide(bool tf) { hidden = tf; }
	public bool IsHidden() => hidden;
}

[Serializable]
public class UVAnimation
{
	public string name;
	public float framerate = 15f;
	/// <summary>Frames in the animation (the art itself is not kept).</summary>
	public int frameCount = 1;
	/// <summary>0 plays once, -1 loops for ever, n loops n more times.</summary>
	public int loopCycles;
	public int index;
	internal int curFrame;
	public int GetCurPosition() => curFrame;
}

public class PackedSprite : SpriteRoot, Testable.IPackedSprite
{
	public UVAnimation[] animations = new UVAnimation[0];
	public float width = 1f, height = 1f;
	public bool pixelPerfect;
	UVAnimation cur;
	int step = 1, cyclesDone;
	float elapsed;
	bool animating;

	public UVAnimation[] Animations => animations;
	public Vector3 Offset { get; set; }
	public int CurAnimIndex => cur == null ? -1 : Array.IndexOf(animations, cur);
	public UVAnimation GetCurAnim() => cur;
	public UVAnimation GetAnim(string name) => animations.FirstOrDefault(a => a.name == name);
	public bool IsAnimating() => animating;

	public void PlayAnim(int index)
	{
		if (index == -1) return; // CurAnimIndex with no animation
		if (index < 0 || index >= animations.Length) { Debug.LogError("PackedSprite " + name + ": animation index " + index + " is out of range"); return; }
		PlayAnim(animations[index]);
	}
	public void PlayAnim(string name)
	{
		var a = GetAnim(name);
		if (a != null) PlayAnim(a);
	}
	public void PlayAnim(UVAnimation anim) => Begin(anim, 1);
	public void PlayAnimInReverse(int index)
	{
		if (index >= 0 && index < animations.Length) Begin(animations[index], -1);
	}
	void Begin(UVAnimation anim, int direction)
	{
		cur = anim;
		anim.index = Array.IndexOf(animations, anim);
		step = direction; cyclesDone = 0; elapsed = 0;
		anim.curFrame = direction > 0 ? 0 : Math.Max(0, anim.frameCount - 1);
		animating = anim.frameCount > 1 || anim.loopCycles != 0;
	}
	public void StopAnim() { animating = false; }

	public void Update()
	{
		if (!animating || cur == null || cur.framerate <= 0) return;
		elapsed += Time.deltaTime;
		float spf = 1f / cur.framerate;
		while (animating && elapsed >= spf)
		{
			elapsed -= spf;
			Advance();
		}
	}

	void Advance()
	{
		int last = Math.Max(0, cur.frameCount - 1), next = cur.curFrame + step;
		if (next >= 0 && next <= last) { cur.curFrame = next; return; }
		if (cur.loopCycles < 0 || cyclesDone < cur.loopCycles) { cyclesDone++; cur.curFrame = step > 0 ? 0 : last; }
		else animating = false;
	}
}

public class SpriteText : SpriteRoot
{
	public enum Anchor_Pos { Middle_Center }
	string text = "";
	public string Text { get { return text; } set { text = value ?? ""; } }
	/// <summary>
	/// Both ignore their argument here, whereas EZ GUI's SpriteText moves its anchor and resizes
	/// its characters.
	/// </summary>
	public void SetAnchor(Anchor_Pos a) { }
	public void SetCharacterSize(float size) { }
}

public class UIButton : SpriteRoot { }

public class UIProgressBar : SpriteRoot
{
	float value;
	public float Value { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}

public class UITextField : SpriteRoot
{
	string text = "";
	public string Text { get { return text; } set { text = value ?? ""; } }
}

/// <summary>A panel shown by BringIn and hidden by Dismiss, at once (no transitions).</summary>
public class UIPanel : MonoBehaviour
{
	public bool deactivateAllOnDismiss;
	/// <summary>True between BringIn and Dismiss.</summary>
	public bool broughtIn;

	public void BringIn()
	{
		if (deactivateAllOnDismiss) gameObject.SetActiveRecursively(true);
		else gameObject.SetActive(true);
		broughtIn = true;
	}
	public void Dismiss()
	{
		broughtIn = false;
		if (deactivateAllOnDismiss) gameObject.SetActiveRecursively(false);
	}
}

public class UIScrollList : MonoBehaviour
{
	readonly List<GameObject> items = new List<GameObject>();
	public int Count => items.Count;
	/// <summary>
	/// Only reparents and records the item; EZ GUI's scroll list also positions the item among the
	/// others.
	/// </summary>
	public void AddItem(GameObject item)
	{
		item.transform.parent = transform;
		items.Add(item);
	}
	public void ClearList(bool destroy)
	{
		if (destroy) foreach (var i in items) Destroy(i);
		items.Clear();
	}
}
