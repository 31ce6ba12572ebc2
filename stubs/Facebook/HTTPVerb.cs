// Stand-in for the Facebook plug-in's HTTP verb (how a graph request is sent): only the values the
// game uses.
namespace Prime31
{
    public enum HTTPVerb
    {
        GET,
        POST
    }
}
