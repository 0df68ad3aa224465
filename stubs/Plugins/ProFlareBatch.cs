// Stand-in for the ProFlares lens-flare plugin (ProFlareBatch): nothing to draw.
using UnityEngine;

public class ProFlareBatch : MonoBehaviour
{
    public void ForceRefresh(bool force)
    {
    }
}
