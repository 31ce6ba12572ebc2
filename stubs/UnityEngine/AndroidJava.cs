// Stand-in for the Unity engine (UnityEngine): the bridge to Java. A Java class is found by its simple
// name among the stand-ins in namespace JavaSide (stubs/Android) and reached by reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected Type type;
        protected object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = Resolve(className);
            instance = Activator.CreateInstance(type, args);
        }

        protected AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        protected static Type Resolve(string className)
        {
            // Only the part after the last dot is used, so the package is ignored, whereas Unity
            // looks the class up by its full Java name.
            string simpleName = className.Substring(className.LastIndexOf('.') + 1);
            Type found = typeof(AndroidJavaObject).Assembly.GetType("JavaSide." + simpleName);
            if (found == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
            return found;
        }

        static T As<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && value != null && !(value is AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(value.GetType(), value);
            }
            return (T)value;
        }

        object Invoke(string name, BindingFlags flags, object[] args)
        {
            try
            {
                return type.InvokeMember(name, flags | BindingFlags.Public, null, instance, args);
            }
            catch (TargetInvocationException ex)
            {
                // The script's own exception comes out here, not wrapped in an
                // AndroidJavaException as Unity does it.
                throw ex.InnerException;
            }
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, BindingFlags.InvokeMethod | BindingFlags.Instance, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return As<T>(Invoke(methodName, BindingFlags.InvokeMethod | BindingFlags.Instance, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            return As<T>(Invoke(fieldName, BindingFlags.GetField | BindingFlags.GetProperty | BindingFlags.Static, new object[0]));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Resolve(className), null)
        {
        }
    }
}
