using SELSAVIO.MVC;

/// <summary>
/// Sent when a property effect is added or removed, so that views showing derived values
/// recompute them.
/// </summary>
public class EffectUpdateNotication : Notification
{
	public const string EFFECT_UPDATE = "effect_update";

	public PropertyConstants property;

	public EffectUpdateNotication(PropertyConstants property) : base(EFFECT_UPDATE)
	{
		this.property = property;
	}
}
