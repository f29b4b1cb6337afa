/*
 * Data shapes for server replies: a serializable generic container whose result field holds the
 * reply payload, and small classes with public fields whose constructors set starting values of
 * -1, null, an empty string or 0.
 */
using System;

namespace Zendanor
{
    [Serializable]
    class JSonRPCResultContainer<T>
    {
        public T result;

        public JSonRPCResultContainer()
        {
            result = default(T);
        }
    }

    class PingWithToken
    {
        public int    client_id;
        public string client_name;

        public PingWithToken()
        {
            client_id   = -1;
            client_name = null;
        }
    }

    class Token
    {
        public string token;

        public Token()
        {
            token = String.Empty;
        }
    }

    class Cookies
    {
        public int cookies;

        public Cookies()
        {
            cookies = 0;
        }
    }

    class Crystals
    {
        public int crystals;

        public Crystals()
        {
            crystals = 0;
        }
    }
}
