/*
 * Shows one preview cell. ApplyModel picks a tk2d sprite by the cell's type and then recomputes
 * the depth from the model's row and column. It uses the same z formula as the area's layout. One
 * static pool reference, filled on the first Start, is used to re-parent the cell when it is
 * despawned.
 */
using CytaVan.Core;
using MiniGames.PetRescue.Bonus;
using MiniGames.PetRescue.Box;
using UnityEngine;

namespace MiniGames.PetRescue.Progress
{
	public class ProgressCellController : MonoBehaviour
	{
    /// <summary>
    /// Filled with the colour string from ColorUtils.ColorToString.
    /// </summary>
    private const string SPRITE_FILENAME_MASK_CUBE = "indicator_{0}"; 
    private const string SPRITE_FILENAME_MASK_BONUS = "icon_{0}_small"; 
    [SerializeField]
    private tk2dSprite sprite;

    /// <summary>
    /// Public and static: the first Start fills it, and later instances keep that value.
    /// </summary>
    public static PathologicalGames.SpawnPool Pool = null;
  
    void Start()
    {
      if( Pool == null ) 
      {
        PathologicalGames.PoolManager.Pools.TryGetValue("mgRPpoolProgress", out Pool);
      }
    }

		public void ApplyModel( CellModel model )
		{      
      if( model is BoxModel )
      {
        SetSpriteCube( ( model as BoxModel ).Color );
      }
      else if( model is PetCell.PetCellModel )
      {
      }
      else if( model is BonusCellModel )
      {
        SetSpriteBonus( ( model as BonusCellModel ).Type );
      }

      var pos = transform.localPosition;
      // Matches the z from ProgressAreaController.calculatePosition, so a cell lands on the same
      // depth whoever places it.
      pos.z = -model.Row * 0.001f + model.Column * 0.0001f;
      transform.localPosition = pos;
		}

    private void SetSpriteCube( ColorEnum color, bool transparent = false )
    {
      // The sprite name is the mask with the colour string inserted; the transparent flag plays no
      // part.
      sprite.SetSprite( string.Format( SPRITE_FILENAME_MASK_CUBE, ColorUtils.ColorToString( color )  ) );     
    }

    private void SetSpriteBonus(BonusType bonusType)
    {
      sprite.SetSprite( string.Format( SPRITE_FILENAME_MASK_BONUS, BonusTypeUtils.BonusToString( bonusType )  ) );
    }

    private void OnDespawned()
    {
      // Returns the despawned cell under the pool object; the check skips a destroyed transform.
      if (transform) transform.parent = Pool.transform;
    }
	}
}
