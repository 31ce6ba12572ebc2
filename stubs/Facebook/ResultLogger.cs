// Stand-in for the Facebook plug-in's result logger (prints a graph result): only the member the
// game calls.
using Newtonsoft.Json;
using UnityEngine;

public static class ResultLogger
{
    public static void logObject(object result)
    {
        Debug.Log(JsonConvert.SerializeObject(result));
    }
}
