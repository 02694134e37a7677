/*
 * Tile flip and rotation flags at bits 24 to 26, combinable with bitwise OR.
 */
using System;
using UnityEngine;

[Flags]
public enum tk2dTileFlags
{
	None	= 0,
	FlipX	= 1 << 24,
	FlipY	= 1 << 25,
	Rot90	= 1 << 26,
}
