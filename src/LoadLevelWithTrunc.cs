/*
 * Loads one of four menu scenes, picked at random, in the background, trims the sprite to the load
 * progress each frame, then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class LoadLevelWithTrunc : MonoBehaviour {

	public PackedSprite sprite;
	private string sceneToLoad = string.Empty;
	
	void Start()
	{
		StartCoroutine(LoadLevelWithProgress());
	}
	
	IEnumerator LoadLevelWithProgress()
	{
		// The int overload excludes 101, so values run 0 to 100: 0 to 10 gives Traditional, 11 to
		// 20 Classic, 21 to 60 Historic and 61 to 100 Tourist.
		int random = Random.Range(0, 101);
		string sceneToLoad = "Menu_Traditional";
		
		if(random < 11){
			
			sceneToLoad = "Menu_Traditional";
			
		}else if(random < 21){
			
			sceneToLoad = "Menu_Classic";
			
		}else if(random < 61){
			
			sceneToLoad = "Menu_Historic";
			
		}else{
			sceneToLoad = "Menu_Tourist";
		}
		
		

		AsyncOperation async = Application.LoadLevelAsync(sceneToLoad);

		
        while (!async.isDone) 
		{			
			if(sprite != null)
			{
				sprite.TruncateRight(async.progress);
			}
			
			yield return null;
        } 
		
		Destroy(gameObject);

		
	}

}
