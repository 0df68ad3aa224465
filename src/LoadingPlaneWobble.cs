using UnityEngine;

public class LoadingPlaneWobble : MonoBehaviour 
{
    Vector3 InitialRotation;
    Vector3 InitialPosition;

    public float WobbleAmount = 0.2f;

	// Use this for initialization
	void Awake () 
    {
        InitialRotation = transform.localEulerAngles;
        InitialPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // A new random target is drawn each frame and eased toward, so the plane jitters around
        // its start pose within WobbleAmount. Eased as a rotation, since the Euler angles read back
        // wrap at 360 and would swing the long way round near zero.
        transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(InitialRotation + new Vector3(Random.Range(-WobbleAmount, WobbleAmount), Random.Range(-WobbleAmount, WobbleAmount), Random.Range(-WobbleAmount, WobbleAmount))), Time.deltaTime * 10.0f);
        transform.localPosition = Vector3.Lerp(transform.localPosition, InitialPosition + new Vector3(Random.Range(-WobbleAmount, WobbleAmount), Random.Range(-WobbleAmount, WobbleAmount), Random.Range(-WobbleAmount, WobbleAmount)), Time.deltaTime * 5.0f);
    }
}
