// Stands in for the Java bindings of the Android host (Java.Lang, Java.IO, Java.Util), which can't be had here.
using System;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>Base of every host object; Dispose only releases the managed peer, as on a device.</summary>
    public class Object : IDisposable
    {
        public Object() { }

        protected Object(IntPtr javaReference, JniHandleOwnership transfer) { }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    public interface ICharSequence
    {
    }

    public interface IRunnable
    {
        void Run();
    }

    public class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value) => _value = value;

        public override string ToString() => _value;
    }

    public class Runnable : Object, IRunnable
    {
        private readonly Action _action;

        public Runnable(Action handler) => _action = handler;

        public void Run() => _action?.Invoke();
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public string Path { get; }
    }
}

namespace Java.Util
{
    /// <summary>The device locale; the host sets <see cref="Default"/> (as Locale.setDefault does).</summary>
    public class Locale : Java.Lang.Object
    {
        public Locale(string language, string country = "")
        {
            Language = (language ?? "").ToLowerInvariant();
            Country = (country ?? "").ToUpperInvariant();
        }

        public static Locale Default { get; set; } = new Locale("en", "US");

        public string Language { get; }
        public string Country { get; }

        public override string ToString() => Country.Length == 0 ? Language : Language + "_" + Country;
    }
}
