/*
 * Abstract base for collectible bonuses that adds nothing to MapItemBR.
 */
using MiniGames.BalloonRush.Map;

namespace MiniGames.BalloonRush.Map 
{
	public abstract class MapBonusAbstractItemBR : MapItemBR
	{
		protected MapBonusAbstractItemBR() {
		}
	}
}
