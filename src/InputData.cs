/// <summary>
/// Pairs an input axis name with its float value, serializable for the engine.
/// </summary>
[System.Serializable]
public class InputData
{
    public string InputName;
    public float Value;

    public InputData(string InputName, float Value)
    {
        this.InputName = InputName;
        this.Value = Value;
    }
}
