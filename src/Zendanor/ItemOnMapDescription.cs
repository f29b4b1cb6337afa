/*
 * Holds a map item's state, price and timer, which default to 0, 0 and 10.
 */
namespace Zendanor{
	public class ItemOnMapDescription
	{
		public int state;
		public int price;
		public int timer;

		public ItemOnMapDescription ()
		{
			state = 0;
			price = 0;
			timer = 10;
		}
	}
}
