using SELSAVIO.I18N;
using GKClient;

public class GoldLoginChest : SilverLoginChest
{
    public override void Awake()
    {
        base.Awake();
    }

    public override void SetData(LoginChestVO chest)
    {
        base.SetData(chest);
        // Overrides the bronze status text set by base.SetData. UpdateUI only runs from the base
        // class, where it may set the text again.
        lblStatus.text = I18n.T("dialogs.loginchest.golddesc");
    }

    protected override int ItemCount
    {
        get
        {
            // The gold chest counts the player's stock of gold chest keys; if the player has none,
            // the count is 0.
            ItemVO vo = ItemProxy.Instance.getPlayerItemVO(ItemProxy.ID_GOLD_CHEST_KEY);
            return vo == null ? 0 : vo.count;
        }
    }
}
