/*
 * Static helpers that collect a Hashtable's values and convert angles between degrees and radians.
 */
using UnityEngine;
using System.Collections;

namespace DallaVo{
public class NPConverter {

	public static ArrayList HashTableToArrayList(Hashtable hTable)
	{
		ArrayList values = new ArrayList();
		
		// Each key is cast to int, so a key of another type throws.
		foreach(int key in hTable.Keys)
		{
			values.Add(hTable[key]);
		}
		return values;
	}

	public static float ConvertToRadians(float angleInDegrees) {
		
		// For example, 90 / 360 * 2π gives π/2, about 1.5708.
		float angleInRadians = angleInDegrees / 360 * (Mathf.PI * 2);
		//Mathf.PI * 2 == 360
		return angleInRadians;
	}

	public static float ConvertToDegrees(float angleInRadians) {
		float angleInDegrees = angleInRadians * (180.0f / Mathf.PI);
		//Mathf.PI * 2 == 360
		return angleInDegrees;
	}
}
}
