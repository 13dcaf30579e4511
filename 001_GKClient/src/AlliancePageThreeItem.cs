using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// Page holding the editable alliance description.
/// </summary>
public class AlliancePageThreeItem : ViewListItem
{
    public static string TypeName = "AlliancePageThreeItem";
    public UILabel lblDesc;
    public UIInput input;

    public override string Type { get { return TypeName; } }

    void Start()
    {
        // Return inserts a line break instead of submitting, so the description can span several
        // lines.
        input.onReturnKey = UIInput.OnReturnKey.NewLine;
    }

    public void SetDesc(string desc)
    {
        input.value = desc;
    }

    public void OnSubmit()
    {
        string splitPattern = @"\n";
        RegexOptions options = RegexOptions.Multiline;
        string[] splitResult = Regex.Split(input.value, splitPattern, options);
        // Splitting on line breaks gives one more piece than there are breaks, so at most 7 breaks
        // (8 lines) pass; 8 breaks give 9 pieces and are refused.
        if (splitResult.Length > 8)
        {
            GKAlert.Show(I18N.T("alert.notice.alliance.desc.limit"));
            return;
        }

        // Only text within the line limit reaches the parent handler.
        SendMessageUpwards("OnSubmitInput", input.value);
    }
}
