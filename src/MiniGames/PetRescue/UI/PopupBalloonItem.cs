/*
 * Shows a balloon item in the shop popup. The integer item type is read as a ColorEnum, and that
 * colour picks the shop icon sprite.
 */
using UnityEngine;
using MiniGames.PetRescue.Balloons;

namespace MiniGames.PetRescue.UI {
  public class PopupBalloonItem : AbsractShopPopupItem {
    private const string BALLON_NAME_PATTERN = "icon_ballon_{0}_shop";
    protected override void SetSprite(int type) {
      // Reverses PopupBalloonItemModel.getItemType, which stores the colour as its int value.
      ColorEnum color = (ColorEnum)type;
      string ballonName = string.Format(BALLON_NAME_PATTERN, ColorUtils.ColorToString(color));
      sprite.SetSprite(ballonName);
    }
  }

  [System.Serializable]
  public class PopupBalloonItemModel : AbstractShopItemModel {
    public ColorEnum type;

    /// <summary>
    /// Stores the balloon colour as the generic item type that SetSprite and the shop controller
    /// read back.
    /// </summary>
    protected override int getItemType()
    {
      return (int) type;
    }
  }
}
