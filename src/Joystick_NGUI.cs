/*
 * Turns NGUI drags on the joystick sprite into a knob offset kept within MoveDistance of the
 * centre. The offset is published as the Horizontal and Vertical axes through InputManager, and a
 * release recentres the knob.
 */
using UnityEngine;

public class Joystick_NGUI : MonoBehaviour {

  public static Joystick_NGUI Instance;
  
  public GameObject JoystickObject;
  private UISprite JoystickSprite;
  
  private Vector2 CurPos = Vector2.zero;
  
  private Vector2 _PercentMovement = Vector2.zero;
  public Vector3 PercentMovement { 
    get { return _PercentMovement; }
	private set { _PercentMovement = value; }
  }
  
  public float LerpSpeed = 10.0F;
  
  public float MoveDistance = 50.0F;
  
  private bool _isStalled;
  public bool isStalled {
    get { return _isStalled; }
    set { _isStalled = value; }
  }
  
  private bool isEnabled = true;
  
  void Awake() {
    if(!Instance) {
      Instance = this;
    }
    else {
      Debug.LogWarning("Joystick_NGUI has been used multiple times!");
      Destroy(this.gameObject);
    }
	
	JoystickSprite = JoystickObject.GetComponent<UISprite>();
    if(!JoystickSprite) {
      Debug.LogWarning("Failed to find the Joystick UISprite!", this.gameObject);
    }
  }

  /// <summary>
  /// While disabled, drags and releases are ignored and the sprite is hidden.
  /// </summary>
  void ToggleJoystickControl(bool active) {
	  isEnabled = active;
	  JoystickSprite.enabled = active;
  }
  
  void OnDrag(Vector2 Movement)
  {
    if(!isEnabled) {
	    return;
	}
    JoystickButtonAlpha.Instance.JoystickTouched();
	
    // Drag deltas accumulate, each scaled by the sprite's width and height.
    CurPos += new Vector2(Movement.x * (JoystickSprite.width/180.0f), Movement.y * (JoystickSprite.height/113.0f));
    SetPosition(CurPos);
  }
  
  void OnDragEnd() {
    if(!isEnabled) {
	    return;
	}
    JoystickButtonAlpha.Instance.JoystickStopTouched();
    ResetPosition();
  }
  
  public void ResetPosition() {
    SetPosition(Vector2.zero);
    CurPos = Vector2.zero;
  }
  
  public void SetPosition(Vector2 Position, bool isPercentage = false) {
  
    if(isPercentage) {
      // Percentages are fractions of MoveDistance; e.g. 0.5 with MoveDistance 50 becomes 25.
      Position = new Vector2(Position.x * MoveDistance, Position.y * MoveDistance);
    }
  
    if(isStalled) {
      // While stalled, a zero or downward offset is held at 0 vertically.
      Position = new Vector2(Position.x, (( Position.y / MoveDistance) <= 0.0F) ? 0.0F * MoveDistance : Position.y);
    }
  
    Vector3 OppDirection = (Vector2.zero - Position).normalized;
    
    Vector2 MaxTravel = new Vector2((OppDirection * MoveDistance).x, (OppDirection * MoveDistance).y);
	
    // Clamping each axis to the unit direction times MoveDistance pulls far points back onto the
    // circle. With MoveDistance 50, (60, 80) becomes (30, 40), which gives 0.6 and 0.8; points
    // inside the circle stay as they are.
    Position = new Vector2(Mathf.Clamp(Position.x, -Mathf.Abs(MaxTravel.x), Mathf.Abs(MaxTravel.x)), Mathf.Clamp(Position.y, -Mathf.Abs(MaxTravel.y), Mathf.Abs(MaxTravel.y)));
	
    PercentMovement = new Vector2(Position.x / MoveDistance, Position.y / MoveDistance);
    
    JoystickSprite.transform.localPosition = Position;

    // These go out as virtual axes, added to any hardware input.
    InputManager.Instance.SetAxis("Horizontal", PercentMovement.x);
    InputManager.Instance.SetAxis("Vertical", PercentMovement.y);
  }

}
