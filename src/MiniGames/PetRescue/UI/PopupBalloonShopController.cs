/*
 * Runs the balloon shop popup. It feeds the inspector-set balloon models to the base shop. When an
 * item is clicked, it asks OnBuy to charge the price in gems. On success it adds that many
 * balloons of the item's colour to the balloon panel and logs a purchase event.
 */
using UnityEngine;
using MiniGames.PetRescue.Balloons;
using MiniGames;
using CytaVan.Core;

namespace MiniGames.PetRescue.UI
{
  public class PopupBalloonShopController : AbstractShopPopupController {
    public PopupBalloonItemModel[] itemModels;

    [SerializeField] private BalloonsPanelController BalloonsController;

    protected override AbstractShopItemModel[] getItemModels()
    {
      return itemModels;
    }

    protected override void OnItemClick( AbstractShopItemModel itemModel, Transform sender ) {
      // The success handler is shared by both paths below. It adds itemModel.count balloons of
      // that colour, then records the colour and count as the event label.
      System.Action<bool> callback = ( result ) => {
        if( result ) {
          BalloonsController.StartCoroutine( BalloonsController.ChangeBaloonCount( ( ColorEnum )itemModel.Type, itemModel.count ) );
          MonoSingleton<StatisticsManager>.Instance.OnEvent( "buy_in_shop", GameObject.FindObjectOfType<AbstractGameController>().GetGameName(), (ColorEnum)itemModel.Type + " " + itemModel.count, 0 );
        }
      };
      // The callback is also passed into OnBuy; a true return from OnBuy makes it run here with
      // true at once.
      if( OnBuy( itemModel.price, sender, BonusType.GEM, callback ) )
        callback( true );
    }
  }
}
