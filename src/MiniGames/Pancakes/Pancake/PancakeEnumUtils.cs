/*
 * Helpers for PancakeEnum: a name for each of the four listed values (empty for any other), a
 * height that is always 1, and a random value.
 */
namespace MiniGames.Pancakes.Pancake
{
	public class PancakeEnumUtils {

		public static string CakeToString(PancakeEnum cake)
		{
			switch (cake)
			{
			case PancakeEnum.COMMON:
				return "COMMON";
			case PancakeEnum.BERRY:
				return "BERRY";
			case PancakeEnum.SYRUP:
				return "SYRUP";
			case PancakeEnum.BERRYSYRUP:
				return "BERRYSYRUP";
			default :
				return string.Empty;
			}
		}
		
		public static int CakeHeight(PancakeEnum cake)
		{
			return 1;
		}
		
		
		public static PancakeEnum RandomCake()
		{
			// The integer Range excludes 4, so this gives 0 to 3.
			int randomInt = UnityEngine.Random.Range(0, 4);
			
			return (PancakeEnum)randomInt;
		}
	}
}
