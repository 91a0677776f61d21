/*
 * Receives routed touches, hit-tests them against UI colliders and turns finished touches into
 * tap, double-tap or swipe gestures. On touch down it casts a ray from the touch's point on the
 * menu or game UI camera: in the menu it holds and highlights one NPButton, in the game a collider
 * tagged MainButton sends input to the game manager. Dragging past the UI manager's drag threshold
 * releases the held button without firing it; lifting the touch classifies the gesture first and
 * then fires the held button.
 */
using UnityEngine;

//Handles touches in a game beyond simply routing,
//like swipe, tap, etc

public class TouchHandler : NPTouchComponent
{
	public enum Gesture
	{
		None,
		Tap,
		DoubleTap,
		SwipeUp,
		SwipeDown,
		SwipeLeft,
		SwipeRight
	}
	
	public enum Scene
	{
		Menu,
		Game
	}
	
	private static volatile TouchHandler _instance; //the instance of the TouchHandler Singleton
    private static object _lock = new object(); //a semaphore used for locking the singleton when fetching the instance, to ensure thread safety
	
	public Scene currentScene;
	
	Gesture gesture;
    
    [SerializeField]
    UIManager	uiManager;
    public	bool	HitGameButton	{
        get{ return hitGameButton; }
    }
    
	
	private TouchHandler()
	{
		
	}
	
	public Gesture CurrentGesture
	{
		get { return gesture; }
		set { gesture = value; }
	}
	
  	private void MyAwake()
	{	
		hitTestRay = new Ray(new Vector3(0,0,0), new Vector3(0,0,0));
	}
	
	public override bool touchDown(NPTouch touch)
	{
		if(currentScene == Scene.Menu)
		{
			// The ray starts on the near clip plane of the scene's UI camera and points along
			// world +z, so it reaches colliders in front of that camera.
			hitTestRay.origin = UIController_Menu.Instance.UICamera.ScreenToWorldPoint( new Vector3( touch.position.x, touch.position.y, UIController_Menu.Instance.UICamera.nearClipPlane ) );
		}
		else
		{
			hitTestRay.origin = UIController_Game.Instance.UICamera.ScreenToWorldPoint( new Vector3( touch.position.x, touch.position.y, UIController_Game.Instance.UICamera.nearClipPlane ) );
		}
		hitTestRay.direction = Vector3.forward;
		UITouch = true;
		RaycastHit hitTest;
		
		if(Physics.Raycast(hitTestRay, out hitTest))
		{
			if(currentScene == Scene.Menu)
			{
				// The currentButton check lets only one button be held at a time, even with
				// several fingers down.
				if(hitTest.collider.gameObject.tag == "NPButton" && currentButton == null)
				{
					currentButton = hitTest.collider.gameObject.GetComponent<NPButton>();
					currentButton.TouchDown();
					//Save the touch point - for touchMove checks
					touchDownPoint = UIController_Menu.Instance.UICamera.WorldToScreenPoint(hitTest.point);
				}
			}
			else
			{
				if(hitTest.collider.gameObject.tag == "MainButton")
				{
					GameManager.Instance.ReceiveInput();
				}
			}
		}
		
		// Returning true makes the touch manager store this touch and send its later moves and
		// release here.
		return true;
	}
	
	private float maxSwipeTime = 1.0f;
	
	NPButton currentButton;
	Ray hitTestRay;
	Vector3 touchDownPoint;
	
	bool UITouch = true;
  	bool hitGameButton = false;
	
	/// <summary>
	/// touchDownPoint converts to a Vector2 in the distance check, so only its screen x and y count
	/// and the depth from WorldToScreenPoint is dropped.
	/// </summary>
	public override bool touchMove(NPTouch touch)
	{
        //If we are dragging far enough away, cancel the button press
      if(currentButton != null && Vector2.Distance(touch.position, touchDownPoint) > uiManager.dragThreshold)
      {
		currentButton.TouchCancelled();
        currentButton = null;
        touchDownPoint = Vector3.zero;
      }
		
		return true;
	}
	
	public override bool touchUp(NPTouch touch)
	{
		// Tap is checked before swipe, so a swipe can overwrite it: on a 640-pixel-wide screen a
		// 35-pixel drag never sets moved (40 pixels) but passes 5 percent (32 pixels), so it ends
		// as a swipe.
		CheckTap(touch);
		CheckSwipe(touch);
        if(currentButton != null)
        {    
			currentButton.TouchUp();
            currentButton = null;
            touchDownPoint = Vector3.zero;
        }
        
		return true;
	}
    
    public override void touchCancel(NPTouch touch) { touchUp(touch); }
	
	void CheckTap(NPTouch touch)
	{
		// A tap must end within half of maxSwipeTime, 0.5 seconds, without ever passing the move
		// threshold; the gesture field keeps its value until something overwrites it.
		if(touch.timeAlive <= maxSwipeTime / 2  && !touch.moved)
		{
			if(touch.tapCount <= 1)
			{
                //REgister a tap anywhere
				gesture = Gesture.Tap;
			}
			else
            {
				gesture = Gesture.DoubleTap;
			}
		}
	}
	
	void CheckSwipe(NPTouch touch)
	{
		if(touch.tapCount <= 1 && touch.timeAlive <= maxSwipeTime)
		{
            // Swipe length is a percentage of screen width, so a 100-pixel drag on a
            // 1000-pixel-wide screen gives 10 and qualifies.
            float perc = Vector2.Distance(touch.startPosition, touch.position) / UnityEngine.Screen.width * 100;
            if(perc > 5 && touch.TouchedObjectsOnMove != null)
			{
				float a = touch.Angle;
				
				// Bands follow NPTouch's clockwise angle from up; an angle of exactly 45, 135, 225
				// or 315 matches no band and leaves the gesture unchanged.
				if(a > 315 || a < 45)
				{
					gesture = Gesture.SwipeUp;
				}
				else if(a > 45 && a < 135)
				{
					gesture = Gesture.SwipeRight;
				}
				else if(a > 135 && a < 225)
				{
					gesture = Gesture.SwipeDown;
				} else if(a > 225 && a < 315)
				{
					gesture = Gesture.SwipeLeft;
				}
				
			}
		}
	}
    public static TouchHandler Instance
    {
        get{
			if (_instance == null)
            {
                lock (_lock)
                {
                    // Adding the component runs its Awake at once, which records it as the
                    // instance before GetComponent fetches it again.
                    GameObject container = new GameObject();

                    container.AddComponent("TouchHandler");
                    _instance = container.GetComponent<TouchHandler>();
                    container.name = _instance.GetType().ToString();
                }
            }
            return _instance;
        }
    }
	
    void Awake()
    {
        // A second handler destroys its whole GameObject, so the first one stays the instance.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        if (_instance == null)
        {
            _instance = GetComponent<TouchHandler>();
        }
		
		MyAwake();
    }
}
