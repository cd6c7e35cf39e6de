// Stand-in for the mail composer plug-in (MailManager): accepts the request and logs one line, no mail is sent.
using UnityEngine;

public static class MailManager
{
	public static void SendMail(string subject)
	{
		Debug.Log("MailManager.SendMail " + subject);
	}
}
