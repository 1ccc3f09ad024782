/*
 * Wraps the support SDK as a singleton. Open or Init fetches the SDK instance and installs it,
 * ShowChat and ShowFaq open its screens, and Close runs the SDK's quit hook, which Unity triggers
 * through OnApplicationQuit.
 */
using UnityEngine;
using Helpshift;

public class cHelpShift : Singleton<cHelpShift>
{
	private HelpshiftSdk help;
	
	public void Open()
	{
		Init ();
	}
	
	public void Init()
	{
		help = HelpshiftSdk.getInstance();
		help.install();
	}
	
	/// <summary>
	/// This uses the instance that Init stores, so Open or Init must run first.
	/// </summary>
	public void ShowChat()
	{
		help.showConversation();
	}
	
	public void ShowFaq()
	{
		help.showFAQs();
	}
	
	public void helpshiftSessionBegan(string message)
	{
		
	}
	
	public void helpshiftSessionEnded(string message)
	{
		
	}
	
	public void alertToRateAppAction(string result)
	{
		
	}
	
	public void didReceiveNotificationCount(string count)
	{
		
	}
	
	public void didReceiveInAppNotificationCount(string count)
	{
		
	}
	
	public void newConversationStarted(string message)
	{
		
	}
	
	public void userRepliedToConversation(string newMessage)
	{
		
	}
	
	public void Close()
	{
		help.onApplicationQuit();
	}
	
	private void OnApplicationQuit()
	{
		Close ();
	}
}
