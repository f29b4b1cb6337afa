/*
 * Events the tutorial waits for. A step sets the states it awaits, and the game reports an event
 * through TutorialController.CheckTutorialState; NONE clears the awaited list. CAP parks the
 * tutorial, since nothing reports it.
 */
namespace Zendanor.Constants
{
    public enum TutorialState
    {
        NONE,
        CAP,
        isWaitBuild,
        isWaitBuyDoll,
        isWaitBuyPet,
        isWaitClosePopupAward,
        isWaitEndMGTutorial,
        isWaitEnterToCollection,
        isWaitEnterToDollShop,
        isWaitEnterToMG,
        isWaitEnterToMG1,
        isWaitEnterToMG2,
        isWaitEnterToMG3,
        isWaitEnterToMainGame,
        isWaitEnterToShowRoom,
        isWaitEquipDress,
        isWaitEquipHeadDress,
        isWaitEquipShoes,
        isWaitLevelUpPrepare,
        isWaitOpenPopupMG,
        isWaitOpenShop,
        isWaitSetResourcesForBuy,
        isWaitShowBtnTasks,
        isWaitShowLevelUp,
        isWaitShowTaskAward,
        isWaitShowTasksList,
        isWaitStartSaleOnFactory,
        isWaitTapBuyGarments,
        isWaitTapDress,
        isWaitTapHeadDress,
        isWaitTapPlay,
        isWaitTapShoes,
        isWaitTapToConcretTask,
        isWaitTapToDollInfo,
        isWaitTapToLevelUpPopup
    }
}
