/*
 * Pairs a game speed with how long to hold it, for ControlGameSpeed.
 */
using UnityEngine;

[System.Serializable]
public class TransformationGameSpeed
{
	public LANVAREX.GameSpeed Speed;
	public float holdingTime;
	public TransformationGameSpeed(LANVAREX.GameSpeed _speed, float _holdingTime)
	{
		Speed = _speed;
		holdingTime = _holdingTime;
	}
}
