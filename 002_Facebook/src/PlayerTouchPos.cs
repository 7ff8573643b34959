using UnityEngine;

public class PlayerTouchPos
{
	public float time;
	public Vector2 pos;
	public float length;
	public float velocity;
	public float angle;
	public float angleDiff;
	public float comuAngleDiff;
	public float relPos;
	public float relPosTo;
	public PlayerTouchPos(){}
	/// <summary>
	/// Copies every field, so the clone does not share later field changes with the original.
	/// </summary>
	public PlayerTouchPos Clone()
	{
		return new PlayerTouchPos{ time = time, pos=pos,length = length, angle=angle, velocity=velocity,angleDiff=angleDiff,comuAngleDiff = comuAngleDiff, relPos=relPos,relPosTo=relPosTo};
	}
}
