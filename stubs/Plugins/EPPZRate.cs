// Stand-in for the EPPZ.Rate plug-in's settings (the app store ids); not the real thing.
// The scene sets the two ids; each call returns its id.
namespace EPPZ.Rate
{
    public class Rate
    {
        public static string androidAppID;
        public static string iOSAppID;

        public static string Android_App_ID()
        {
            return androidAppID;
        }

        public static string iOS_App_ID()
        {
            return iOSAppID;
        }
    }
}
