// Stand-in for the Java class com.unity3d.player.UnityPlayer, reached through AndroidJavaClass.
namespace JavaSide
{
    public class UnityPlayer
    {
        /// <summary>The running app's activity.</summary>
        public static Activity currentActivity = new Activity();
    }
}
