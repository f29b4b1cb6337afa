/*
 * Shows the end-of-round popup in one of three layouts, chosen from the arguments passed to
 * OnShow: a copy of the task progress cloud, an animated task-complete plate, or a cookie and gem
 * score plate. A launch counter is shared by the task and score layouts, and on every third round
 * it sends the replay button through a rewarded ad. A finished ad advances the counter, so the
 * next replay press restarts directly. Exit loads the main game and kills all tweens, replay
 * restarts the scene's game controller, and both close the popup.
 */
using UnityEngine;
using Holoville.HOTween;
using CytaVan.Core;

namespace MiniGames
{
public class MiniGameOverPopupController : IPopupController
{
    [SerializeField] GameObject		BestRecordObject;
	[SerializeField] tk2dTextMesh	TextBest;
	[SerializeField] GameObject		IconAds;
	[SerializeField] GameObject		IconHeart;
	[SerializeField] tk2dTextMesh	CookiesCount;
	[SerializeField] tk2dTextMesh	GemsCount;
	[SerializeField] Transform		buttonExit;
	[SerializeField] GameObject		buttonReplay;
	[SerializeField] GameObject		plateScore;
	/// <summary>
	/// Counts task and score layouts shown, plus finished ads; for example, the third round makes
	/// it 3, so the ad icon appears and replay asks for an ad.
	/// </summary>
	int launchCount						= 0;

    [SerializeField] Zendanor.TaskCloudCompleteAnimation animationScript;
	[SerializeField] MinigameProgressCloudController cloud;
	bool isTaskComplete							 = false;
    /// <summary>
    /// Blocks OnExit while the task-complete animation runs; only OnAnimationComplete clears it.
    /// </summary>
    bool isClickLocked                           = false;
	/// <summary>
	/// Debounces the ad button, released after half a second or when the ad result arrives.
	/// </summary>
	bool lockAdsBtn			                     = false;
	
	public override void OnShow( object args = null )
    {	
        base.OnShow();
		if (args != null) {
            object[] argsArray = args as object[];
            // Expects object[] { GameScore, MinigameProgressCloudController, optional bool
            // task-complete flag }; with fewer than two elements no layout is applied.
            if (argsArray != null && argsArray.Length > 1)
            {
                isTaskComplete = argsArray.Length > 2 && (bool)argsArray[2];
                
                MinigameProgressCloudController mgCloud = 
                      (MinigameProgressCloudController)argsArray[1];
                
                GameScore gameScore = (GameScore)argsArray[0];
                
                // A null or inactive cloud falls back to the score plate even if a task flag was
                // passed.
                if (mgCloud != null && mgCloud.gameObject.activeSelf)
                {
                    if (isTaskComplete)
                        LayOutTaskCompletePlate(mgCloud.transform);
                    else
                        LayOutTaskPlate(mgCloud);
                }
                else
                {
                    LayOutScorePlate(gameScore);
                }
			}
        }

		Debug.Log("MiniGameOverPopupController OnShow, count = " + launchCount);

		HOTween.Kill(buttonExit);
	}

	void LayOutTaskPlate (MinigameProgressCloudController mgCloud)
	{
		++launchCount;
		IconAds.SetActive(launchCount % 3 == 0);
		
		plateScore.SetActive(false);
		buttonReplay.SetActive(true);
		cloud.gameObject.SetActive(true);
        cloud.CloneFrom(mgCloud);
	}

	void LayOutTaskCompletePlate (Transform cloudTransform)
	{
        // The lock and the handler subscription come before the animation starts, so the handler
        // is in place when completion fires.
        isClickLocked = true;
        animationScript.OnComplete += OnAnimationComplete;
        animationScript.LayoutExitTaskPlate(cloudTransform, Vector3.zero);
        // Subtracts only the x component, centring the exit button horizontally; for example (120,
        // -40, 0) becomes (0, -40, 0).
        buttonExit.transform.localPosition -= buttonExit.transform.localPosition.x * Vector3.right;
		buttonReplay.SetActive(false);
		plateScore.SetActive(false);
		cloud.gameObject.SetActive(false);
    }

	void LayOutScorePlate(GameScore score)
	{	
		++launchCount;
		IconAds.SetActive(launchCount % 3 == 0);
		
		cloud.gameObject.SetActive(false);
		plateScore.SetActive(true);
		buttonReplay.SetActive(true);
		CookiesCount.text		= ScorePrettyFormat(score.Cookies);
		GemsCount.text			= ScorePrettyFormat(score.Gems);

		buttonExit.localScale = Vector3.one;
		Zendanor.CommonGUIUtils.PulseTransform(buttonExit);
	}

	string ScorePrettyFormat (int score)
	{
		// Positive scores get a plus sign; zero gives "0" and negatives keep their own minus, e.g.
		// 5 → "+5", -3 → "-3".
		return (score > 0 ? "+" : string.Empty) + score.ToString();
	}
	
	// buttons hadlers //////////////////////////////////////////////////
    void OnExit()
    {
		if(isClickLocked)
            return;   

        Zendanor.InsideDataController.Instance.GUICommon.MusicManager.PlayOnClickGUIButton();
        Zendanor.Data.Proxy.ProxyData.Instance.LoadMainGame();
		
		// Called with no target, HOTween.Kill stops every running tween and returns how many it
		// killed.
		int aliveTweens = HOTween.Kill();
		if(aliveTweens > 0)
			Debug.Log("Minigame OnExit () :: HOTweens killed " + aliveTweens);
		
		Close();
    }
    
    void OnReplay()
    {   
		// Uses the same counter as the layouts, so a round that showed the ad icon turns replay
		// into an ad offer instead of a restart.
		if (launchCount % 3 == 0) {
	        OnWatchAdsClick();
	    } else {
	        Replay();
	    }
    }

	void Replay ()
	{
        Zendanor.InsideDataController.Instance.GUICommon.MusicManager.PlayOnClickGUIButton();
        Object.FindObjectOfType<AbstractGameController>().BeforeStartGame();

		Close();
	}

    void OnAnimationComplete()
    {
        // Unsubscribing here keeps repeated task-complete shows from stacking handlers.
        animationScript.OnComplete -= OnAnimationComplete;
        isClickLocked = false;

        buttonExit.localScale = Vector3.one;
		Zendanor.CommonGUIUtils.PulseTransform(buttonExit);
    }
	
	public void OnWatchAdsClick()
    {
		if (lockAdsBtn) {
			return;
		}

		lockAdsBtn = true;

		StartCoroutine( GameUtils.Waiting(0.5f, () => 
             {
                 lockAdsBtn = false;
             }) );

        ShowAds();
    }
	
	void ShowAds()
    {
        GameUtils.ShowAds(OnAdsShowResult, RewardForAdsSee.Prize);        
    }

	void OnAdsShowResult (AdsShowResult result)
	{
		lockAdsBtn = false;

		// Only a finished ad advances the counter; a skipped or failed ad leaves it a multiple of
		// three, so replay keeps asking for an ad.
		if(result == AdsShowResult.Finished)
        {
            StatisticsManager.Instance.OnEventNew("GAME_PLAY", "restart_for_ads", Application.loadedLevelName);
            ++launchCount;
            IconAds.SetActive(false);
        }
	}
	// buttons hadlers //////////////////////////////////////////////////
}

public struct GameScore
{	
	public MiniGameEnum gameType;
	public int Cookies, Lives, Gems;
	public float Points, PointsBest;

	/// <summary>
	/// Points and PointsBest are zeroed because a struct constructor must assign every field.
	/// </summary>
	public GameScore(MiniGameEnum game, int _Cookies, int _Lives, int _Gems)
	{
		gameType	= game;
		Cookies 	= _Cookies;
		Lives 		= _Lives;
		Gems 		= _Gems;
		Points		= 0f;
		PointsBest	= 0f;
	}
}
}
