// Stand-in for the Unity engine's AndroidJavaObject/AndroidJavaClass (not the real engine): only getFilesDir().getPath().
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string _javaType;
        internal readonly object _value;

        internal AndroidJavaObject(string javaType, object value, bool internalCtor)
        {
            _javaType = javaType;
            _value = value;
        }

        /// <summary>
        /// Answers only Activity.getFilesDir and File.getPath; any other method throws
        /// AndroidJavaException, whereas Unity's Call invokes any Java method through JNI.
        /// </summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            if (_javaType == "android.app.Activity" && methodName == "getFilesDir" && typeof(ReturnType) == typeof(AndroidJavaObject))
            {
                return (ReturnType)(object)new AndroidJavaObject("java.io.File", Application.persistentDataPath, true);
            }
            if (_javaType == "java.io.File" && methodName == "getPath" && typeof(ReturnType) == typeof(string))
            {
                return (ReturnType)(object)(string)_value;
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + _javaType + "." + methodName);
        }

        public virtual FieldType GetStatic<FieldType>(string fieldName)
        {
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + _javaType + "." + fieldName);
        }

        /// <summary>
        /// Empty here; Unity's Dispose releases the underlying Java reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, null, true)
        {
        }

        public override FieldType GetStatic<FieldType>(string fieldName)
        {
            if (_javaType == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject("android.app.Activity", null, true);
            }
            return base.GetStatic<FieldType>(fieldName);
        }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }
}
