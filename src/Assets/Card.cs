/*
 * Holds a tile's grid field, row and cell and the destPos that Game eases it toward, and maps a
 * tile index to a 128-pixel region of its sprite.
 */
using UnityEngine;

public class Card: MonoBehaviour {

	public int field;
	public int row;
	public int cell;
	public Vector3 destPos;
	public Sprite sprite;
	public virtual void  SetupSprite (int index)
	{
		Debug.LogError("FIXME");
		int posX = index % 4;
		int posY = index / 4;
		int resY = 0;
		// Row 3 wraps to pixel 0 and rows 0–2 shift up one tile, e.g. index 13 gives posX 1, posY
		// 3, lower-left (128, 0).
		switch (posY) {
		case 0: resY = 128; break;
		case 1: resY = 2 * 128; break;
		case 2: resY = 3 * 128; break;
		case 3: resY = 0; break;
		}
		sprite.lowerLeftPixel = new Vector2(posX * 128, resY);
		sprite.UpdateUVs();
		Vector3 a = transform.localEulerAngles;
		a.x = -90;
		transform.localEulerAngles = a;
	}
	
	public virtual void ResetSprite()
	{
	}

	public virtual void Main() {}
}
