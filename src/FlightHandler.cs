/*
 * Holds one plane's physics body and engine sound: StartLevel puts it at the start pose given by
 * FlightManager, ResetPlane stops it and clears its special flags and part collision names, and
 * UpdateEngineSFXState keeps the sound in step with the engine state.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlightHandler : MonoBehaviour
{
    public Rigidbody SelfRigidbody;
    public PlanePartHandler SelfPlanePartHandler;
    public AudioSource EngineSound;
    public bool SpecialIsToggle;

    public List<string> PartCollisions = new List<string>();

    public bool SpecialLocked { get; set; }
    public bool SpecialEnabled { get; set; }

    public float PlaneSpeed
    {
        // Speed is the length of the body's velocity, whatever the direction.
        get { return SelfRigidbody.velocity.magnitude; }
    }

    public void PartActiveCollisionRemove(string CollisionName, List<string> Collisions)
    {
        // Removes every matching entry, not just the first, from whichever list is passed in.
        Collisions.RemoveAll(CurName => CurName == CollisionName);
    }

    public void StartLevel()
    {
        transform.position = FlightManager.Instance.GetStartingPosition();
        transform.rotation = FlightManager.Instance.GetStartingRotation();
        SelfRigidbody.velocity = Vector3.zero;
        SelfRigidbody.angularVelocity = Vector3.zero;
    }

    /// <summary>
    /// Unlike StartLevel, the position and rotation stay where they are.
    /// </summary>
    public void ResetPlane()
    {
        SelfRigidbody.velocity = Vector3.zero;
        SelfRigidbody.angularVelocity = Vector3.zero;
        SpecialLocked = false;
        SpecialEnabled = false;
        PartCollisions.Clear();
    }

    public void UpdateEngineSFXState()
    {
        if (FlightManager.Instance.IsEngineStarted)
        {
            EngineSound.loop = true;
            // Starts only when not already playing, so calling this every frame does not restart
            // the loop.
            if (!EngineSound.isPlaying)
            {
                EngineSound.Play();
            }
        }
        else
        {
            EngineSound.Stop();
        }
    }
}
