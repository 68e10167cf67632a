/*
 * One spawn entry: frame, DIR, position and type are fixed at construction, plus a flag that
 * changes only through SetUnSpawnFlg.
 */
using UnityEngine;

public class SpawnList {

	int frame;
	DIR dir;
	int pos;
	int type;
	bool unSpawnFlg;

	public SpawnList(int frame, DIR dir, int pos, int type)
	{
		this.frame = frame;
		this.dir = dir;
		this.pos = pos;
		this.type = type;
		// Every new entry starts with the flag set to true.
		this.unSpawnFlg = true;
	}

	public int GetFrame()
	{
		return frame;
	}

	public DIR GetDir()
	{
		return dir;
	}

	public int GetPos()
	{
		return pos;
	}

	public int GetType()
	{
		return type;
	}

	public bool GetUnSpawnFlg()
	{
		return unSpawnFlg;
	}

	public void SetUnSpawnFlg(bool flg){
		this.unSpawnFlg = flg;
	}

}
