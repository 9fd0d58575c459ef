/*
 * Returns the app data folder, or derives a sibling Documents folder from it.
 */
using System;
using UnityEngine;


namespace DallaVo{
public class NPFileManager : MonoBehaviour {

	public static string privateDirectory() {
		
		return Application.dataPath;
	}

	public static string GetiPhoneDocumentsPath() {
		
		// Drops five characters, then the last segment: "/a/App/Data" becomes "/a", then
		// "/a/Documents".
		string path=Application.dataPath.Substring(0,Application.dataPath.Length-5);
		path = path.Substring(0,path.LastIndexOf('/'));
		
		return path+"/Documents";
	}
}
}
