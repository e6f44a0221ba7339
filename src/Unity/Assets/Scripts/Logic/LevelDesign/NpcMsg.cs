/*
 * A component holding an NPC's type number and its position as floats.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class NpcMsg : MonoBehaviour
{
	public int type;
	public float x;
	public float y;

	public NpcMsg(int _type, float _x, float _y)
	{
		type = _type;
		x = _x;
		y = _y;
	}
}
