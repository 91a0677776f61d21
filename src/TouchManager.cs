/*
 * Polls touch or mouse input every frame and routes it to the TouchHandler singleton. A new
 * contact becomes an NPTouch that is offered to the handler's touchDown; accepted touches are
 * stored in currentTouches under their finger id as a string. On later frames the stored touch is
 * updated, its world point is computed, a Moved phase goes to the parent's touchMove and an Ended
 * or Canceled phase to touchUp before the entry is removed. After routing, every registered
 * receiver gets touchesUpdated.
 */
using UnityEngine;
using System.Collections;

//Routes touches and mouse input to the touch handler
public class TouchManager : MonoBehaviour {
	
	
	//PUBLIC:
	public bool useTouchEvents = true;
	
	public Vector3 worldCoordinatesOfTouch;
	public Vector3 screenCoordinatesOfTouch;

	
	//PRIVATE:
	Hashtable currentTouches;
	private ArrayList touchRecievers;
	
	private int tempTouchCount; //number of touches on the screen
	
	private bool virginTouch = true;
	public bool VirginTouch{
		get{ return virginTouch;}
		set{}
	}
	
	void Awake ()
	{
		currentTouches = new Hashtable();
		touchRecievers = new ArrayList();
		
		screenCoordinatesOfTouch = new Vector3(0,0,0);
		
		useTouchEvents = true;
	}
	
	void Update ()
	{
		HandleInput();
    }
	
	private bool HandleMouse()
	{
		bool inputHandled = false;
		
		
		
		// A new mouse touch starts only when nothing is tracked; otherwise the mouse updates the
		// touch stored under key "0", the finger id every mouse touch gets.
		if (Input.GetMouseButtonDown(0) && currentTouches.Count == 0)
		{
			inputHandled = true;
			
			Vector3 mousePosition = Input.mousePosition;

			MouseDown(mousePosition);
		}
		else
		{
			//Need to update the mouse cursor.
			
			string key = string.Format("{0}", 0);
			
			NPTouch npTouch = updateExistingTouchFromMouse(key);
			
			// With no tracked touch the update returns null and HandleTouch reports nothing
			// handled.
			inputHandled = HandleTouch(npTouch, key);
			
		}
		
		
		return inputHandled;
	}

	private bool HandleTouches()
	{
		bool inputHandled = false;


		// Stationary touches are skipped, so their NPTouch is not updated and its age does not
		// grow while the finger rests, which affects the tap and swipe time limits.
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				inputHandled = true;
				
				TouchDown(touch);
			}
			else if(touch.phase != TouchPhase.Stationary)
			{
				string key = string.Format("{0}", touch.fingerId);

				NPTouch npTouch = updateExistingTouchFromTouch(touch, key);

				inputHandled = HandleTouch(npTouch, key);
			}
		}
		
		return inputHandled;

	}
	
	public void setTouchRayCast(NPTouch npTouch) {
		//Updates touch to have ray cast info on what it's touching

		screenCoordinatesOfTouch.x = npTouch.position.x;
		screenCoordinatesOfTouch.y = npTouch.position.y;
		
		Camera usedCamera;
		// The menu uses its UI camera and any other scene the game's current camera; the point is
		// placed on that camera's near clip plane.
		if(TouchHandler.Instance.currentScene == TouchHandler.Scene.Menu)
		{
			usedCamera = UIController_Menu.Instance.UICamera;
		}
		else
		{
			usedCamera = CameraManager.Instance.Controller.currentCamera;
		}
		screenCoordinatesOfTouch.z = usedCamera.nearClipPlane;
		
		// These public fields are overwritten for each routed touch, so after several touches in
		// one frame they hold the last one.
		worldCoordinatesOfTouch = usedCamera.ScreenToWorldPoint(screenCoordinatesOfTouch);
		
	}
	
	private NPTouch updateExistingTouchFromTouch(Touch touch, string key)
	{
		
		NPTouch outputTouch = (NPTouch)currentTouches[key];
		
		if (outputTouch == null){
			return null;
		}

		outputTouch.UpdateTouch(touch);
		
		return outputTouch;
	}
	
	private NPTouch updateExistingTouchFromMouse(string key)
	{
		
		NPTouch outputTouch = (NPTouch)currentTouches[key];
		
		if (outputTouch == null){
			return null;
		}
		
		outputTouch.UpdateMouse(Input.mousePosition, Input.GetMouseButtonUp(0));
		
		return outputTouch;
	}
	
	private void HandleInput()
	{
		bool inputHandled = false;

		if(useTouchEvents)
		{
			inputHandled = HandleTouches();
		}
		else
		{
			inputHandled = HandleMouse();
		}
		
		foreach(NPTouchComponent comp in touchRecievers)
		{
			
			comp.touchesUpdated();

		}

	}
	
	void TouchDown(Touch touch)
	{
		NPTouch npTouch = new NPTouch(touch);

		HandleTouchDown(npTouch);
	}
	
	void MouseDown(Vector3 mousePosition)
	{
		NPTouch npTouch = new NPTouch(mousePosition);

		HandleTouchDown(npTouch);
	}
	
	void HandleTouchDown(NPTouch npTouch)
	{
		setTouchRayCast(npTouch);
		
		// Only touches the handler accepts are stored, so a refused touch never gets move or
		// release events.
		if(TouchHandler.Instance.touchDown(npTouch)){
			
			npTouch.parent = TouchHandler.Instance;

			// A finger id reused before its Ended phase was seen replaces the stale touch.
			currentTouches[string.Format("{0}", npTouch.fingerId)] = npTouch;
			
			virginTouch = false;
			
		}
		
	}
	
	private bool HandleTouch(NPTouch npTouch, string key)
	{

		bool inputHandled = false;
		
		if (npTouch != null){

			setTouchRayCast(npTouch);
			
			// Began and Stationary phases fall through without routing.
			switch(npTouch.phase)
			{
			case TouchPhase.Moved:
				inputHandled = true;
				touchMove(npTouch);
				break;
	
			case TouchPhase.Ended:
			// A Canceled touch goes to touchUp like an ended one, not to touchCancel; the parent
			// is cleared and the entry removed so the finger id can start fresh.
			case TouchPhase.Canceled:
				inputHandled = true;
				touchUp(npTouch);
				
				npTouch.parent = null;
				currentTouches.Remove(key);
				break;
			}
		}
		
		return inputHandled;
	}
	
	private void touchMove(NPTouch touch)
	{
		if(touch.parent != false){
			touch.parent.touchMove(touch);
		}
	}
	
	private void touchUp(NPTouch touch)
	{
		if(touch.parent != false){
			touch.parent.touchUp(touch);
		}
	}
	
	public void registerComponentForUpdateCallback(NPTouchComponent comp)
	{
		// IndexOf keeps a component from being registered twice, so it gets one touchesUpdated per
		// frame.
		if(touchRecievers.IndexOf(comp) == -1){
			touchRecievers.Add(comp);
		}

	}
	
	public void unregisterComponentForUpdateCallback(NPTouchComponent comp)
	{
		touchRecievers.Remove(comp);
	}
	
	//Singleton
	private static TouchManager mInstance = null;
    private static object _lock = new object();

    public static TouchManager Instance
    {
        get{
			
			if (mInstance == null)
        	{
				lock (_lock)
                {
				   // The instance is created on first access inside a new container GameObject
				   // when none is assigned yet.
				   mInstance = new GameObject("TouchManager_ClassContainer").AddComponent<TouchManager>();
			    }
        	}
        	return mInstance;
		}
    }
	
} // TouchManager
