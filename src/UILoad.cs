/*
 * Instantiates a UI prefab from Resources at UI/<type>/Lorez/Lorez<type>, so Menu loads
 * UI/Menu/Lorez/LorezMenu; OnEnable loads the serialized type.
 */
using UnityEngine;

public class UILoad : MonoBehaviour
{
	public enum Type
	{
		Landing,
		Menu,
		Game,
		Popup,
	}

	[SerializeField]
	Type TypeToLoad;
	
	void OnEnable()
	{
		Load( TypeToLoad );
	}

	public static void Load( Type type )
	{
		string cmpName = "Lorez"; UnityEngine.Object prefab = null;
		Vector3 pos = Vector3.zero;

		if( type == Type.Game ) { pos = new Vector3(0, 800, 0); }

		prefab = Resources.Load("UI/" + type.ToString() + "/" + cmpName + "/" + cmpName + type.ToString() );


		Instantiate( prefab, pos, Quaternion.identity );
	}

	public static GameObject LoadGO( Type type )
	{
		string cmpName = "Lorez"; UnityEngine.Object prefab = null;
		Vector3 pos = Vector3.zero;

		// LoadGO instead pushes popups to z -65 and lifts any type to y 800 when the loaded
		// scene's name contains Game, then returns the instance.
		if( type == Type.Popup ) { pos.z = -65; }
		if( Application.loadedLevelName.Contains("Game") ) { pos.y = 800; }

		prefab = Resources.Load("UI/" + type.ToString() + "/" + cmpName + "/" + cmpName + type.ToString() );
		return (GameObject)Instantiate( prefab, pos, Quaternion.identity );
	}
}
