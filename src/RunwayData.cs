/*
 * Holds one runway's landing-zone transform and its forward and backward spawn points.
 */
using UnityEngine;

public class RunwayData : MonoBehaviour
{
    public Transform RunwayPos;
    public Transform SpawnPosFwd;
    public Transform SpawnPosBkwd;
}
