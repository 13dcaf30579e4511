/*
 * Speech box content that types its text one character every 0.03 seconds. The first click on its
 * button shows the whole text at once. A later click completes the tutorial step, and only once
 * for each Show.
 */
using UnityEngine;
using SELSAVIO;

public class TutorialSpeechBoxQuickWindow : GKContent 
{
    public struct Settings
    {
        public string Text;
        public bool ShowButton;
    }

    public UILabel Label;
    public UILabel pressAnywhereLabel;
    public UIButton Button;
	public UILabel lblOk;
	
	private Settings settings;
    int typedLength;
    private bool m_HasBeenCompleteAndClicked;
	
    protected override void Start()
    {
        base.Start();

        // The button sprite is sized to the full screen and placed at the local position of the
        // world origin, so the whole screen acts as the button.
        var sprite = Button.GetComponent<UISprite>();
        sprite.width = Utils.screenWidth;
        sprite.height = Utils.screenHeight;
        var pos = transform.InverseTransformPoint(new Vector3(0, 0, 0));
        Button.transform.localPosition = pos;
		lblOk.text = SELSAVIO.I18N.I18n.T ("common.ok", null);
		pressAnywhereLabel.text = SELSAVIO.I18N.I18n.T ("common.tap.anywhere", null);
    }

    public void ClickButton()
    {
		if (typedLength < settings.Text.Length)
		{
			Label.text = settings.Text;
			typedLength = settings.Text.Length;
			CancelInvoke("ShowText");
		}
		else if (!m_HasBeenCompleteAndClicked)
		{
			m_HasBeenCompleteAndClicked = true;
			TutorialView.Instance.CompleteCurrentStep();
		}
    }

    public override void Show(object data, bool isBack = false)
    {
        base.Show(data, false);
        // This flag is reset on every Show, so each display can complete the step once.
        m_HasBeenCompleteAndClicked = false;

        if (data == null)
            return;

        settings = (Settings) data;
        Button.gameObject.SetActive(settings.ShowButton);
        
        // Typing starts at one character. For example, with the text "Hi", ShowText writes "H" and
        // then "Hi", and on the third tick typedLength is 3, so it cancels.
        typedLength = 1;
        InvokeRepeating("ShowText", 0f, 0.03f);
    }

    private void ShowText()
    {
        if (typedLength <= settings.Text.Length)
        {
            Label.text = settings.Text.Substring(0, typedLength);
            ++typedLength;
        }
        else
        {
            CancelInvoke("ShowText");
        }
    }
}
