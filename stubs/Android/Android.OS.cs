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
        M = 23,
        N = 24,
        O = 26,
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

        public string GetString(string key) => map.TryGetValue(key, out var v) ? v as string : null;
        public string GetString(string key, string defaultValue) => map.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public int GetInt(string key) => GetInt(key, 0);
        public int GetInt(string key, int defaultValue) => map.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public long GetLong(string key) => GetLong(key, 0);
        public long GetLong(string key, long defaultValue) => map.TryGetValue(key, out var v) && (v is long || v is int) ? Convert.ToInt64(v) : defaultValue;
        public bool GetBoolean(string key) => GetBoolean(key, false);
        public bool GetBoolean(string key, bool defaultValue) => map.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;

        public override string ToString() => "{" + string.Join(", ", map.Select(kv => kv.Key + "=" + (kv.Value is Array a ? "[" + string.Join(", ", a.Cast<object>()) + "]" : kv.Value))) + "}";
    }

    public class Looper : Java.Lang.Object
    {
        public static void Prepare()
        {
        }

        /// <summary>
        /// Returns at once here. Android's Looper.Loop runs the thread's message queue and does not
        /// return until the looper quits.
        /// </summary>
        public static void Loop()
        {
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Dictionary<Action, List<UiLoop.Item>> posted = new Dictionary<Action, List<UiLoop.Item>>();

        public Handler()
        {
        }

        /// <summary>
        /// The looper is ignored, and every post goes to the main UI loop. Android runs posts on
        /// the given looper's thread.
        /// </summary>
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
    }

    public static class Build
    {
        public static string Manufacturer => "StandIn";
        public static string Model => "Console Phone";
        public static string Device => "console";

        public static class VERSION
        {
            /// <summary>
            /// Fixed at API 28 here whatever the host; on a device it is the running Android
            /// version.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
            public static string Release => "9";
        }
    }

    public static class Environment
    {
    }
}
