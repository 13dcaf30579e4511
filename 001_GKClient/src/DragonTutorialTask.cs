/*
 * Builds a tutorial task of three speech-only steps, shown in order, with text localized from keys
 * dragon.1 to dragon.3.
 */
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class DragonTutorialTask : TutorialTaskVO
{
	public DragonTutorialTask() 
	{
		this.Add(new TutorialStepVO()
		{
			SpeechText = I18n.T("dragon.1"),
		});

		this.Add(new TutorialStepVO()
		{
			SpeechText = I18n.T("dragon.2"),
		});
		this.Add(new TutorialStepVO()
		{
			SpeechText = I18n.T("dragon.3"),
		});
	}
}
