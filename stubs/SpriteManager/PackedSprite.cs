// Stand-in for the sprite-animation package the scripts use (not served by any registry): a sprite
// with a size and named animations, each with a length in seconds, a loop flag and an end action,
// advanced in the sprite's Update. Nothing is drawn.
using System;
using UnityEngine;

public enum AnimEndAction { Do_Nothing, Destroy }

[Serializable]
public class SpriteAnimation
{
	public string name;
	public float length = 1;
	public bool loop;
	public AnimEndAction onAnimEnd;
}

public class AutoSpriteBase : MonoBehaviour
{
	public float width, height;
	public SpriteAnimation[] animations = new SpriteAnimation[0];
	public int defaultAnim = -1;
	public bool doMirror;
	int current = -1;
	float elapsed;
	bool animating;

	public int CurAnimIndex { get { return current; } }
	public bool IsAnimating() { return animating; }
	public void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public void Start()
	{
		if (defaultAnim >= 0 && !animating)
			PlayAnim(defaultAnim);
	}

	public void PlayAnim(string name)
	{
		int index = Array.FindIndex(animations, a => a.name == name);
		if (index < 0)
			Debug.LogWarning("Animation " + name + " not found on " + gameObject.name);
		else
			PlayAnim(index);
	}

	public void PlayAnim(int index)
	{
		current = index;
		elapsed = 0;
		animating = true;
	}

	public void Update()
	{
		if (!animating)
			return;
		elapsed += Time.deltaTime;
		SpriteAnimation anim = animations[current];
		if (elapsed < anim.length)
			return;
		if (anim.loop)
			elapsed %= anim.length;
		else
		{
			animating = false;
			if (anim.onAnimEnd == AnimEndAction.Destroy)
				Destroy(gameObject);
		}
	}
}

public class PackedSprite : AutoSpriteBase
{
	public SpriteAnimation[] States { get { return animations; } }
}
