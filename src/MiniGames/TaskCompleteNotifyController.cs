/*
 * Shows a completed-task notification: it binds the passed GameTask to a task item and marks it
 * checked.
 */
using UnityEngine;

namespace MiniGames
{
public class TaskCompleteNotifyController : INotifyController
{
	[SerializeField] Zendanor.GUITaskItem item;
    
    public override void OnStart( System.Object args )
	{
		base.OnStart(args);	
		
		// Args must be a Zendanor.GameTask; any other type fails the cast.
		Zendanor.GameTask gameTask = (Zendanor.GameTask)args;
		item.SetModel(gameTask); 
		item.SetChecked(null, true, true);
	}
}
}
