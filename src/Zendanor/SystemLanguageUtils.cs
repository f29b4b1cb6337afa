/*
 * Turns a language into the settings dropdown's item index and back. The index is the language's
 * number in UnityEngine.SystemLanguage, so the two calls undo each other.
 */
using UnityEngine;

namespace Zendanor
{
    public static class SystemLanguageUtils
    {
        public static int ToInt(SystemLanguage language)
        {
            return (int)language;
        }

        public static SystemLanguage ParseInt(int id)
        {
            return (SystemLanguage)id;
        }
    }
}
