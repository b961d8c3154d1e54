// Stand-in for the Unity engine (UnityEngine): the Java bridge AndroidJavaObject and AndroidJavaClass. See README.md.
namespace UnityEngine
{
    /// <summary>A Java object on an Android device. There is no device here: calls do nothing.</summary>
    public class AndroidJavaObject
    {
        /// <summary>Calls a static Java method; does nothing.</summary>
        public void CallStatic(string methodName, params object[] args)
        {
        }
    }

    /// <summary>A Java class by its full name; its static calls do nothing.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public string className { get; }
    }
}
