/*
 * Tracks one finger or mouse press across frames. A constructor records the starting state from a
 * Unity Touch or a mouse position. After that, UpdateTouch or UpdateMouse is called with fresh
 * input to advance the phase, elapsed time and position. Each update that moves the point
 * recomputes the unit direction from the start, a clockwise angle from screen-up, and a latched
 * moved flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPTouch
{
	/// <summary>
	/// Pixel distance from the start point that a touch must exceed before moved becomes true.
	/// </summary>
	const float DistanceThreshold = 40f;

	int _tapCount;
	TouchPhase _touchPhase;
	Vector2 _position;
	Vector2 _lastPosition;
	Vector2 _startPosition;
	float _timeAlive;
	
	float _angle;
	bool _moved;
	NPTouchComponent _parent;
	int _fingerId;
	bool _usingMouseEvents;

	Vector2 _direction;

	GameObject _touchedObjectStart;
	List<GameObject> _touchedObjectsOnMove;

	public NPTouch(Touch touch)
	{
		_tapCount = touch.tapCount;
		_touchPhase = touch.phase;
		_position = touch.position;
		_lastPosition = _position;
		_startPosition = _position;
		_timeAlive = 0f;
		_angle = 0f;
		_direction = Vector2.zero;
		_moved = false;
		_parent = null;

		_fingerId = touch.fingerId;

		_touchedObjectsOnMove = new List<GameObject>();
	}

	public NPTouch(Vector3 mousePosition)
	{
		// Mouse presses start as a single tap in the Began phase with finger id 0.
		_tapCount = 1;
		_touchPhase = TouchPhase.Began;
		_position = new Vector2(mousePosition.x, mousePosition.y);
		_lastPosition = _position;
		_startPosition = _position;
		_timeAlive = 0f;
		_angle = 0f;
		_direction = Vector2.zero;
		_moved = false;
		_parent = null;

		_fingerId = 0;
		_usingMouseEvents = true;

		_touchedObjectsOnMove = new List<GameObject>();
	}

	#region Get/Set Accessors

	public NPTouchComponent parent
	{ 
		get 
		{
			return _parent;
		}
		set
		{
			_parent = value;
		}
	}

	public int fingerId
	{
		get
		{
			return _fingerId;
		}
		set
		{ 
		}
	}

	/// <summary>
	/// True for a touch made from the mouse position.
	/// </summary>
	public bool usingMouseEvents
	{
		get 
		{
			return _usingMouseEvents;
		}
		set
		{

		}
	}

	public Vector2 position
	{ 
		get 
		{
			return _position;
		}
		set
		{
		}
	}

	public GameObject TouchedObjectStart
	{
		get
		{
			return _touchedObjectStart;
		}
		set
		{
			_touchedObjectStart = value;
		}
	}

	public List<GameObject> TouchedObjectsOnMove
	{
		get
		{
			return _touchedObjectsOnMove;
		}
		set
		{
			_touchedObjectsOnMove = value;
		}
	}

	public Vector2 Direction
	{
		get
		{
			return _direction;
		}
		set
		{
			_direction = value;
		}
	}

	public float Angle
	{
		get
		{
			return _angle;
		}
		set
		{
			_angle = value;
		}
	}

	public Vector2 startPosition
	{ 
		get 
		{
			return _startPosition;
		}
		set
		{
		}
	}

	public float timeAlive
	{ 
		get 
		{
			return _timeAlive;
		}
		set
		{
		}
	}

	public int tapCount
	{ 
		get 
		{
			return _tapCount;
		}
		set
		{
		}
	}
	
	
	public TouchPhase phase
	{ 
		get 
		{
			return _touchPhase;
		}
		set
		{
		}
	}
	
	
	public bool moved
	{ 
		get 
		{
			return _moved;
		}
		set
		{
			_moved = value;
		}
	}

	#endregion

	#region Update Functions

	public void UpdateTouch(Touch touch)
	{
		_tapCount = touch.tapCount;
		// Clamps the count to at least 1, so a reported tap count of 0 still reads as a single
		// tap.
		if(_tapCount <= 0)
			_tapCount = 1;

		_touchPhase = touch.phase;
		
		// Adds frame time on every call, so timeAlive is elapsed seconds only if this runs once
		// per frame.
		_timeAlive += Time.deltaTime;

		// If finger is not moving, return. phase == stationary.
		if(_touchPhase == TouchPhase.Stationary)
			return;

		// An unchanged position leaves direction, angle and lastPosition as they were.
		if(_position.x == touch.position.x && _position.y == touch.position.y)
			return;

		_lastPosition = _position;
		_position = touch.position;
		
		_direction = (_position - _startPosition).normalized;
		_angle = CalcAngle();
		
		// Latched: once the threshold is passed, moving back toward the start does not clear
		// moved.
		if(_moved == false)
		{
			_moved = HasMoved();
		}
	}

	public void UpdateMouse(Vector3 mousePosition, bool mouseUpEvent)
	{
		// Phase comes from input: mouse up gives Ended, any change in x or y gives Moved,
		// otherwise Stationary. Ended still falls through and updates position, direction and
		// angle.
		_touchPhase = TouchPhase.Stationary;

		if(mouseUpEvent)
			_touchPhase = TouchPhase.Ended;
		else if(mousePosition.x != _position.x)
			_touchPhase = TouchPhase.Moved;
		else if(mousePosition.y != _position.y)
			_touchPhase = TouchPhase.Moved;
		
		_timeAlive += Time.deltaTime;

		// If finger is not moving, return. phase == stationary.
		if(_touchPhase == TouchPhase.Stationary)
			return;
		
		_lastPosition = _position;
		_position.x = mousePosition.x;
		_position.y = mousePosition.y;

		_direction = (_position - _startPosition).normalized;
		_angle = CalcAngle();
		
		if(_moved == false)
		{
			_moved = HasMoved();
		}
	}
	#endregion

	bool HasMoved()
	{
		float dist = Vector2.Distance(_startPosition, _position);

		if(dist > DistanceThreshold)
			return true;

		return false;
	}

	float CalcAngle()
	{
		// calc angle
		float result = Mathf.Rad2Deg * Mathf.Atan2(_direction.y, _direction.x);
		// Shifts and negates the atan2 angle so 0 is up and angles grow clockwise. Direction (1,0)
		// gives 0-90=-90, negated to 90. Direction (-1,0) gives 180-90=90, negated to -90, plus
		// 360 is 270. Results lie in [0, 360).
		result = result - 90;
		result = -result;
		
		if(result < 0f)
			result += 360;
		
		return result;
	}
}
