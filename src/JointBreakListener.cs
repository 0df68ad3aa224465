/*
 * When this part's joint breaks, it logs the break, frees the part from its parent and tells the
 * current plane's part handler. A fire effect is attached only when the break was violent.
 */
using UnityEngine;

public class JointBreakListener : MonoBehaviour {

    public PlanePartCollisionHandler CollisionHandler { get; set; }

    private Rigidbody SelfRigidbody;
    
    private float JointBreakForce;
    
	void Awake() {
		SelfRigidbody = GetComponent<Rigidbody>();
		Joint ParentJoint = GetComponent<Joint>();
		if(ParentJoint) {
		    // Stays 0 without a joint, which later rules out the fire effect.
		    JointBreakForce = ParentJoint.breakForce;
		}
	}
	
	void OnJointBreak(float BreakForce) {
		MessageLogManager.Instance.AddMessage(this.gameObject.name + " detached!", MessageLogManager.MessageType.Critical);
		transform.parent = null;
		SelfRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		
		Debug.Log("Sending part break message about: " + this.gameObject.name);
		FlightManager.Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane].SelfPlanePartHandler.OnPartBreak(this.gameObject);
		
		// Fire needs a force of at least twice the joint's limit, e.g. 2000 for a breakForce of
		// 1000.
		if(JointBreakForce <= 0 || BreakForce < JointBreakForce * 2f) {
		    return;
		}
        
        GameObject FireObj = (GameObject) Instantiate(FlightManager.Instance.FireEffect,transform.position,Quaternion.identity);
        FireObj.transform.parent = this.transform;
	}
	
}
