// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): a device on which no
// other app is installed. getLaunchIntentForPackage answers null; every other call is kept on the
// object it was made on and answers a new object (GetStatic<string> answers the constant's name);
// a call with no result, such as startActivity, prints the whole chain as one line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string description;
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args) { description = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "getLaunchIntentForPackage") return default(T);
            calls.Add(Describe(methodName, args));
            return Result<T>(description + "." + Describe(methodName, args));
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("Android: " + this + "." + Describe(methodName, args));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Result<T>(description + "." + Describe(methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(string)) return (T)(object)fieldName;
            return Result<T>(fieldName);
        }

        static T Result<T>(string text)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(text) : default(T);
        }

        static string Describe(string methodName, object[] args)
        {
            return methodName + "(" + string.Join(", ", args) + ")";
        }

        public override string ToString()
        {
            return calls.Count == 0 ? description : description + "{" + string.Join(", ", calls) + "}";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
