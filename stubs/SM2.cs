// Stand-in for SM2, SpriteManager 2 (a Unity plug-in): drawing is a renderer's part, so nothing is drawn here.
using UnityEngine;

public class SpriteManager : MonoBehaviour {}

public class Sprite : MonoBehaviour
{
	public Vector2 lowerLeftPixel;

	public void UpdateUVs() {}
}
