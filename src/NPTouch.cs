/*
 * Tracks one finger or the mouse as a single touch across frames, keeping its start, current and
 * previous positions, its age, a normalized direction from the start and a clockwise angle. The
 * touch manager builds one when contact begins and then calls UpdateTouch or UpdateMouse on later
 * frames. Each update adds Time.deltaTime to the age, but only a changed position recomputes
 * direction, angle and the moved latch. The parent field holds the component that accepted the
 * touch and receives its later events.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPTouch
{
	private int _tapCount;
	private TouchPhase _touchPhase;
	private Vector2 _position;
	private Vector2 _lastPosition;
	private Vector2 _startPosition;
	private float _timeAlive;
	private Vector2 _direction;
	private float _angle;
	private bool _moved;
	private NPTouchComponent _parent;
	private bool _usingMouseEvents;
	
	private int _fingerId;
    
    private GameObject _touchedObjectStart;
    private List<GameObject> _touchedObjectsOnMove;
	
	/// <summary>
	/// Last and start positions begin equal to the current one, so direction is measured from where
	/// the finger landed.
	/// </summary>
	public NPTouch(Touch touch)
	{
        _tapCount = touch.tapCount;
        _touchPhase = touch.phase;
        _position = touch.position;
        _lastPosition = _position;
		_startPosition = _position;
        _timeAlive = 0.0f;
        _angle = 0.0f;
        _direction = Vector2.zero;
        _moved = false;
        _parent = null;
		
		_fingerId = touch.fingerId;
		
		_touchedObjectsOnMove = new List<GameObject>();
    }

    /// <summary>
    /// A mouse touch always gets finger id 0 and tap count 1, so the manager finds it under the
    /// same key as a first finger.
    /// </summary>
    public NPTouch(Vector3 mousePosition)
    {
        _tapCount = 1;
        _touchPhase = TouchPhase.Began;
        _position = new Vector2(mousePosition.x, mousePosition.y);
        _lastPosition = _position;
        _startPosition = _position;
        _timeAlive = 0.0f;
        _angle = 0.0f;
        _direction = Vector2.zero;
        _moved = false;
        _parent = null;
        _fingerId = 0;
        _usingMouseEvents = true;
		
		_touchedObjectsOnMove = new List<GameObject>();
    }
	
	public NPTouchComponent parent
	{
		get{ return _parent; }
		set{ _parent = value;}
	}
	
	public int fingerId
	{
		get{ return _fingerId; }
		// The empty setters here and on several properties below discard assignments; these values
		// change only through the constructors and update methods.
		set{}
	}
	
	public bool usingMouseEvents
	{
		get{ return _usingMouseEvents;}
		set{}
	}
	
	public Vector2 position
	{
		get{ return _position; }
		set{ }
	}
    
    public GameObject TouchedObjectStart
    {
        get { return _touchedObjectStart; }
        set { _touchedObjectStart = value; }
    }
    
    public List<GameObject> TouchedObjectsOnMove
    {
        get { return _touchedObjectsOnMove; }
        set { _touchedObjectsOnMove = value; }
    }
	
	public Vector2 Direction
    {
        get { return _direction; }
        set { _direction = value; }
    }

    public float Angle
    {
        get { return _angle; }
        set { _angle = value; }
    }
	
	public Vector2 startPosition
	{
		get{ return _startPosition;}
		set{}
	}

    public float timeAlive
    {
        get { return _timeAlive; }
        set { }
    }

    public int tapCount
    {
        get { return _tapCount; }
        set { }
    }

    public TouchPhase phase
    {
        get { return _touchPhase; }
        set { }
    }
	
	public bool moved
	{
		get{ return _moved;}
		set{ _moved = value;}
	}
	
	public void UpdateTouch(Touch touch)
    {
		
        _tapCount = touch.tapCount;
		// A reported tap count of zero or less is raised to 1, so the tap and swipe checks always
		// see at least a single tap.
		if(_tapCount <= 0){
			_tapCount = 1;
		}
		
        _touchPhase = touch.phase;
        _timeAlive += Time.deltaTime;
		
		// Stationary frames and frames with an unchanged position still add to the age but leave
		// direction, angle and moved as they were.
		if(_touchPhase == TouchPhase.Stationary){
			return;
		}
		
		if(_position.x == touch.position.x){
			if(_position.y == touch.position.y){
				return;
			}
		}
		
        _lastPosition = _position;
        _position = touch.position;
		
		// Direction and angle are measured from the start point, not from the previous frame, so
		// they describe the whole drag.
		_direction = (_position-_startPosition).normalized;
		_angle = CalcAngle();
        
		// Once moved is true it stays true, even if the finger returns to its start.
		if(_moved == false)
		{
			_moved = HasMoved();
		}
    }

    public void UpdateMouse(Vector3 mousePosition, bool mouseUpEvent)
    {
        _touchPhase = TouchPhase.Stationary;
        
        // The phase is derived here: a button release gives Ended, any change in x or y gives
        // Moved, otherwise Stationary.
        if (mouseUpEvent)
            _touchPhase = TouchPhase.Ended;
        else if (mousePosition.x != _position.x)
            _touchPhase = TouchPhase.Moved;
        else if (mousePosition.y != _position.y)
            _touchPhase = TouchPhase.Moved;

        _timeAlive += Time.deltaTime;
		
		if(_touchPhase == TouchPhase.Stationary){
			return;
		}
		
        _lastPosition = _position;
        _position.x = mousePosition.x;
        _position.y = mousePosition.y;
		
		_direction = (_position-_startPosition).normalized;
		_angle = CalcAngle();
        
		if(_moved == false)
		{
			_moved = HasMoved();
		}
    }

    // Returns true if the touch has moved more than a threshold value since it was created
    private bool HasMoved()
    {
		// The threshold is in screen pixels; a move from (100,100) to (130,130) is about 42.4 and
		// counts as moved.
		float distance = Vector2.Distance(_startPosition, _position);
        if (distance > 40)
		{
			return true;
		}
		
        return false;
    }
	
	private float CalcAngle()
    {
        // Angles run clockwise from straight up, from 0 up to but not including 360: direction
        // (0,1) gives 0, (1,0) gives 90, (0,-1) gives 180 and (-1,0) gives 270.
        float angle = Mathf.Rad2Deg * Mathf.Atan2(_direction.y, _direction.x) - 90f;
		angle = -angle;
        if (angle < 0) angle += 360;
        return angle;
    }
	
}
