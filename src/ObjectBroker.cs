using System;
using System.Collections.Generic;

/// <summary>
/// Lets objects find each other by type: one object per type, and a later Register replaces the
/// earlier one.
/// </summary>
public static class ObjectBroker
{
    static Dictionary<Type, object> objects = new Dictionary<Type, object>();

    public static void Register<T>(T obj)
    {
        objects[typeof(T)] = obj;
    }

    /// <summary>
    /// The registered object, or default when none was registered. A destroyed Unity object is still
    /// returned, and compares equal to null.
    /// </summary>
    public static T Get<T>()
    {
        object obj;
        return objects.TryGetValue(typeof(T), out obj) ? (T)obj : default(T);
    }
}
