using UnityEngine;

/// <summary>
/// The in-game message line (for example "OUT OF TAP EXPLOSIONS!"). At game over the line is
/// cleared and stays clear for the rest of the round.
/// </summary>
public class TextManager : MonoBehaviour
{
	private static volatile TextManager _instance;
	private static object _lock = new object();
	
	[SerializeField] private SpriteText txt_message;
	
	private string currentText = string.Empty;
	private bool showing = false;
	private bool finished = false;
	
	private TextManager(){}
	
	void MyAwake()
	{
		Apply();
	}
	
	/// <summary>
	/// Shows text, or hides the line when show is false. gameOver clears the line for good: later
	/// calls show nothing.
	/// </summary>
	public void ShowText(bool show, bool gameOver, string text)
	{
		if(gameOver)
			finished = true;
		
		if(show && !finished)
		{
			showing = true;
			currentText = text ?? string.Empty;
		}
		else
		{
			showing = false;
			currentText = string.Empty;
		}
		
		Apply();
	}
	
	private void Apply()
	{
		if(txt_message == null)
			return;
		
		txt_message.Text = currentText;
		
		// The line may sit on this script's own object; only a separate one is switched off.
		if(txt_message.gameObject != gameObject)
			txt_message.gameObject.active = showing;
	}
	
	public static TextManager Instance
	{
	    get
	    {
			if (_instance == null) 
			{
				lock (_lock) 
				{
					GameObject textGO = new GameObject();
					textGO.AddComponent("TextManager");
					_instance = textGO.GetComponent<TextManager>();
					textGO.name = _instance.GetType().ToString();
				}
			}
			return _instance;
		}
	}
	
	void Awake ()
	{
		if (_instance != null && _instance != this) 
		{
			Destroy(this.gameObject);
			return;
		}
		else
		{
			if(_instance == null) _instance = GetComponent<TextManager>();
		}
		MyAwake();
	}
}
