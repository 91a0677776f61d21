using UnityEngine;

//This is a lite wrapper for UI objects
public class NPButton : MonoBehaviour {
    public	MonoBehaviour	Invoking_Script;
    public	string			Method_To_Invoke;
    public	AudioSource		Sound_On_Click;
    public  Color   activeHighlight = new Color(1,0,0,1);
    public  bool    singleInvoke    = false;
    private bool    invoked         = false;
    private SpriteText text;
	// Use this for initialization
	void Awake () {
        text = GetComponent<SpriteText>();
	}
	
    //The button is currently down
    public void TouchDown()
    {    
        // Once a single-invoke button has fired, it no longer highlights or fires again.
        if(!invoked || !singleInvoke){
		    text.SetColor(activeHighlight);
        }
    }
    //The button has been pressed
    public void TouchUp()
    {
        if(!invoked || !singleInvoke){
            
            invoked = true;
            
            text.SetColor(Color.white);
	        
            Sound_On_Click.Play();
            //Do callback
	        Invoking_Script.Invoke(Method_To_Invoke, 0);
       }
    }
    //Touch has been cancelled
    public void TouchCancelled()
    {
        // A cancelled press only resets the highlight; invoked stays unchanged.
        text.SetColor(Color.white);
    }
}
