// Stand-in for the Facebook plug-in's graph object (the social graph, read and written by path):
// only the members the game calls. The graph is public static state that tests fill.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Answers graph requests from Graph (path -> Hashtable / ArrayList result); the "fql" path answers
/// the result sets "with_app", "without_app" and "me" from FriendsWithApp, FriendsWithoutApp and
/// Player. Every request is recorded in GraphRequests as "METHOD path".
/// </summary>
public class Facebook
{
    public static Facebook instance = new Facebook();

    public static Dictionary<string, object> Graph = new Dictionary<string, object>();
    /// <summary>User rows (Hashtables) of the "fql" sets; a null list leaves its set out.</summary>
    public static ArrayList FriendsWithApp = new ArrayList();
    public static ArrayList FriendsWithoutApp = new ArrayList();
    /// <summary>The player's row of the "me" set; null gives an empty set.</summary>
    public static Hashtable Player;
    public static string AppAccessToken = "";
    public static List<string> GraphRequests = new List<string>();

    public static void Reset()
    {
        Graph = new Dictionary<string, object>();
        FriendsWithApp = new ArrayList();
        FriendsWithoutApp = new ArrayList();
        Player = null;
        AppAccessToken = "";
        GraphRequests = new List<string>();
    }

    public void graphRequest(string path, Action<string, object> completionHandler)
    {
        graphRequest(path, Prime31.HTTPVerb.GET, null, completionHandler);
    }

    public void graphRequest(string path, Prime31.HTTPVerb verb, Dictionary<string, object> parameters,
        Action<string, object> completionHandler)
    {
        object result;
        string error = Request(path, verb.ToString(), parameters == null ? null : new Hashtable(parameters), out result);
        completionHandler(error, result);
    }

    public void getAppAccessToken(string appId, string appSecret, Action<string> completionHandler)
    {
        completionHandler(AppAccessToken);
    }

    /// <summary>
    /// GET reads the path, POST stores the parameters at it, DELETE removes it, and the item with that
    /// id from the "data" of every listing, and answers what it held. Returns the error, or null with
    /// the result set.
    /// </summary>
    internal static string Request(string path, string method, Hashtable parameters, out object result)
    {
        GraphRequests.Add(method + " " + path);
        if (method == "POST")
        {
            Graph[path] = parameters;
            result = parameters;
            return null;
        }
        if (method == "DELETE")
        {
            if (!Graph.Remove(path, out result)) return "Unknown path: " + path;
            // A new list in place of the old, as a server's answer already read stays as it was.
            foreach (Hashtable listing in Graph.Values.OfType<Hashtable>())
            {
                ArrayList data = listing["data"] as ArrayList;
                if (data == null) continue;
                listing["data"] = new ArrayList(data.ToArray().Where(item => !(item is Hashtable && path.Equals(((Hashtable)item)["id"]))).ToList());
            }
            return null;
        }
        if (path == "fql")
        {
            result = FqlResult();
            return null;
        }
        return Graph.TryGetValue(path, out result) ? null : "Unknown path: " + path;
    }

    static Hashtable FqlResult()
    {
        ArrayList sets = new ArrayList();
        AddSet(sets, "with_app", FriendsWithApp);
        AddSet(sets, "without_app", FriendsWithoutApp);
        AddSet(sets, "me", Player == null ? new ArrayList() : new ArrayList { Player });
        Hashtable root = new Hashtable();
        root["data"] = sets;
        return root;
    }

    static void AddSet(ArrayList sets, string name, ArrayList rows)
    {
        if (rows == null) return;
        Hashtable set = new Hashtable();
        set["name"] = name;
        set["fql_result_set"] = rows;
        sets.Add(set);
    }
}
