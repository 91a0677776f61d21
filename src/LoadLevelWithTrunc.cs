/*
 * Picks one of four menu scenes at random, loads it asynchronously and trims the sprite from the
 * right by load progress each frame.
 */
using UnityEngine;
using System.Collections;

public class LoadLevelWithTrunc : MonoBehaviour {
	public PackedSprite sprite;
	string sceneToLoad = string.Empty;

	// Use this for initialization
	void Start () {
		StartCoroutine(LoadLevelWithProgress());
	}

	IEnumerator LoadLevelWithProgress(){

		// The int overload excludes the max, so this yields 0 to 100: 11, 10, 40 and 40 of the 101
		// values select each scene in order.
		int random = Random.Range(0,101);

		string sceneToLoad = "Menu_Traditional";

		if (random < 11)
		{
			sceneToLoad = "Menu_Traditional";
		}
		else if (random < 21)
		{
			sceneToLoad = "Menu_Classic";
		}
		else if (random < 61)
		{
			sceneToLoad = "Menu_Historic";
		}
		else
		{
			sceneToLoad = "Menu_Tourist";
		}

		AsyncOperation async = Application.LoadLevelAsync(sceneToLoad);

		while (!async.isDone){
			if (sprite != null)
				sprite.TruncateRight(async.progress);
			yield return null;
		}

		Destroy(gameObject);
	}
	
}
