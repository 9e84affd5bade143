/*
 * Wraps Unity input so callers use one API on touch devices and on desktop, with the platform byte
 * stored at construction picking the branch in every query. Touch platforms take axes from
 * single-finger drag deltas, zoom from a two-finger pinch, taps from a Began/Ended pair and keys
 * from a CKeyboard. Desktop platforms read the mouse axes, buttons and keys directly. Tap and
 * pinch detection keep state in fields between calls, so they are meant to be polled every frame.
 * On any other platform the queries return zero or false, and getPosition returns (0,
 * Screen.height).
 */
using UnityEngine;

using System;

[Serializable]
public class CInput
{
	/// <summary>
	/// Compared against fixed values by the isX methods, which every query calls to choose its
	/// branch.
	/// </summary>
	public byte platform;
	
    public CInput(System.Object plt) 
    {
    	// Convert.ToByte accepts any IConvertible, such as a RuntimePlatform enum value; values
    	// outside 0–255 throw.
    	platform = Convert.ToByte(plt);
		
		// Created on every platform, but only the touch branches of getKey, getKeyDown and
		// resetKey read it.
		virtualKeyboard = new CKeyboard();
		virtualKeyboard.initKeyboard();
    }


	/// <summary>
	/// Scale applied to vertical touch drag deltas on iOS; Android uses 2.5 times this value.
	/// </summary>
	[NonSerialized]
	public static float IPHONE_Y_AXIS_SCALE = 0.1f;
	/// <summary>
	/// Scale applied to horizontal touch drag deltas on iOS; Android uses 5 times this value.
	/// </summary>
	[NonSerialized]
	public static float IPHONE_X_AXIS_SCALE = 0.1f;

	/// <summary>
	/// Finger distance captured on the first frame of a pinch; getMouseWheel measures each later
	/// frame against it.
	/// </summary>
	public float initTouchDistance;
	/// <summary>
	/// True while a pinch is in progress; it is cleared whenever the two-moving-fingers condition
	/// fails, so the next pinch records a fresh baseline.
	/// </summary>
	public bool start;
	/// <summary>
	/// When set, getXAxis and getYAxis return zero, which suppresses drag input.
	/// </summary>
	public bool insideControl;
	public CKeyboard virtualKeyboard;

	/// <summary>
	/// Tap state is set on a single touch's Began phase and consumed on its Ended phase.
	/// </summary>
	public bool beganDetected;
	public float beganTime;
	public Vector3 tabPos;

	public virtual void setInsideControl(bool en) 
	{
		insideControl = en;
	}
	
	public virtual bool getInsideControl() 
	{
		return insideControl;
	}

	public virtual void  setKeyPressed(  string key ) 
	{
		virtualKeyboard.toggleKey( key );
	}

	/// <summary>
	/// The base version ignores the key and reports false; being virtual, it can be overridden.
	/// </summary>
	public virtual bool toggleKey( string key ) 
	{
		return false;
	}

	public virtual bool isIOS() 
	{
		return 8==platform;
	}
	
	public virtual bool isAndroid() 
	{
		return platform == (byte)RuntimePlatform.Android;
	}

	public virtual bool isWindows() 
	{
		// Windows is recognised by either of two platform values, Mac by value 0 or 1.
		return platform == 2 || platform == 7;
	}
	
	public virtual bool isMac() 
	{
		return platform == 0 || platform == (byte)RuntimePlatform.OSXPlayer;
	}


	/// <summary>
	/// A touch tap counts only when one finger lifts within 0.2 s of landing and less than 20
	/// pixels (4 × 5) from where it landed. For example, a lift 0.1 s later and 12 pixels away
	/// returns true once, because beganDetected is cleared on Ended. On desktop, a press of the v
	/// key counts as a tap.
	/// </summary>
	public virtual bool isTabbed()
	{
		if (isIOS() || isAndroid())
		{
			if (1==Input.touchCount) 
			{
				// The !beganDetected guard keeps the first Began's time and position if Began is
				// seen again before an Ended.
				if ( TouchPhase.Began==Input.GetTouch(0).phase && !beganDetected)
				{
					beganDetected = true;
					beganTime = Time.time;
					tabPos = Input.GetTouch(0).position;
					Debug.Log("Began detected and pos " + tabPos);
				}
				else if ( TouchPhase.Ended==Input.GetTouch(0).phase )
				{
					Debug.Log("End detected");
					if (beganDetected)
					{
						beganDetected = false;
						// tabPos is a Vector3, so only its x and y feed the 2D distance.
						float dist = (Input.GetTouch(0).position - new Vector2(tabPos[0],tabPos[1])).magnitude;
						Debug.Log("Touch Dist " + dist + " and pos " + Input.GetTouch(0).position);
						if (Time.time - beganTime < .2f && dist < 4 * 5.0f)
						{
							Debug.Log("Tab detected");
							return true;
						}
					}
				}
			}
		}
		else if (isWindows() || isMac())
		{
			if (getKeyDown("v"))
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// A touch drag returns the frame's horizontal delta times a platform factor: 0.1 on iOS and
	/// 0.5 on Android, so a 10-pixel drag yields 1 and 5. Frames with several touches or no
	/// movement give 0; desktop returns the Mouse X axis.
	/// </summary>
	public virtual float getXAxis()
	{
		if (insideControl)
			return 0;
		
		float dt = 0;
		if (isIOS()) 
			dt = IPHONE_X_AXIS_SCALE;
		else if (isAndroid()) 
			dt = IPHONE_X_AXIS_SCALE * 5;
			
		if (isIOS() || isAndroid())
		{
			if (1==Input.touchCount) 
			{
				if ( TouchPhase.Moved==Input.GetTouch(0).phase ) 
				{
					Vector2 delta = Input.GetTouch(0).deltaPosition;
					return delta.x * dt;
				}
			}
		}
		else if (isWindows() || isMac())
		{
			return Input.GetAxis("Mouse X");		
		}
		
		return 0;
	}

	/// <summary>
	/// Works like getXAxis in the vertical direction, but Android's factor is 2.5 × 0.1 = 0.25, so
	/// a 10-pixel drag yields 2.5 there and 1 on iOS.
	/// </summary>
	public virtual float getYAxis()
	{
		if (insideControl)
			return 0;
		
		float dt = 0;
		if (isIOS())
			dt = IPHONE_Y_AXIS_SCALE;
		else if (isAndroid())
			dt = IPHONE_Y_AXIS_SCALE * 2.5f;
		
		if (isAndroid() || isIOS())
		{
			if (1==Input.touchCount) 
			{
				if ( TouchPhase.Moved==Input.GetTouch(0).phase ) 
				{
					Vector2 delta = Input.GetTouch(0).deltaPosition;
					return delta.y * dt;
				}
			}
		}
		else if (isWindows() || isMac())
		{
			return Input.GetAxis("Mouse Y");				
		}
		
		return 0;
	}

	//* Return position, but Y coordinate must be inverted.
	public virtual Vector2 getPosition()
	{
		// With no touch on a touch platform it returns (-1, -1), which skips the flip below.
		Vector2 pos= new Vector2();
		if (isIOS() || isAndroid())
		{
			if( Input.touchCount <= 0 )
				return new Vector2( -1, -1 );
				
			pos = Input.touches[0].position;
		}
		else if (isWindows() || isMac()) 
			pos = Input.mousePosition;

		// Unity screen y runs from the bottom; subtracting from Screen.height measures from the
		// top, so y = 100 on a 1080-pixel screen becomes 980.
		pos.y = Screen.height-pos.y;
		return pos;
	}

	/// <summary>
	/// On touch platforms, getKey and getKeyDown read the same virtual key state, so there is no
	/// separate just-pressed edge there.
	/// </summary>
	public virtual bool getKey( string key )
	{
		if (isIOS() || isAndroid())
		{
			return virtualKeyboard.getKeyState( key );
		}
		else if (isMac() || isWindows())
		{
			return Input.GetKey( key );
		}
		
		return false;
	}

	/// <summary>
	/// Touch platforms delegate to the virtual keyboard's resetKeyState; desktop only reports
	/// whether the key is held.
	/// </summary>
	public virtual bool resetKey( string key )
	{
		if (isIOS() || isAndroid())
		{
			return virtualKeyboard.resetKeyState( key );
		}
		else if (isMac() || isWindows())
		{
			return Input.GetKey( key );
		}
		
		return false;
	}

	public virtual bool getKeyDown( string key )
	{
		if (isIOS() || isAndroid())
		{
			return virtualKeyboard.getKeyState( key );
		}
		else if (isMac() || isWindows())
		{
			return Input.GetKeyDown( key );
		}
		
		return false;
	}

	/// <summary>
	/// Touch platforms report true only on the frame the first touch begins; desktop uses the left
	/// mouse button.
	/// </summary>
	public virtual bool getMouseDown()
	{
		if (isIOS() || isAndroid())
		{
			if (Input.touchCount >= 1)
				if ( TouchPhase.Began == Input.GetTouch(0).phase )
					return true;
		}
		else if (isMac() || isWindows())
		{
			return Input.GetMouseButtonDown(0);
		}
		
		return false;
	}

	public virtual bool getMouseUp()
	{
		if (isIOS() || isAndroid())
		{
			// Touch platforms report true when the first touch ends.
			if (Input.touchCount >= 1)
				if ( TouchPhase.Ended == Input.GetTouch(0).phase )
					return true;
		}
		else if (isMac() || isWindows())
		{
			return Input.GetMouseButtonUp(0);
		}
		
		return false;
	}

	/// <summary>
	/// Pinch zoom needs both of the first two touches to be moving. The scale follows the main
	/// camera's orthographic size clamped to 4–12, so size 10 gives 0.05 × 2 = 0.1. Fingers spread
	/// from 100 to 150 pixels then return (1.5 − 1) × 0.1 = 0.05, and pinching in gives negative
	/// values. The result is relative to the pinch's starting distance, not to the previous frame.
	/// </summary>
	public virtual float getMouseWheel()
	{
		if (isIOS() || isAndroid())
		{
			if (Input.touchCount >= 2)
				if( TouchPhase.Moved == Input.GetTouch(0).phase )
					if( TouchPhase.Moved == Input.GetTouch(1).phase  )
					{
						float cameraOrtSize = Camera.main.orthographicSize;
						if( cameraOrtSize > 12 )
							cameraOrtSize = 12;
						if( cameraOrtSize < 4 )
							cameraOrtSize = 4;
						
						float scale = 0.05f * (cameraOrtSize / 5f);
						
						if (!start)
						{
							initTouchDistance = Vector2.Distance( Input.touches[0].position, Input.touches[1].position );
							start = true;
						}

						float newDist = Vector2.Distance( Input.touches[0].position, Input.touches[1].position );				
						float scrollAmount = ( newDist / initTouchDistance - 1 ) * scale;

						return scrollAmount;
					}
					
			// Reached whenever the pinch condition fails; this ends the gesture so the next one
			// records a new initTouchDistance.
			start = false;
			return 0;
		}
		else if (isMac() || isWindows())
		{
			return Input.GetAxis("Mouse ScrollWheel");
		}
		
		return 0;	
	}
}
