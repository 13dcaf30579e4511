/// <summary>
/// Require constants.
/// </summary>
public class RequireConstants
{
}
