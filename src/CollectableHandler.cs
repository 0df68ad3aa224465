using UnityEngine;

public class CollectableHandler : MonoBehaviour
{
    public int RingID;
}
