// Stand-in for the FLU native platform plug-in: only the members the game calls.
namespace FLU
{
    public static class Platform
    {
        /// <summary>The installed app's version string (device state).</summary>
        public static string AppVersion;

        public static string getAppVersion()
        {
            return AppVersion;
        }
    }
}
