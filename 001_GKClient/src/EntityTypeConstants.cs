/// <summary>
/// Kinds of targets that a march is sent against.
/// </summary>
public enum EntityTypeConstants
{
    BARBARIANCAMP = 14,
}
