// Small working replacement for 2D Toolkit (not its code): sprites, clipped sprites and text
// meshes over blank placeholder art, and an animator that plays clips over time.
using System;
using UnityEngine;

public class tk2dSpriteCollectionData : UnityEngine.Object { }

public class tk2dSpriteDefinition {
	public string name;
}

/// <summary>Blank placeholder art: any sprite name is accepted and only the name is kept.</summary>
[RequireComponent(typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;
	public Vector3 scale = new Vector3(1, 1, 1);
	public bool FlipX;
	[SerializeField] private string spriteName = "";

	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName }; } }

	public void SetSprite(string name) { spriteName = name; }

	public int SortingOrder {
		get { return renderer.sortingOrder; }
		set { renderer.sortingOrder = value; }
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite {
	public Vector2 clipTopRight = new Vector2(1, 1);
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
}

/// <summary>Blank placeholder art: every clip plays a few frames once, with one event in the middle.</summary>
public class tk2dSpriteAnimationClip {
	public string name;
	public float fps = 10;
	public int frames = 5;
	public int eventFrame = 2;
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
	public float ClipFps;
	private tk2dSpriteAnimationClip current;
	private float clipTime;
	private int frame;
	private bool playing;

	public tk2dSpriteAnimationClip CurrentClip { get { return current; } }

	public tk2dSpriteAnimationClip GetClipByName(string name) {
		return new tk2dSpriteAnimationClip { name = name };
	}

	/// <summary>Starts a clip from its first frame, unless it is the one already playing.</summary>
	public void Play(string name) {
		if (playing && current != null && current.name == name) {
			return;
		}
		current = GetClipByName(name);
		ClipFps = current.fps;
		playing = true;
		SetFrame(0);
	}

	public void SetFrame(int index) {
		frame = index;
		clipTime = index;
		ShowFrame();
	}

	public void Stop() { playing = false; }

	private void ShowFrame() {
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		if (sprite != null) {
			sprite.SetSprite(current.name);
		}
	}

	void Update() {
		if (!playing || current == null) {
			return;
		}
		clipTime += Time.deltaTime * ClipFps;
		tk2dSpriteAnimationClip clip = current;
		while (playing && clip == current && frame + 1 <= clipTime) {
			frame++;
			if (frame >= clip.frames) {
				frame = clip.frames - 1;
				playing = false;
				if (AnimationCompleted != null) {
					AnimationCompleted(this, clip);
				}
				return;
			}
			if (frame == clip.eventFrame && AnimationEventTriggered != null) {
				AnimationEventTriggered(this, clip, frame);
			}
		}
	}
}
