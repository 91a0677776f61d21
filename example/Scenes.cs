// The example's scene list: every scene the scripts load and every UI prefab UILoad asks Resources for,
// registered with the stand-in engine as Unity's build settings and Resources folder would hold them.
using UnityEngine;

public static class Scenes
{
	// The menu scenes (Menu_Traditional|Classic|Historic|Tourist, UI/Landing, UI/Menu, UI/Popup) and the
	// game scenes (Game_*, UI/Game). Registering again replaces the builders; it is safe to call more than once.
	public static void RegisterAll()
	{
		MenuScenes.Register();
		GameScenes.Register();
	}
}
