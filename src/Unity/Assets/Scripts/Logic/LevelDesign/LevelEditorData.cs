/*
 * Holds one level as plain lists of NPC, end and brick records plus a scene size, all as public
 * fields. Each record's Init sets every field of that record in a single call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
class AllData
{
	public List<NpcsData> Npcs;
	public List<EndsData> Ends;
	public List<BricksData> Bricks;

	public double SceneSize;
}

class NpcsData
{
	public int type;
	public double x;
	public double y;

	public void Init(int _type, double _x, double _y)
	{
		this.type = _type;
		this.x = _x;
		this.y = _y;
	}
}

class EndsData
{
	public int type;
	public double x;
	public double y;

	public void Init(int _type, double _x, double _y)
	{
		this.type = _type;
		this.x = _x;
		this.y = _y;
	}
}

class BricksData
{
	public int type;
	public double x;
	public double y;
	public int npcID;
	public double endY;

	/// <summary>
	/// The parameter order differs from the field order, because npcID comes before the
	/// coordinates.
	/// </summary>
	public void Init(int _type, int _npcID, double _x, double _y, double _endY)
	{
		this.type = _type;
		this.npcID = _npcID;
		this.x = _x;
		this.y = _y;
		this.endY = _endY;
	}
}
