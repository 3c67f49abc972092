// Stand-in for Java.Interop (Mono.Android): [Export] marks android:onClick targets.
using System;

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute()
        {
        }

        public ExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// Empty here; the real IJavaPeerable declares peer-reference members.
    /// </summary>
    public interface IJavaPeerable : IDisposable
    {
    }
}
