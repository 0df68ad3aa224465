/*
 * Sets a one-shot flag the first time a collider on the Motorcycle layer enters this trigger while
 * FlightManager reports being on the ground.
 */
using UnityEngine;

public class LogCollision : MonoBehaviour
{
    bool HasActivated = false;

    public bool isReverseNo = false;

    void OnTriggerEnter(Collider Obj)
    {
        if (HasActivated)
        {
            return;
        }

        if((Obj.gameObject.layer == LayerMask.NameToLayer("Motorcycle") && FlightManager.Instance.IsOnGround))
        {
            HasActivated = true;
        }
    }
}
