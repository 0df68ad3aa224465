/*
 * Collects a ring when the current plane's collider enters its trigger: counts it, removes its
 * minimap marker and level entry, then destroys the ring.
 */
using UnityEngine;

public class CollectableHandler : MonoBehaviour
{
    public int RingID;

    void OnTriggerEnter(Collider Other)
    {
        if (!PlaneManager.Instance.IsCurrentPlane(Other))
            return;

        // Saved with the other analytics when the level ends.
        SaveDataManager.Instance.PlayerAnalytics.TotalRingsCollected++;
        MinimapManager.Instance.RemoveMarker(MinimapManager.MarkerType.Collectable, RingID);
        LevelManager.Instance.CollectableRings.Remove(gameObject);
        Destroy(gameObject);
    }
}
