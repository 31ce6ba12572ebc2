// Stand-in for the Java class android.os.Build (the device's maker and model), reached through AndroidJavaClass.
namespace JavaSide
{
    public class Build
    {
        /// <summary>The device's maker (device state).</summary>
        public static string MANUFACTURER;

        /// <summary>The device's model (device state).</summary>
        public static string MODEL;
    }
}
