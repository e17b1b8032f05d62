/*
 * Tracks the held state of the arrow keys and the A and D keys across frames. It also answers
 * per-frame queries for Return presses, for touches or clicks inside a rectangle, and for device
 * tilt. Awake publishes the static instance that Player, Main and LevelManager read. The held
 * flags change only in Update, so a reader that runs earlier in the same frame sees the previous
 * frame's state.
 */
using UnityEngine;

public class InputManager : MonoBehaviour 
{
	private static InputManager instance;
	
	private bool buttonRightPressed;
	private bool buttonLeftPressed;
    private bool ALTbuttonRightPressed;
    private bool ALTbuttonLeftPressed;

	readonly private KeyCode buttonRight = KeyCode.RightArrow;
	readonly private KeyCode buttonLeft = KeyCode.LeftArrow;
	readonly private KeyCode ALTbuttonRight = KeyCode.D;
    readonly private KeyCode ALTbuttonLeft = KeyCode.A;
	
	public static InputManager Instance
	{
		get {return instance;}
	}
	
	void Awake()
	{
		instance = this;
		
		buttonLeftPressed = false;
		buttonRightPressed = false;
	}
	
	void Update() 
	{
		#region LeftButton

        // Each key uses a two-state toggle: while up it waits for GetKeyDown, and while held it
        // waits for GetKeyUp. The flag therefore stays true for every frame between press and
        // release.
        if (!buttonLeftPressed)
		{
			if(Input.GetKeyDown(buttonLeft))
			{
				buttonLeftPressed = true;
			}
		}
		else
		{
			if(Input.GetKeyUp(buttonLeft))
			{
				buttonLeftPressed = false;
			}	
		}

        #endregion
        #region RightButton

		if(!buttonRightPressed)
		{
			if(Input.GetKeyDown(buttonRight))
			{
				buttonRightPressed = true;
			}
		}
		else
		{
			if(Input.GetKeyUp(buttonRight))
			{
				buttonRightPressed = false;
			}	
		}

        #endregion
        #region ALT LeftButton

        if (!ALTbuttonLeftPressed)
        {
            if (Input.GetKeyDown(ALTbuttonLeft))
            {
                ALTbuttonLeftPressed = true;
            }
        }
        else
        {
            if (Input.GetKeyUp(ALTbuttonLeft))
            {
                ALTbuttonLeftPressed = false;
            }
        }

        #endregion
        #region ALT RightButton

        if (!ALTbuttonRightPressed)
        {
            if (Input.GetKeyDown(ALTbuttonRight))
            {
                ALTbuttonRightPressed = true;
            }
        }
        else
        {
            if (Input.GetKeyUp(ALTbuttonRight))
            {
                ALTbuttonRightPressed = false;
            }
        }

        #endregion
    }
	
	/// <summary>
	/// True only on the frame Return goes down, not while it is held.
	/// </summary>
	public bool GetAnyTouch()
	{
		return Input.GetKeyDown(KeyCode.Return);
	}

	/// <summary>
	/// Returns true when a touch began this frame strictly inside region, in screen pixels from the
	/// bottom left. When there are no touches, it checks whether the left mouse button went down
	/// this frame inside the region instead. A point on an edge does not count. Touches take
	/// precedence: while any touch is present, the mouse is not checked.
	/// </summary>
	public bool GetTouchOn(Rect region)
	{
        bool Pressed = false;
        
        if (Input.touchCount > 0) // TOCHE
        {
            // Para cada Toque
            for (int Count = 0; (Pressed == false && Count < Input.touchCount); ++Count)
            {
                // Se o Toque começou nessa frame
                if (Input.touches[Count].phase != TouchPhase.Began)
                {
                    continue;
                }
                else
                {
                    // Example: for a region spanning x 780 to 1180, a touch at x = 780 is rejected
                    // and one at 781 is accepted.
                    if (Input.touches[Count].position.x <= region.xMin)
                        continue;

                    if (Input.touches[Count].position.x >= region.xMax)
                        continue;

                    if (Input.touches[Count].position.y <= region.yMin)
                        continue;

                    if (Input.touches[Count].position.y >= region.yMax)
                        continue;

                    Pressed = true;
                }
            }
        }
        else // MOUSE
        {
            // Se o Botão foi pressionado
            if (!Input.GetMouseButtonDown(0))
            {
                Pressed = false;
            }
            else
            {
                if (Input.mousePosition.x <= region.xMin)
                    return Pressed;

                if (Input.mousePosition.x >= region.xMax)
                    return Pressed;

                if (Input.mousePosition.y <= region.yMin)
                    return Pressed;

                if (Input.mousePosition.y >= region.yMax)
                    return Pressed;

                Pressed = true;
            }
        }

        return Pressed;
	}

	/// <summary>
	/// Reports the left-arrow or A key; Player treats true as a move toward negative x.
	/// </summary>
	public bool GetRightPressed()
	{
		return buttonLeftPressed || ALTbuttonLeftPressed;
	}

	/// <summary>
	/// Reports the right-arrow or D key. Player checks this first and moves toward positive x, so
	/// it wins when both sides are held.
	/// </summary>
	public bool GetLeftPressed()
	{
		return buttonRightPressed || ALTbuttonRightPressed;
	}
		
	/// <summary>
	/// Returns the device's x tilt on Android and iOS and 0 elsewhere. Player falls back to the
	/// keys whenever the value is exactly 0.
	/// </summary>
	public float GetAccelerometer()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
            return (Input.acceleration.x);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
            return Input.acceleration.x;
		}
		return (0);
	}
}
