/*
 * Component with no members; SceneSetup adds it to each wing and hands it to that wing's
 * JointBreakListener.
 */
using UnityEngine;

public class PlanePartCollisionHandler : MonoBehaviour
{
}
