/*
 * Moves one of three levers, each set in the inspector, to a throttle value; the value becomes the
 * lever's vertical position, with the horizontal one held at zero. Other code reaches this object
 * through the Instance that Awake sets.
 */
using UnityEngine;

public class ThrottleStateHandler : MonoBehaviour
{
    public static ThrottleStateHandler Instance;

    public enum ThrottleType
    {
        Left,
        Right,
        Middle
    }

    public Lever_2DNGUI LeftLever;
    public Lever_2DNGUI RightLever;
    public Lever_2DNGUI MiddleLever;

    void Awake()
    {
        Instance = this;
    }

    public void SetThrottle(float Value, ThrottleType Type)
    {
        // Middle is the starting choice, so any type other than Left or Right drives the middle
        // lever.
        Lever_2DNGUI Lever = MiddleLever;
        switch (Type)
        {
            case ThrottleType.Left:
                Lever = LeftLever;
                break;

            case ThrottleType.Right:
                Lever = RightLever;
                break;
        }

        Lever.SetPosition(new Vector2(0.0f, Value));
    }
}
