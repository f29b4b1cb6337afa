/*
 * Value pair addressing a grid cell, with x as column and y as row.
 */
namespace MiniGames.Pancakes.Box
{
	public struct Point
	{
		public int x;
		public int y;

		public Point(int _x, int _y)
		{
			x = _x;
			y = _y;
		}

		public override string ToString()
		{
			return string.Format("[Point x={0}, y={1}]", x, y);
		}
	}
}
