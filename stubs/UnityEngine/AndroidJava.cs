// A plain stand-in for the Unity engine, not Unity: its bridge to Android's Java. There is no Java here;
// every call is logged and kept in calls (stand-in only), and each returned object stands for a Java object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> calls = new List<string>();
        readonly string className;

        public AndroidJavaObject(string className) => this.className = className;

        AndroidJavaObject Log(string member, object[] args)
        {
            string line = className + "." + member + "(" + string.Join(", ", args) + ")";
            Debug.Log(line);
            calls.Add(line);
            return new AndroidJavaObject(line);
        }

        public T GetStatic<T>(string fieldName) => (T)(object)Log(fieldName, Array.Empty<object>());
        public T CallStatic<T>(string methodName, params object[] args) => (T)(object)Log(methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)(object)Log(methodName, args);
        public void Call(string methodName, params object[] args) => Log(methodName, args);
        public override string ToString() => className;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
