/*
 * Badge over a doll on the map that shows a cloud with the icon of a task's goal, plus an optional
 * plate and exclamation mark. A GameTask is reduced to its condition key and parameters.
 * MotivationSystem turns the key into a MotivationAction, and that action picks which
 * BonusIconEnum icon AwardIconHolder draws with the parameter.
 */
using Zendanor;
using Zendanor.Award;
using Zendanor.Debugging;
using UnityEngine;

namespace Zendanor
{
public class DollMapBadge : MonoBehaviour
{
    [SerializeField]
    private GameObject _exclamation;
    [SerializeField]
    private GameObject _plate;
    [SerializeField]
    private Zendanor.Award.AwardIconHolder _cloudTaskItem;
    public void ShowExclamation(bool isShow)
    {
        if (_exclamation != null)
            _exclamation.gameObject.SetActive(isShow);
    }
    public void Show(Zendanor.GameTask task)
    {
        // A null task hides the plate and the cloud; _plate may be unassigned but _cloudTaskItem
        // must be set.
        if (task == null)
        {
            if(_plate)
                _plate.gameObject.SetActive(false);
            _cloudTaskItem.gameObject.SetActive(false);
        }
        else
        {
            Show(task.Condition.keyNameEnum, task.Condition.parameters);
        }
    }
    public void Show(Zendanor.Constants.GameTaskKeys key, object param)
    {
        Show(CytaVan.Core.MonoSingleton<MotivationSystem>.Instance.GetMotivationAction(key), param);
    }
    public void Show(MotivationAction motivationAction, object param)
    {
        if (_plate)
            _plate.gameObject.SetActive(true);
        _cloudTaskItem.gameObject.SetActive(true);
        switch (motivationAction)
        {
            case MotivationAction.BUY_PUZZLE_ELEMENT:
                _cloudTaskItem.SetSprite(BonusIconEnum.PUZZLE, param);
                break;
            case MotivationAction.PLAY_MINI_GAME:
                // Mini-game tasks carry an int array whose first item is the mini-game id, and
                // only that id reaches the icon; other actions pass the parameter unchanged.
                _cloudTaskItem.SetSprite(BonusIconEnum.MINIGAME, ((int[])param)[0]);
                break;
            case MotivationAction.BUY_GARMENT:
            case MotivationAction.EQUIP_GARMENT:
                _cloudTaskItem.SetSprite(BonusIconEnum.GARMENT, param);
                break;
            // Unmatched actions still leave plate and cloud visible with whatever sprite was set
            // last.
            default:
                break;
        }
    }
}
}
