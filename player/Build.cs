using UnityEngine;

// Small helpers the scene builders share: what the Unity editor would hold as scene data.
public static class Build
{
	// The loading ring each gaze button fills; a builder sets it before making its buttons.
	public static tk2dSprite ring;

	public static GameObject Obj(string name, Transform parent, Vector3 localPosition, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent);
		go.transform.localPosition = localPosition;
		if (!active)
			go.SetActive(false);
		return go;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	// A box trigger on the gaze layer (8) with a gazeInteract whose onFocus calls target.method
	// (with arg, if given). Enter and exit listeners go on the returned component.
	public static gazeInteract GazeButton(string name, Transform parent, Vector3 localPosition, Object target, string method, object arg = null)
	{
		GameObject go = Obj(name, parent, localPosition);
		go.layer = 8;
		Box(go, new Vector3(2, 2, 1), true);
		gazeInteract gi = go.AddComponent<gazeInteract>();
		gi.loadingSprite = ring;
		if (target != null && arg != null)
			gi.onFocus.AddListener(target, method, arg);
		else if (target != null)
			gi.onFocus.AddListener(target, method);
		return gi;
	}

	public static tk2dTextMesh Text(string name, Transform parent, Vector3 localPosition, string text)
	{
		tk2dTextMesh t = Obj(name, parent, localPosition).AddComponent<tk2dTextMesh>();
		t.text = text;
		return t;
	}

	public static tk2dSprite Sprite(string name, Transform parent, Vector3 localPosition, string sprite, Color color)
	{
		tk2dSprite s = Obj(name, parent, localPosition).AddComponent<tk2dSprite>();
		s.SetSprite(sprite);
		s.color = color;
		return s;
	}

	// An Animation holding a clip of the given length for each name; the first is its default.
	public static Animation Anim(GameObject go, float seconds, params string[] clips)
	{
		Animation anim = go.AddComponent<Animation>();
		foreach (string clip in clips)
			anim.AddClip(new AnimationClip { name = clip, length = seconds }, clip);
		return anim;
	}

	// A box trigger whose RoadPartTrigger calls target.method when the rider enters it.
	public static GameObject Trigger(string name, Transform parent, Vector3 localPosition, Vector3 size, Object target, string method)
	{
		GameObject go = Obj(name, parent, localPosition);
		Box(go, size, true);
		go.AddComponent<RoadPartTrigger>().bikeHit.AddListener(target, method);
		return go;
	}

	public static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}
}

public static class Scenes
{
	public static void Register(bool gamepad)
	{
		Engine.RegisterScene("Menu", MenuScene.Build);
		Engine.RegisterScene("Main", () => MainScene.Build(gamepad));
	}
}
