/*
 * Holds one serialized list of circle levels and looks entries up by id; GetCircleByIdx turns one
 * of a level's five numbered ring slots into an ArcData with its speed and parsed hit list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class CircleConfig : Config.BaseArchive<CircleConfig>
{
	[SerializeField]
	List<CircleData> dataMaps;
	public CircleData GetValueById(string val)
	{
		if (dataMaps == null)
		{
			return null;
		}
		// Returns the first entry whose id matches, or null when none does.
		return dataMaps.Find (item=>item.id==val);
	}
	public static ArcData GetCircleByIdx(CircleData data, int idx)
	{
		ArcData newdata = new ArcData();
		// Index 0 and anything outside 1 to 5 yield an ArcData with speed 0 and a null hitnum.
		switch (idx)
		{
		case 0:
			break;
		case 1:
			newdata.speed = data.c_1_speed;
			newdata.hitnum = GetHits(data.c_1_hit);
			break;
		case 2:
			newdata.speed = data.c_2_speed;
			newdata.hitnum = GetHits(data.c_2_hit);
			break;
		case 3:
			newdata.speed = data.c_3_speed;
			newdata.hitnum = GetHits(data.c_3_hit);
			break;
		case 4:
			newdata.speed = data.c_4_speed;
			newdata.hitnum = GetHits(data.c_4_hit);
			break;
		case 5:
			newdata.speed = data.c_5_speed;
			newdata.hitnum = GetHits(data.c_5_hit);
			break;
		default:
			break;
		}
		return newdata;
	}
	/// <summary>
	/// Splits on commas and parses each piece; a piece that fails to parse stays 0, so "3,x,5"
	/// gives [3, 0, 5].
	/// </summary>
	static int[] GetHits(string str)
    {
        string[] strs=str.Split(',');
        int[] ints = new int[strs.Length];
        for (int i = 0; i < ints.Length; i++)
        {
            int.TryParse(strs[i], out ints[i]);
        }
        return ints;
    }
	/// <summary>
	/// Returns a new list, so callers can change it without touching dataMaps.
	/// </summary>
	public List<CircleData> GetAllValue()
	{
		List<CircleData> newdatas = new List<CircleData>();
		if (dataMaps != null)
		{
			newdatas.AddRange(dataMaps);
		}
		return newdatas;
	}
}

[Serializable]
public class CircleData
{
	public bool veer;
	public bool expand;
	public int center;
	public string id = "0";
	public int num = 1;
	public int color;
	public float pitch = 1f;
    public string c_1_hit;
    public float c_1_speed;
    public string c_2_hit;
    public float c_2_speed;
    public string c_3_hit;
    public float c_3_speed;
    public string c_4_hit;
    public float c_4_speed;
    public string c_5_hit;
    public float c_5_speed;
}

[Serializable]
public class ArcData
{
    public float speed;
    public int[] hitnum;
}
