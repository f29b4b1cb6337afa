namespace MiniGames.BalloonRush.Map
{
	public class MapObstacle : MapItemBR
	{
		public MapObstacle	() 
		{
		}
	}
}
