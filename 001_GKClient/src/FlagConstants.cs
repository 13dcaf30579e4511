/// <summary>
/// Kingdom flags; a flag's name is its sprite and the name of its button in the flag picker.
/// un (0) is the flag of a kingdom that chose none.
/// </summary>
public enum FlagConstants
{
    un = 0,
}
