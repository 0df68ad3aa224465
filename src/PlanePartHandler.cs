/*
 * Records each broken part once, and turns every landing gear object on or off together.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanePartHandler : MonoBehaviour
{
    public List<GameObject> LandingGear = new List<GameObject>();

    public List<GameObject> BrokenParts { get; private set; } = new List<GameObject>();

    public void OnPartBreak(GameObject Part)
    {
        // A part that is reported again is not added a second time.
        if (!BrokenParts.Contains(Part))
        {
            BrokenParts.Add(Part);
        }
    }

    public void SetLandingGear(bool Down)
    {
        foreach (GameObject CurGear in LandingGear)
        {
            CurGear.SetActive(Down);
        }
    }
}
