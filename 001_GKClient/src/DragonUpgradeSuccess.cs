using SELSAVIO.I18N;

/// <summary>
/// The dragon's level-up ("dragon_upgrade_success", opened on the DragonVO when a dragon seeded
/// again has a higher level and no dragon dialog is open to show it itself): the level before and
/// the new one, and a confirm that closes it, as the step's and stage's success windows do.
/// </summary>
[ContentID("dragon_upgrade_success")]
public class DragonUpgradeSuccess : GKContent
{
	public UILabel lblFromLevel;
	public UILabel lblToLevel;
	public UILabel lblConfirm;

	public override void Awake()
	{
		OnCreate += data => SetData((DragonVO)data);
	}

	public void SetData(DragonVO dragon)
	{
		lblConfirm.text = I18n.T("common.confirm");
		lblFromLevel.text = (dragon.level - 1).ToString();
		lblToLevel.text = dragon.level.ToString();
	}

	public void OnClickConfirm()
	{
		GKFrameManager.Instance.Hide(window.id);
	}
}
