/*
 * Holds a single fixed player name string as a compile-time constant.
 */
namespace Zendanor.Constants
{ 
	public class Player
	{
		public const string Name = "Player1";
	}
}
