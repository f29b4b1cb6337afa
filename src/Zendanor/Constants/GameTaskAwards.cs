/*
 * Currencies a price or an award is paid in.
 */
namespace Zendanor.Constants
{
    public enum GameTaskAwards
    {
        COOKIES,
        CRYSTALS
    }
}
