/*
 * Plain data for one goal cell: its position, a used flag, and a target character and color.
 */
using UnityEngine;

internal class GoalPosition {
	public Vector2 postion;
	public bool alreadyUsed;
	public char targetChar;
	public char targetColor;

}
