/*
 * Configures a text input dialog: title, prefilled and default text, button label and a character
 * limit. Its callback takes the entered string and returns a bool.
 */
namespace GKView
{
	public class SendMessageVO : GKViewVO
	{
		public string title;
		public string defaultValue;
		public string value;
		public string btnLabel;
		public int characterLimit;
		public System.Func<string, bool> callBack;

		/// <summary>
		/// Optional strings default to empty, and characterLimit defaults to 0.
		/// </summary>
		public SendMessageVO (string title, System.Func<string, bool> callBack, string defaultValue="", string value = "", string btnLabel = "", int characterLimit = 0)
		{
			this.title = title;
			this.defaultValue = defaultValue;
			this.callBack = callBack;
			this.value = value;
			this.btnLabel = btnLabel;
			this.characterLimit = characterLimit;
		}
	}
}
