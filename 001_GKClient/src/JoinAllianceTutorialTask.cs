/*
 * Builds a one-step tutorial task whose speech comes from fte.alliance.teleport.speech1.
 */
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class JoinAllianceTutorialTask : TutorialTaskVO
{
	public JoinAllianceTutorialTask() 
	{
		this.Add(new TutorialStepVO(){SpeechText = I18n.T("fte.alliance.teleport.speech1")});
	}
}
