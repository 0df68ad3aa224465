/*
 * Renders the scene from SelfCamera into the assigned cubemap once, on Awake.
 */
using UnityEngine;

public class MakeCubemap : MonoBehaviour 
{
    public Camera SelfCamera;
    public Cubemap InCubemap;

	// Use this for initialization
	void Awake () 
    {
        SelfCamera.RenderToCubemap(InCubemap);
	}
}
