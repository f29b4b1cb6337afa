/*
 * Shows one game-over item sprite, hiding the sprite object when no name is given.
 */
using UnityEngine;

namespace MiniGames
{
  public class PopupGameOverItemView : MonoBehaviour
  {

    [SerializeField]
    private tk2dSprite sprite;

    public void SetSprite(string spriteName)
    {
      // A null or empty name hides the sprite object rather than loading a sprite.
      if (string.IsNullOrEmpty(spriteName))
      {
        sprite.gameObject.SetActive(false);
      }
      else
      {
        sprite.gameObject.SetActive(true);
        sprite.SetSprite(spriteName);
      }
    }
  }
}
