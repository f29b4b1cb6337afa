/*
 * Plain record of a mini game's id, name and price.
 */
namespace Zendanor
{
    public class MiniGameInfo
    {
        public int id;
        public string name;
        public int price;
    }
}
