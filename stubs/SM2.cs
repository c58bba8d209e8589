// Stand-in for SM2, SpriteManager 2 (a Unity plug-in): drawing is a renderer's part, so the tile is printed, not drawn.
using System;
using UnityEngine;

public class SpriteManager : MonoBehaviour {}

public class Sprite : MonoBehaviour
{
	public Vector2 lowerLeftPixel;

	public void UpdateUVs() { Console.WriteLine("sprite: " + gameObject.name + " shows the tile at " + lowerLeftPixel.x + "," + lowerLeftPixel.y); }
}
