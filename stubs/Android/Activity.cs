// Stand-in for the Java class android.app.Activity: the running app's activity, handed to the Java plug-ins.
namespace JavaSide
{
    public class Activity
    {
    }
}
