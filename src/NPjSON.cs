/*
 * Reads one key from a parsed JSON dictionary and returns null for a key that is absent, null or
 * an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPjSON : MonoBehaviour {
	
	public static object ValueFromJSONDictionary(Dictionary<string, object> dictionary, string key)
	{
		if (!dictionary.ContainsKey (key)) {
			return null;
		}
		
		object value = dictionary [key];
		
		if (value == null) {
			return null;
		}
		
		// A one-element list comes back whole unless its element is null, and longer lists come
		// back unchanged.
		if (typeof( List<object> ) == value.GetType ()) {
			List<object> list = (List<object>)value;
			int itemCount = list.Count;
			
			if (itemCount == 0) {
				return null;
			}
			
			if (itemCount > 1) {
				return value;
			}
			
			object innerValue = list[0];
			
			if (innerValue == null) {
				return null;
			}
		}
		
		return value;
	}
}
