using System.Collections.Generic;
using GKClient;
using SELSAVIO.MVC;

/// <summary>
/// Carries either a page of alliance comments with the total count, or one changed comment.
/// </summary>
public class AllianceCommentNotification : Notification
{
	public List<AllianceComment> comment_list;
	public int commentTotal;
	public AllianceComment comment;

	public AllianceCommentNotification(string notiName, List<AllianceComment> comment_list, int commentTotal) : base(notiName)
	{
		this.comment_list = comment_list;
		this.commentTotal = commentTotal;
	}

	public AllianceCommentNotification(string notiName, AllianceComment comment) : base(notiName)
	{
		this.comment = comment;
	}
}
