/*
 * Marks the data proxy; ProxyData implements it.
 */
namespace Zendanor.Data.Proxy
{
    public interface IProxyData
    {
    }
}
