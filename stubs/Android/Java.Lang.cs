// Stand-in for Java.Lang (Mono.Android): Object with value wrapping, ICharSequence, JavaSystem, Java exceptions.
using System;

namespace Java.Lang
{
    public class Object : IDisposable, Android.Runtime.IJavaObject, Java.Interop.IJavaPeerable
    {
        internal object Value;

        public Object()
        {
        }

        /// <summary>
        /// Both arguments are ignored, so no Java peer is bound, unlike Mono.Android, which wraps
        /// the given JNI handle.
        /// </summary>
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        /// <summary>
        /// Always zero here; in Mono.Android it is the JNI reference of the Java peer.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public override string ToString() => Value != null ? Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture) : base.ToString();

        public override bool Equals(object obj)
        {
            if (Value == null)
            {
                return ReferenceEquals(this, obj);
            }
            var o = obj as Object;
            return Equals(Value, o != null ? o.Value : obj);
        }

        public override int GetHashCode() => Value != null ? Value.GetHashCode() : base.GetHashCode();

        internal static Object Wrap(object v) => v == null ? null : v as Object ?? new Object { Value = v };

        public static implicit operator Object(string v) => v == null ? null : new Object { Value = v };
        public static implicit operator Object(int v) => new Object { Value = v };
        public static implicit operator Object(long v) => new Object { Value = v };
        public static implicit operator Object(bool v) => new Object { Value = v };
        public static implicit operator Object(double v) => new Object { Value = v };
        public static implicit operator Object(float v) => new Object { Value = v };
        public static explicit operator string(Object o) => o?.ToString();
        public static explicit operator int(Object o) => Convert.ToInt32(o.Value);
        public static explicit operator long(Object o) => Convert.ToInt64(o.Value);
        public static explicit operator bool(Object o) => Convert.ToBoolean(o.Value);
    }

    /// <summary>
    /// Declares only Length and ToString; the Mono.Android interface also has CharAt and
    /// SubSequenceFormatted.
    /// </summary>
    public interface ICharSequence : IDisposable
    {
        int Length();
        string ToString();
    }

    public class String : Object, ICharSequence
    {
        public String(string s)
        {
            Value = s ?? "";
        }

        public int Length() => ((string)Value).Length;
    }

    public interface IRunnable
    {
        void Run();
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    public class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }

        public Throwable(string message, System.Exception inner) : base(message, inner)
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }

        public Exception(string message, System.Exception inner) : base(message, inner)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        public RuntimeException(string message) : base(message)
        {
        }

        public RuntimeException(string message, System.Exception inner) : base(message, inner)
        {
        }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}
