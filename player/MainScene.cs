using UnityEngine;
using B = global::Build;

// The Main scene as the editor would hold it (SCENES.md).
public static partial class MainScene
{
	public static void Build(bool gamepad)
	{
		B.Obj("root", null, Vector3.zero).AddComponent<Root>();
	}
}
