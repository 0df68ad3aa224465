/*
 * Combines values set from code with Unity's input axes of the same name, so callers read one axis
 * per name.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputManager : MonoBehaviour {
	
	public static InputManager Instance;
	
	private void Awake() {
		Instance = this;
	}
	
	public List<InputData> InputExtra = new List<InputData>();
	
	private float GetExtraAxisVal(string AxisName) {
		foreach(InputData CurData in InputExtra) {
			if(CurData.InputName == AxisName) {
				return CurData.Value;
			}
		}
		return 0;
	}
	
	public void SetAxis(string AxisName, float Value) {
	
		// Updates the first matching entry or appends a new one, so each name holds one value
		// until it is set again.
		foreach(InputData CurData in InputExtra) {
			if(CurData.InputName == AxisName) {
				CurData.Value = Value;
				return;
			}
		}
		
		InputExtra.Add(new InputData(AxisName, Value));
		return;
	}
	
	public float GetAxis(string AxisName) {
		// E.g. a hardware 0.7 plus a stored 0.5 gives 1.2, which is clamped to 1; a name that was
		// never set adds 0.
		return Mathf.Clamp(Input.GetAxis(AxisName) + GetExtraAxisVal(AxisName), -1, 1);
	}
	
	public float GetAxisRaw(string AxisName) {
		return Mathf.Clamp(Input.GetAxisRaw(AxisName) + GetExtraAxisVal(AxisName), -1, 1);
	}
	
}
