/*
 * Holds integer uv_X and uv_Y coordinates, a DIR and an integer type. All are fixed at
 * construction and read through getters.
 */
using UnityEngine;

public class SpawnGimick {

	int uv_X;
	int uv_Y;
	DIR dir;
	int type;

	public SpawnGimick(int uv_X, int uv_Y, DIR dir, int type)
	{
		this.uv_X = uv_X;
		this.uv_Y = uv_Y;
		this.dir = dir;
		this.type = type;

	}

	public int GetUV_X()
	{
		return uv_X;
	}

	public int GetUV_Y()
	{
		return uv_Y;
	}


	public DIR GetDir()
	{
		return dir;
	}

	public int GetType()
	{
		return type;
	}


}
