// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): a Java class is the
// stand-in class of the same full name in stubs/Android. An object is made with its constructor;
// static fields and methods are reached by name, as JNI reaches them.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly Type javaClass;
        readonly object javaObject;

        internal AndroidJavaObject(Type javaClass, object javaObject)
        {
            this.javaClass = javaClass;
            this.javaObject = javaObject;
        }

        /// <summary>A new object of the Java class, made with the arguments.</summary>
        public AndroidJavaObject(string className, params object[] args) : this(Class(className), null)
        {
            javaObject = Activator.CreateInstance(javaClass, args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).javaObject : a).ToArray());
        }

        public T GetStatic<T>(string fieldName) { return Java<T>(javaClass.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null)); }
        public T CallStatic<T>(string methodName, params object[] args) { return Java<T>(Call(methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

        object Call(string methodName, object[] args)
        {
            MethodInfo method = javaClass.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
            if (method == null) throw new MissingMethodException(javaClass.FullName, methodName);
            return method.Invoke(null, args);
        }

        static T Java<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value.GetType(), value);
            return (T)value;
        }

        internal static Type Class(string className)
        {
            Type type = typeof(AndroidJavaObject).Assembly.GetType(className);
            if (type == null) throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
            return type;
        }
    }

    /// <summary>A Java class, for its static members.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Class(className), null) { }
    }
}
