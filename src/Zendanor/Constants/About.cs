/*
 * Compile-time strings for the app's display name and two web page addresses.
 */
namespace Zendanor.Constants
{ 
    public class About
    {
        public const string APP_NAME = "Zendanor 3D Game";
        public const string URL_OTHER_APPS = "http://cytavan.example/apps/android/";
        public const string URL_OUR_TEAM = "http://cytavan.example/contacts";
    }
}
