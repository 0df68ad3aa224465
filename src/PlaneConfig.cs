/// <summary>
/// Serializable per-plane settings, holding a roll limit in degrees that defaults to 60.
/// </summary>
[System.Serializable]
public class PlaneConfig
{
    public float MaxRoll = 60.0f; // Degrees
}
