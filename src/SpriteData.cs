/*
 * Holds a sprite paired with an integer id.
 */
using UnityEngine;

public class SpriteData
{
	public Sprite sprite;
	public int id;
}
