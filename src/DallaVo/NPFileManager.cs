using UnityEngine;
using DallaVo;

namespace DallaVo
{
public class NPFileManager : MonoBehaviour
{		
	public NPFileManager()
	{
		
	}
	
	/// <summary>
	/// Returns the Location of the special save folder
	/// </summary>
	/// 
	public static string privateDirectory()
	{
		return Application.dataPath.ToString();
	}
	
	public static string GetiPhoneDocumentsPath()
	{
		//Get the full path to the app on the device and drop the last folder off	
		//the intent of this path reduction is to get to the "Documents" folder (which isn't mopped during cert), this is used for save load functionality		
		string path=Application.dataPath.Substring(0, Application.dataPath.Length - 5);
		
		//Dropping the "/Data" folder off the end
		path = path.Substring(0, path.LastIndexOf('/'));
		
		//Appending the relative path			
		#if UNITY_IPHONE
		return path + "/Documents";
		#elif UNITY_ANDROID
		//Android's data path is the package itself; its writable folder is the persistent one
		return Application.persistentDataPath;
		#else
		return Application.dataPath;
		#endif
	}
	
	
}
}
