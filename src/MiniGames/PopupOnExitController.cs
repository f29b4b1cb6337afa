/*
 * Pause-and-exit popup: it shows either a copy of the task progress badge or a cookie score plate,
 * depending on the arguments. Play closes it, and every hide then queues the countdown-after-pause
 * popup for the end of the frame. Exit tells the scene's game controller which exit was chosen and
 * closes.
 */
using UnityEngine;
using CytaVan.Core;

namespace MiniGames
{
public class PopupOnExitController : IPopupController
{
	[SerializeField] MinigameProgressCloudController badge;
	[SerializeField] GameObject plateScore;
	[SerializeField] tk2dTextMesh CookiesCount;

	bool DollShop = false;

	/// <summary>
	/// Expects object[] { bool DollShop, MinigameProgressCloudController or null, GameScore }; null
	/// args leave a default score with zero cookies, shown as "+0".
	/// </summary>
	public override void OnShow( object args )			// args = bool
	{	
		base.OnShow(args);

		GameScore gameScore = new GameScore();
		MinigameProgressCloudController mgCloud = null;
		
		if(args != null) {
			System.Object[] argsArray = (object[])args;			
			
			DollShop					= (bool)argsArray[0];
            mgCloud                     = (MinigameProgressCloudController)argsArray[1];
			gameScore					= (GameScore)argsArray[2];
		}

        if (mgCloud != null)
        {
			// With a cloud, the badge mirrors it and the score plate is hidden.
			badge.CloneFrom (mgCloud);
			plateScore.SetActive(false);
        }
        else
        {
            badge.gameObject.SetActive(false);
	        plateScore.SetActive(true);	
	        CookiesCount.text = "+" + gameScore.Cookies;
		}
	}
	
	// buttons hadlers //////////////////////////////////////////////////
	void OnPlay()
	{
		Close();		
	}

	public override void OnHide ()
	{
		base.OnHide ();

		// The countdown popup is started through the manager's coroutine one frame-end later, not
		// inside the hide call itself.
		Manager.StartCoroutine( 
			GameUtils.WaitingEndOfFrame(() => 
    			{
					Manager.ShowPopup<CountdownAfterPausePopupController>();
				}) 
    		);
	}

	public void OnExit()
	{
        Zendanor.InsideDataController.Instance.GUICommon.MusicManager.PlayOnClickGUIButton();
		AbstractGameController gameController = Object.FindObjectOfType<AbstractGameController>();
		// The DollShop flag from OnShow is passed through unchanged; OnExited closes this popup.
		gameController.OnExited(DollShop);
	}
	// buttons hadlers //////////////////////////////////////////////////
}
}
