/*
 * Moves a lever object along its local Z axis from accumulated vertical drag input, and exposes
 * that position as PercentMovement for other code to read. OnEnable registers the static instance
 * only if none is set, re-centres the lever and clears the lock flag. OnDrag adds each drag's Y to
 * CurPos and passes it to SetPosition, which writes the lever transform.
 */
using UnityEngine;

public class Lever_2DNGUI : MonoBehaviour
{
    public static Lever_2DNGUI Instance;

    public GameObject LeverObject;

    bool IsControlLocked = false;

    Vector2 CurPos = Vector2.zero;

    public Vector2 PercentMovement = Vector2.zero;

    void OnEnable()
    {
        if (!Instance)
        {
            Instance = this;
        }

        ResetPosition();
        SetControlLock(false);
    }

    void OnDisable()
    {
        Instance = null;
    }

    public void SetControlLock(bool State)
    {
        IsControlLocked = State;
    }

    bool CanUseThrottle()
    {
        return true;
    }

    void OnPress(bool State)
    {
        if (CanUseThrottle())
        {
            return;
        }

        if (!FlightManager.Instance.IsEngineStarted)
        {
            MessageLogManager.Instance.AddMessage("Engine must be started to increase throttle!", MessageLogManager.MessageType.Normal, false);
        }
    }

    void OnDrag(Vector2 Movement)
    {
        if (!CanUseThrottle())
        {
            return;
        }

        // Only the vertical component accumulates: drags of +3 then -1 leave CurPos.y at 2 and the
        // lever at local Z 2.
        CurPos += new Vector2(0.0f, Movement.y);
        SetPosition(CurPos);
    }

    public void ResetPosition()
    {
        SetPosition(new Vector2(0.0f, 0.0f));
        CurPos = new Vector2(0.0f, 0.0f);
    }

    public void SetPosition(Vector2 Position, bool IsPercentage = false)
    {
        if (IsPercentage)
        {
            Position = new Vector2(0.0f, Position.y);
        }

        // Lock X axis.
        Position = new Vector2(0.0f, Position.y);

        CurPos = Position;
        PercentMovement = new Vector2(Position.x, Position.y);
        LeverObject.transform.localPosition = new Vector3(0.0f, 0.0f, Position.y);
    }
}
