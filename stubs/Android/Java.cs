// Stand-in for Mono.Android's Java binding layer (Java.Lang, Java.Interop, Java.Net, Java.Util) and
// Android.Runtime: plain .NET objects in place of Java peers.
using System;

namespace Java.Lang
{
    /// <summary>
    /// The base of every Java peer; disposing it releases nothing here.
    /// </summary>
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class Throwable : System.Exception
    {
        public Throwable(string message = null) : base(message)
        {
        }
    }

    public class RuntimeException : Throwable
    {
        public RuntimeException(string message = null) : base(message)
        {
        }
    }
}

namespace Java.Net
{
    public class UnknownHostException : Java.Lang.Throwable
    {
        public UnknownHostException(string host = null) : base(host)
        {
        }
    }
}

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        public Date(long time)
        {
            Time = time;
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC.
        /// </summary>
        public long Time { get; }
    }
}

namespace Java.Interop
{
    public static class JavaObjectExtensions
    {
        public static T JavaCast<T>(this Java.Lang.Object instance) where T : class
        {
            return instance as T;
        }
    }

    /// <summary>
    /// Makes a method callable from Java (and from a web page's script) under the given name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ExportAttribute : Attribute
    {
        public ExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// The ids are the app's own here, so there is nothing to update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        /// <summary>
        /// What the runtime does with an exception that reaches the Java side unhandled.
        /// </summary>
        public static void RaiseThrowable(Exception exception)
        {
            UnhandledExceptionRaiser?.Invoke(null, new RaiseThrowableEventArgs(exception));
        }
    }
}
