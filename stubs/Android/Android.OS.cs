// Stand-in for Android.OS (Mono.Android): Bundle, Looper/Handler on the UI loop, Build, Environment.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.StandIn;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Base = 1,
        Kitkat = 19,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29
    }

    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    public class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle b)
        {
            PutAll(b);
        }

        internal void Put(string key, object value) => map[key] = value;
        public bool ContainsKey(string key) => map.ContainsKey(key);
        public int Size() => map.Count;
        public bool IsEmpty => map.Count == 0;
        public ICollection<string> KeySet() => map.Keys.ToList();
        public void Remove(string key) => map.Remove(key);
        public void Clear() => map.Clear();

        public void PutAll(Bundle b)
        {
            if (b != null)
            {
                foreach (var kv in b.map)
                {
                    map[kv.Key] = kv.Value;
                }
            }
        }

        public Java.Lang.Object Get(string key) => map.TryGetValue(key, out var v) ? Java.Lang.Object.Wrap(v) : null;
        internal object Raw(string key) => map.TryGetValue(key, out var v) ? v : null;

        public void PutString(string key, string value) => map[key] = value;
        public void PutInt(string key, int value) => map[key] = value;
        public void PutLong(string key, long value) => map[key] = value;
        public void PutBoolean(string key, bool value) => map[key] = value;
        public void PutDouble(string key, double value) => map[key] = value;
        public void PutStringArray(string key, string[] value) => map[key] = value;
        public void PutStringArrayList(string key, IList<string> value) => map[key] = value;
        public void PutBundle(string key, Bundle value) => map[key] = value;
        public void PutParcelable(string key, IParcelable value) => map[key] = value;
        public void PutSerializable(string key, object value) => map[key] = value;

        public string GetString(string key) => map.TryGetValue(key, out var v) ? v as string : null;
        public string GetString(string key, string defaultValue) => map.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public int GetInt(string key) => GetInt(key, 0);
        public int GetInt(string key, int defaultValue) => map.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public long GetLong(string key) => GetLong(key, 0);
        public long GetLong(string key, long defaultValue) => map.TryGetValue(key, out var v) && (v is long || v is int) ? Convert.ToInt64(v) : defaultValue;
        public bool GetBoolean(string key) => GetBoolean(key, false);
        public bool GetBoolean(string key, bool defaultValue) => map.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public double GetDouble(string key) => map.TryGetValue(key, out var v) && v is double d ? d : 0;
        public string[] GetStringArray(string key) => Raw(key) as string[];
        public IList<string> GetStringArrayList(string key) => Raw(key) as IList<string>;
        public Bundle GetBundle(string key) => Raw(key) as Bundle;
        public Java.Lang.Object GetParcelable(string key) => Raw(key) as Java.Lang.Object;
        public object GetSerializable(string key) => Raw(key);

        public override string ToString() => "{" + string.Join(", ", map.Select(kv => kv.Key + "=" + (kv.Value is Array a ? "[" + string.Join(", ", a.Cast<object>()) + "]" : kv.Value))) + "}";
    }

    public class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();

        public static Looper MyLooper() => UiLoop.Main.IsUiThread ? MainLooper : null;

        public static void Prepare()
        {
        }

        public static void Loop()
        {
        }

        public void Quit()
        {
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Dictionary<Action, List<UiLoop.Item>> posted = new Dictionary<Action, List<UiLoop.Item>>();

        public Handler()
        {
        }

        public Handler(Looper looper)
        {
        }

        public bool Post(Action action) => PostDelayed(action, 0);

        public bool Post(Java.Lang.IRunnable r) => PostDelayed(r.Run, 0);

        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => PostDelayed(r.Run, delayMillis);

        public bool PostDelayed(Action action, long delayMillis)
        {
            var item = UiLoop.Main.Enqueue(action, delayMillis);
            lock (posted)
            {
                if (!posted.TryGetValue(action, out var l))
                {
                    posted[action] = l = new List<UiLoop.Item>();
                }
                l.Add(item);
            }
            return true;
        }

        public void RemoveCallbacks(Action action)
        {
            lock (posted)
            {
                if (posted.TryGetValue(action, out var l))
                {
                    l.ForEach(UiLoop.Main.Remove);
                    posted.Remove(action);
                }
            }
        }

        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
            lock (posted)
            {
                foreach (var l in posted.Values)
                {
                    l.ForEach(UiLoop.Main.Remove);
                }
                posted.Clear();
            }
        }
    }

    public static class Build
    {
        public static string Manufacturer => "StandIn";
        public static string Model => "Console Phone";
        public static string Brand => "standin";
        public static string Device => "console";
        public static string Product => "console";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
            public static string Release => "9";
            public static int Sdk => 28;
        }
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public static string DirectoryDownloads => "Download";
        public static string DirectoryDocuments => "Documents";
        public static string DirectoryPictures => "Pictures";
        public static string ExternalStorageState => MediaMounted;
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Storage.Folder("external"));
        public static Java.IO.File DataDirectory => new Java.IO.File(Storage.Folder(""));
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(Storage.Folder(System.IO.Path.Combine("external", type ?? "")));
    }
}
