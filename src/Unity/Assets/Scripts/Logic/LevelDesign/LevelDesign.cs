/*
 * Declares the NPC shape kinds and brick kinds used in level design.
 */
using UnityEngine;
using UnityEngine.UI;

public enum NpcType
{
	RECT = 0,
	CIRCLE = 1,
	MCIRCLE = 2
}

public enum BrickType
{
	Default = 0,
	Up = 1,
	Down = 2,
	Left = 3,
	Right = 4,
	Hide = 5,
	Move = 6,
	Eraser=-1
}
