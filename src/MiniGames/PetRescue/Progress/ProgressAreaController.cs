/*
 * Draws a small preview of the box area. Each call first despawns every preview cell from the
 * "mgRPpoolProgress" pool. It then spawns one sprite per box, pet or bonus cell, column by column.
 * Each column is capped at MAX_HEIGHT rows. Start may widen or narrow the gap between columns to
 * suit the screen ratio before any layout is done.
 */
using System.Collections.Generic;
using CytaVan.Core;
using MiniGames.PetRescue.Bonus;
using MiniGames.PetRescue.Box;
using MiniGames.PetRescue.PetCell;
using UnityEngine;

namespace MiniGames.PetRescue.Progress
{
  public class ProgressAreaController : MonoBehaviour
  {
    /// <summary>
    /// Rows above 24 in a column are never drawn in the preview.
    /// </summary>
    private const int MAX_HEIGHT = 24;

    /// <summary>
    /// Horizontal gap between columns; Start overwrites it when the screen ratio is not exactly 1.
    /// </summary>
    [SerializeField]
    private float interval;
    [SerializeField]
    private float boxWidth;

    /// <summary>
    /// Used only to centre the columns around x = 0; the loop itself runs over model.Width.
    /// </summary>
    [HideInInspector]
    public int Width;

    void Start()
    {
      if( !MonoSingleton<ScreenUtils>.Instance.ratio.Equals( 1f ) )
      {
        // Example: with ratio 0.8 and boxWidth 1, interval = (1.25 - 1) * 1 * 1.2 = 0.3. With
        // ratio 1.25 it is (0.8 - 1) * 1.2 = -0.24, which pulls the columns closer together.
        interval = ( 1f / MonoSingleton<ScreenUtils>.Instance.ratio - 1f ) * boxWidth * 1.2f;
      }
    }

    public void ApplyModel( BoxAreaModel model )
    {
      PathologicalGames.SpawnPool pool = null;
      PathologicalGames.PoolManager.Pools.TryGetValue( "mgRPpoolProgress", out pool );
      // Clears the previous preview before any early return, so passing a null model leaves the
      // area empty.
      pool.DespawnAll();

      if( model == null )
        return;

      int width = model.Width;
      for( int column = 0; column < width; column++ )
      {
        List<CellModel> cells = model.GetColumn( column );
        // The column list is read only for its length; each cell is then fetched through GetCell.
        int height = Mathf.Min( cells.Count, MAX_HEIGHT );
        for( int row = 0; row < height; row++ )
        {
          CellModel cell = model.GetCell( column, row );

          string prefabName = null;
          if( cell is BoxModel )
            prefabName = "ProgressCell";
          else if( cell is PetCellModel )
            prefabName = "pet_progresscell";
          else if( cell is BonusCellModel )
            prefabName = "bonus_progressCell";

          // Cells of any other type leave a gap at their row, because positions come from the row
          // index.
          if( prefabName == null )
            continue;

          Transform cellTransform = pool.Spawn( prefabName );
          cellTransform.parent = transform;
          cellTransform.localPosition = calculatePosition( column, row );
          cellTransform.GetComponent<ProgressCellController>().ApplyModel( cell );
        }
      }
    }

    private Vector3 calculatePosition( int column, int row )
    {
      // Example: with Width 3, boxWidth 1 and interval 0.2, columns 0, 1 and 2 get x = -1.4, -0.2
      // and 1.0.
      float x = ( column + 0.5f - Width / 2f ) * ( boxWidth + interval ) - interval;
      float y = row * boxWidth;
      // A higher row gets a smaller z and each later column a slightly larger one, so every cell
      // has its own depth.
      return new Vector3( x, y, -row * 0.001f + column * 0.0001f );
    }
  }
}
