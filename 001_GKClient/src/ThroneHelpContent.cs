/*
 * Shows a help text string in a single label.
 */
using UnityEngine;

public class ThroneHelpContent : MonoBehaviour 
{
    public UILabel lblContent;

    public void SetContent(string helpDesc)
    {
        lblContent.text = helpDesc;
    }
}
