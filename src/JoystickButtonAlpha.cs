/*
 * Draws attention to the on-screen joystick. Until it is first touched, its button pulses in
 * scale. After that, both sprites fade while the joystick is released. Joystick_NGUI reports
 * touches through JoystickTouched and JoystickStopTouched, and re-enabling the component restarts
 * the pulse.
 */
using UnityEngine;

public class JoystickButtonAlpha : MonoBehaviour {

	public static JoystickButtonAlpha Instance;
	
	public UISprite JoystickBG, JoystickButton;
	
	private float PulseVal = 1.0f;
    private bool isPulsingUp = true;
	
	private float AlphaVal = 1.0f;
	
	public float PulseSpeed = 0.2f;
    public float FadeSpeed = 0.5f;
	
	private float TimeLastTouched;
	
	private bool isBeingTouched = false;
	
	private bool _hasBeenTouched = false;
	public bool hasBeenTouched {
		get { return _hasBeenTouched; }
		set { _hasBeenTouched = value; }
	}
	
	private float OrigBGAlpha, OrigBTAlpha;
	
    void Awake() {
        Instance = this;
		
		// These are captured before OnEnable runs, and fades multiply them, so repeated fades
		// never compound.
		OrigBGAlpha = JoystickBG.alpha;
		OrigBTAlpha = JoystickButton.alpha;
    }
	
    void OnEnable()
    {
      hasBeenTouched = false;

      PulseVal = 1.0f;
      isPulsingUp = true;

      JoystickButton.transform.localScale = new Vector3(PulseVal, PulseVal, PulseVal);
      JoystickBG.alpha = OrigBGAlpha;
      JoystickButton.alpha = OrigBTAlpha;
    }
	
    void Update()
    {
      if(!hasBeenTouched)  {
        float speed = PulseSpeed * Time.deltaTime;

        if(isPulsingUp) {
          // Scale ping-pongs between 1.0 and 1.1; with PulseSpeed 0.2, each half-swing takes 0.5
          // s.
          PulseVal = (PulseVal + speed >= 1.1f) ? 1.1f : PulseVal + speed;
        }
        else {
          PulseVal = (PulseVal - speed <= 1.0f) ? 1.0f : PulseVal - speed;
        }
    
        JoystickButton.transform.localScale = new Vector3(PulseVal, PulseVal, PulseVal);
		
        if(PulseVal >= 1.1f) {
          isPulsingUp = false;
        }
        else if(PulseVal <= 1.0f) {
          isPulsingUp = true;
        }
      }
      else {
		if(!isBeingTouched) {
			// The timer grows only while the joystick is released, so holding it keeps it fully
			// visible.
			TimeLastTouched += Time.deltaTime;
		}
		
		if(TimeLastTouched > 0 && AlphaVal > 0.2f) {
		  float speed = FadeSpeed * Time.deltaTime;
          // Alpha bottoms out at 0.4; with FadeSpeed 0.5, that takes 1.2 s from release.
          AlphaVal = (AlphaVal - speed <= 0.4f) ? 0.4f : AlphaVal - speed;
	      JoystickButton.alpha = OrigBTAlpha * AlphaVal;
		  JoystickBG.alpha = OrigBGAlpha * AlphaVal;
		}
      }
    }
	
	public void JoystickTouched() {
		if(!hasBeenTouched) {
			hasBeenTouched = true;
			// Ends the pulse at normal size.
			JoystickButton.transform.localScale = Vector3.one;
		}
		JoystickButton.alpha = OrigBTAlpha;
		JoystickBG.alpha = OrigBGAlpha;
		TimeLastTouched = 0;
		AlphaVal = 1;
		isBeingTouched = true;
	}
	
	public void JoystickStopTouched() {
		isBeingTouched = false;
	}
	
}
