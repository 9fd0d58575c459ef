/*
 * Instantiates a UI prefab from Resources at a path built from the type name; for example,
 * Type.Menu loads UI/Menu/Lorez/LorezMenu.
 */
using UnityEngine;

public class UILoad : MonoBehaviour {
	
	public enum Type {Landing, Menu, Game, Popup};
	
	[SerializeField] private Type TypeToLoad;
	
    private void OnEnable() 
    {
        UILoad.Load(TypeToLoad);
    }
	
	public static void Load(Type type)
	{
		string resolution = "Lorez";
		
		Vector3 placement = Vector3.zero;
		if(type == Type.Game) placement = new Vector3(0, 800, 0);
		
		Instantiate(Resources.Load("UI/" + type.ToString() + "/" + resolution + "/" + resolution + type.ToString()), placement, Quaternion.identity);
	}
	
	public static GameObject LoadGO(Type type)
	{
		string resolution = "Lorez";
		
		Vector3 placement = Vector3.zero;
		if(type == Type.Popup) placement = new Vector3(0, 0, -65);
		
		// Any type loaded while the active scene's name contains Game is raised to y 800, the same
		// offset Load gives Game; a popup loaded there sits at (0, 800, -65).
		if(Application.loadedLevelName.Contains("Game")) placement.y = 800;
		
		return (GameObject)Instantiate(Resources.Load("UI/" + type.ToString() + "/" + resolution + "/" + resolution + type.ToString()), placement, Quaternion.identity);
	}
}
