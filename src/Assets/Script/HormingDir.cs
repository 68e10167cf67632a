/*
 * Pairs a 2D position with a DIR, set only in the constructor.
 */
using UnityEngine;

public class HormingDir {

	Vector2 pos;
	DIR dir;

	public HormingDir(Vector2 pos, DIR dir)
	{
		this.pos = pos;
		this.dir = dir;
	}

	public Vector2 GetPos(){
		return pos;
	}

	public DIR GetDir(){
		return dir;
	}
}
