// Stand-in for 2D Toolkit (tk2d): the sprite animator and its clips (given by the scene), with frame events.
using UnityEngine;

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }
	public string name;
	public int frames = 1;
	public float fps = 30;
	public WrapMode wrapMode;
	public int[] eventFrames; // frames that fire AnimationEventTriggered
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips;
	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	tk2dSpriteAnimationClip clip;
	bool playing;
	float time;
	int last; // last frame reached

	public tk2dSpriteAnimationClip CurrentClip { get { return clip; } }

	// Starts the clip from frame 0 and shows the sprite of the clip's name.
	public void Play(string name)
	{
		tk2dSpriteAnimationClip c = null;
		if (clips != null) foreach (var x in clips) if (x != null && x.name == name) { c = x; break; }
		if (c == null) { Debug.LogWarning("tk2dSpriteAnimator: no clip " + name); return; }
		clip = c; playing = true; time = 0; last = -1;
		var sp = GetComponent<tk2dBaseSprite>();
		if (sp != null) sp.SetSprite(name);
	}

	public void Stop() { playing = false; }

	void Update()
	{
		if (!playing || clip == null) return;
		var c = clip;
		int n = System.Math.Max(1, c.frames);
		time += Time.deltaTime;
		int f = (int)(time * c.fps);
		while (last < f)
		{
			last++;
			if (c.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && last >= n)
			{
				playing = false;
				if (AnimationCompleted != null) AnimationCompleted(this, c);
				return;
			}
			int fr = last % n;
			if (c.eventFrames != null && System.Array.IndexOf(c.eventFrames, fr) >= 0 && AnimationEventTriggered != null)
				AnimationEventTriggered(this, c, fr);
			if (clip != c || !playing || time == 0) return; // a handler played or stopped
		}
	}
}
