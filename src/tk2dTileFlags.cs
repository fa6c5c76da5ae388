/*
 * Tile flags that combine under [Flags], each on its own bit from 24 to 26.
 */
using System;

[Flags]
public enum tk2dTileFlags {
	None	= 0,
	FlipX	= (1<<24),
	FlipY	= (1<<25),
	Rot90	= (1<<26),
}
