using UnityEngine;

public class SendMailCrossPlatform
{
	/// <summary>
	/// Sends the e-mail.
	/// </summary>
	/// <param name="email">email.</param>
	/// <param name="subject">subject.</param>
	/// <param name="body">body.</param>
	public static void SendEmail(string email, string subject, string body)
	{
		subject = MyEscapeURL(subject);
		body = MyEscapeURL(body);
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	//Remember EscapeURL does not support '+' -- so we have made our own version
	public static string MyEscapeURL (string url)
	{
		// In a mailto URI '+' is not read as a space, so spaces are sent as %20 instead.
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}
