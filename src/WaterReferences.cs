/*
 * Holds a list of box colliders, filled in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaterReferences : MonoBehaviour
{
    public List<BoxCollider> WaterColliders = new List<BoxCollider>();
}
