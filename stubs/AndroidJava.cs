// Stand-in for Unity's Android bridge (AndroidJavaClass / AndroidJavaObject): no Java runs; every call is recorded in Calls.
using System.Collections.Generic;

namespace UnityEngine {
    public class AndroidJavaObject {
        public static List<string> Calls = new List<string>();
        public string ClassName;

        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }

        public void Call(string method, params object[] args) {
            Calls.Add(ClassName + "." + method + "(" + string.Join(", ", args) + ")");
        }

        /// <summary>
        /// Returns this object when T is AndroidJavaObject and default otherwise, where Unity
        /// returns the Java method's result.
        /// </summary>
        public T Call<T>(string method, params object[] args) {
            Call(method, args);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)this : default(T);
        }

        public T GetStatic<T>(string field) {
            if (typeof(T) == typeof(string)) return (T)(object)(ClassName + "." + field);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(ClassName + "." + field);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
