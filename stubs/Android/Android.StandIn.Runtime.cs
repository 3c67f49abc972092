// Stand-in machinery (no Android counterpart): UI loop, resources, layout inflater, storage, activity stack, dialog builder, menus.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.StandIn
{
    public sealed class UiLoop : SynchronizationContext
    {
        public static readonly UiLoop Main = new UiLoop();

        public sealed class Item
        {
            internal long Due, Seq;
            internal Action Action;
            /// <summary>Whether the phone waits for it: a post delayed 2 s or more is a later change a person sees happen (a message reset after 2 s), so it does not.</summary>
            internal bool Counts;
        }

        readonly object gate = new object();
        readonly List<Item> items = new List<Item>();
        Thread thread;
        long seq;
        int ops;
        bool running;

        public bool IsUiThread => Thread.CurrentThread == thread;

        internal void EnsureStarted()
        {
            lock (gate)
            {
                if (thread != null)
                {
                    return;
                }
                thread = new Thread(Run) { IsBackground = true, Name = "main" };
                thread.Start();
            }
        }

        static long Now => DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;

        public Item Enqueue(Action action, long delayMillis)
        {
            EnsureStarted();
            var item = new Item { Action = action, Due = Now + Math.Max(0, delayMillis), Counts = delayMillis < 2000 };
            lock (gate)
            {
                item.Seq = seq++;
                items.Add(item);
                Monitor.PulseAll(gate);
            }
            return item;
        }

        public void Remove(Item item)
        {
            lock (gate)
            {
                items.Remove(item);
                Monitor.PulseAll(gate);
            }
        }

        internal void Clear()
        {
            lock (gate)
            {
                items.Clear();
                Monitor.PulseAll(gate);
            }
        }

        void Run()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Item next;
                lock (gate)
                {
                    while (true)
                    {
                        next = null;
                        foreach (var i in items)
                        {
                            if (next == null || i.Due < next.Due || (i.Due == next.Due && i.Seq < next.Seq))
                            {
                                next = i;
                            }
                        }
                        long wait = next == null ? Timeout.Infinite : next.Due - Now;
                        if (next != null && wait <= 0)
                        {
                            break;
                        }
                        Monitor.Wait(gate, wait == Timeout.Infinite ? Timeout.Infinite : (int)Math.Min(wait, int.MaxValue));
                    }
                    items.Remove(next);
                    running = true;
                }
                try
                {
                    next.Action();
                }
                catch (Exception e)
                {
                    Phone.Crash(e);
                }
                finally
                {
                    if (SynchronizationContext.Current != this)
                    {
                        SetSynchronizationContext(this);
                    }
                    lock (gate)
                    {
                        running = false;
                        Monitor.PulseAll(gate);
                    }
                }
            }
        }

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state), 0);

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsUiThread)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Enqueue(() =>
                {
                    try
                    {
                        d(state);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                }, 0);
                done.Wait();
            }
            if (error != null)
            {
                throw new TargetInvocationException(error.Message, error);
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref ops);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref ops);
            lock (gate)
            {
                Monitor.PulseAll(gate);
            }
        }

        bool Idle => !running && Volatile.Read(ref ops) <= 0 && !items.Any(i => i.Counts);

        public bool WaitIdle(int timeoutMillis)
        {
            if (IsUiThread)
            {
                return true;
            }
            var end = Now + timeoutMillis;
            lock (gate)
            {
                while (!Idle)
                {
                    var left = end - Now;
                    if (left <= 0)
                    {
                        return false;
                    }
                    Monitor.Wait(gate, (int)Math.Min(left, 100));
                }
                return true;
            }
        }
    }

    internal static class Res
    {
        static readonly object gate = new object();
        static Assembly app;
        static readonly Dictionary<string, Dictionary<string, int>> byName = new Dictionary<string, Dictionary<string, int>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<int, KeyValuePair<string, string>> byId = new Dictionary<int, KeyValuePair<string, string>>();
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        static readonly Dictionary<string, string> colors = new Dictionary<string, string>();
        static readonly Dictionary<string, string> dimens = new Dictionary<string, string>();

        internal static Assembly App
        {
            get
            {
                lock (gate)
                {
                    if (app == null)
                    {
                        Load(AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => !a.IsDynamic && a.IsDefined(typeof(Android.Runtime.ResourceDesignerAttribute), false)));
                    }
                    return app;
                }
            }
        }

        internal static string Dir => Path.GetDirectoryName(App?.Location ?? typeof(Res).Assembly.Location);

        internal static void Load(Assembly a)
        {
            lock (gate)
            {
                if (a == null || app == a)
                {
                    return;
                }
                app = a;
                byName.Clear();
                byId.Clear();
                var attr = a.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>();
                var res = attr == null ? null : a.GetType(attr.FullName);
                if (res == null)
                {
                    throw new InvalidOperationException("No [assembly: ResourceDesigner] Resource class in " + a.GetName().Name);
                }
                foreach (var kind in res.GetNestedTypes())
                {
                    var map = byName[kind.Name] = new Dictionary<string, int>();
                    foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        int v = (int)f.GetValue(null);
                        map[f.Name] = v;
                        byId[v] = new KeyValuePair<string, string>(kind.Name, f.Name);
                    }
                }
                foreach (var f in typeof(Android.Resource.Id).GetFields())
                {
                    byId[(int)f.GetValue(null)] = new KeyValuePair<string, string>("Id", "android:" + f.Name);
                }
                LoadValues();
            }
        }

        static void LoadValues()
        {
            var dir = Path.Combine(Dir, "Resources", "values");
            if (!Directory.Exists(dir))
            {
                return;
            }
            foreach (var file in Directory.GetFiles(dir, "*.xml"))
            {
                foreach (var e in XDocument.Load(file).Root.Elements())
                {
                    var name = (string)e.Attribute("name");
                    if (name == null)
                    {
                        continue;
                    }
                    switch (e.Name.LocalName)
                    {
                        case "string":
                            strings[name] = Unescape(e.Value);
                            break;
                        case "color":
                            colors[name] = e.Value.Trim();
                            break;
                        case "dimen":
                            dimens[name] = e.Value.Trim();
                            break;
                    }
                }
            }
        }

        static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"')
            {
                s = s.Substring(1, s.Length - 2);
            }
            return s.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n").Replace("\\@", "@");
        }

        internal static string NameOf(int id) => App != null && byId.TryGetValue(id, out var kv) ? kv.Value : null;

        internal static string KindOf(int id) => App != null && byId.TryGetValue(id, out var kv) ? kv.Key : null;

        internal static string Name(string kind, int id)
        {
            if (App != null && byId.TryGetValue(id, out var kv) && string.Equals(kv.Key, kind, StringComparison.OrdinalIgnoreCase))
            {
                return kv.Value;
            }
            throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x") + " is not a " + kind);
        }

        internal static int Find(string kind, string name)
        {
            if (App != null && byName.TryGetValue(kind, out var map) && map.TryGetValue(name, out int v))
            {
                return v;
            }
            return 0;
        }

        internal static int Id(string kind, string name)
        {
            int v = Find(kind, name);
            if (v == 0)
            {
                throw new Android.Content.Res.Resources.NotFoundException("Resource." + kind + "." + name + " does not exist in the app's Resource class");
            }
            return v;
        }

        internal static string GetString(int id)
        {
            var kind = KindOf(id);
            var name = NameOf(id);
            if (kind == "String" && strings.TryGetValue(name, out var s))
            {
                return s;
            }
            if (kind == "Color" && colors.TryGetValue(name, out var c))
            {
                return Ref(c);
            }
            if (kind == "Dimension" && dimens.TryGetValue(name, out var d))
            {
                return d;
            }
            throw new Android.Content.Res.Resources.NotFoundException("String resource ID #0x" + id.ToString("x") + (name != null ? " (" + kind + "." + name + ") has no value in Resources/values" : ""));
        }

        internal static string Ref(string value)
        {
            if (value == null || !value.StartsWith("@"))
            {
                return value;
            }
            var parts = value.Substring(1).TrimStart('+').Split('/');
            if (parts.Length == 2)
            {
                switch (parts[0])
                {
                    case "string":
                        return strings.TryGetValue(parts[1], out var s) ? s : throw new Android.Content.Res.Resources.NotFoundException(value);
                    case "color":
                        return colors.TryGetValue(parts[1], out var c) ? Ref(c) : throw new Android.Content.Res.Resources.NotFoundException(value);
                }
            }
            return value;
        }

        /// <summary>
        /// Each Java-style specifier becomes a bare .NET placeholder, and its flags, width and
        /// precision are dropped, so formatting differs from Java's String.format. For example,
        /// "%.2f" with 3.14159 gives "3.14159" rather than "3.14", and "%x" with 255 gives "255"
        /// rather than "ff". An explicit index such as "%2$s" maps to {1}, and "%%" becomes a
        /// literal %.
        /// </summary>
        internal static string Format(string format, object[] args)
        {
            int n = 0;
            var net = System.Text.RegularExpressions.Regex.Replace(format.Replace("{", "{{").Replace("}", "}}"), @"%(?:(\d+)\$)?[-#+ 0,(]*\d*(?:\.\d+)?([sdfx%])", m =>
            {
                if (m.Groups[2].Value == "%")
                {
                    return "%";
                }
                int i = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : n++;
                return "{" + i + "}";
            });
            return string.Format(CultureInfo.InvariantCulture, net, args);
        }

        internal static string File(string folder, string name)
        {
            var dir = Path.Combine(Dir, "Resources", folder);
            var path = Path.Combine(dir, name + ".xml");
            if (System.IO.File.Exists(path))
            {
                return path;
            }
            var any = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) : null;
            return any ?? throw new Android.Content.Res.Resources.NotFoundException("Resources/" + folder + "/" + name + ".xml not found");
        }
    }

    internal static class Storage
    {
        internal static string Root
        {
            get
            {
                var env = System.Environment.GetEnvironmentVariable("PARENTPLUS_DATA");
                return string.IsNullOrEmpty(env) ? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".parentplus") : env;
            }
        }

        internal static string Folder(string sub)
        {
            var path = Path.Combine(Root, sub);
            Directory.CreateDirectory(path);
            return path;
        }
    }

    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly string path;

        SharedPreferences(string name)
        {
            path = Path.Combine(Storage.Folder("shared_prefs"), name + ".xml");
            if (System.IO.File.Exists(path))
            {
                foreach (var e in XDocument.Load(path).Root.Elements())
                {
                    var key = (string)e.Attribute("name");
                    var v = (string)e.Attribute("value");
                    switch (e.Name.LocalName)
                    {
                        case "string": values[key] = e.Value; break;
                        case "boolean": values[key] = bool.Parse(v); break;
                        case "int": values[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
                        case "long": values[key] = long.Parse(v, CultureInfo.InvariantCulture); break;
                        case "float": values[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
                        case "set": values[key] = e.Elements().Select(x => x.Value).ToList(); break;
                    }
                }
            }
        }

        internal static SharedPreferences Get(string name)
        {
            lock (open)
            {
                var key = Storage.Root + "|" + name;
                if (!open.TryGetValue(key, out var p))
                {
                    open[key] = p = new SharedPreferences(name);
                }
                return p;
            }
        }

        internal static void Forget()
        {
            lock (open)
            {
                open.Clear();
            }
        }

        /// <summary>
        /// A stored value of another type gives the default here, for example GetInt on a key saved
        /// with PutString returns defValue, whereas Android's SharedPreferences throws
        /// ClassCastException in that case.
        /// </summary>
        T Read<T>(string key, T def)
        {
            lock (values)
            {
                return values.TryGetValue(key, out var v) && v is T t ? t : def;
            }
        }

        public IDictionary<string, object> All
        {
            get
            {
                lock (values)
                {
                    return new Dictionary<string, object>(values);
                }
            }
        }

        public bool Contains(string key)
        {
            lock (values)
            {
                return values.ContainsKey(key);
            }
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);
        public bool GetBoolean(string key, bool defValue) => Read(key, defValue);
        public int GetInt(string key, int defValue) => Read(key, defValue);
        public long GetLong(string key, long defValue) => Read(key, defValue);
        public string GetString(string key, string defValue) => Read(key, defValue);

        void Save()
        {
            var root = new XElement("map");
            lock (values)
            {
                foreach (var kv in values)
                {
                    var name = new XAttribute("name", kv.Key);
                    switch (kv.Value)
                    {
                        case string s: root.Add(new XElement("string", name, s)); break;
                        case bool b: root.Add(new XElement("boolean", name, new XAttribute("value", b ? "true" : "false"))); break;
                        case int i: root.Add(new XElement("int", name, new XAttribute("value", i))); break;
                        case long l: root.Add(new XElement("long", name, new XAttribute("value", l))); break;
                        case float f: root.Add(new XElement("float", name, new XAttribute("value", f.ToString(CultureInfo.InvariantCulture)))); break;
                        case ICollection<string> set: root.Add(new XElement("set", name, set.Select(x => new XElement("string", x)))); break;
                    }
                }
                var tmp = path + ".tmp";
                new XDocument(root).Save(tmp);
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
                System.IO.File.Move(tmp, path);
            }
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            readonly HashSet<string> removed = new HashSet<string>();
            bool clear;

            internal Editor(SharedPreferences prefs)
            {
                this.prefs = prefs;
            }

            ISharedPreferencesEditor Put(string key, object value)
            {
                changes[key] = value;
                return this;
            }

            /// <summary>
            /// Apply writes the XML file synchronously, exactly as Commit does, so it blocks until
            /// the file is saved; Android's apply() updates memory at once and writes to disk in
            /// the background.
            /// </summary>
            public void Apply() => Commit();

            /// <summary>
            /// Like Android, clear runs before the removals and puts, whatever order they were
            /// called in. This always returns true, and a failing file write throws from Save,
            /// where Android's commit() would return false instead.
            /// </summary>
            public bool Commit()
            {
                lock (prefs.values)
                {
                    if (clear)
                    {
                        prefs.values.Clear();
                    }
                    foreach (var k in removed)
                    {
                        prefs.values.Remove(k);
                    }
                    foreach (var kv in changes)
                    {
                        if (kv.Value == null)
                        {
                            prefs.values.Remove(kv.Key);
                        }
                        else
                        {
                            prefs.values[kv.Key] = kv.Value;
                        }
                    }
                    prefs.Save();
                }
                return true;
            }

            public ISharedPreferencesEditor Clear()
            {
                clear = true;
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);

            public ISharedPreferencesEditor Remove(string key)
            {
                changes.Remove(key);
                removed.Add(key);
                return this;
            }
        }
    }

    internal static class Services
    {
        internal static Java.Lang.Object Get(Context context, string name)
        {
            switch (name)
            {
                case Context.LayoutInflaterService:
                    return new LayoutInflater(context);
                case Context.InputMethodService:
                    return new Android.Views.InputMethods.InputMethodManager();
                default:
                    return Device.Service(context, name);
            }
        }
    }

    internal static class Activities
    {
        internal static readonly List<Activity> Stack = new List<Activity>();
        static int pending;

        internal static Activity Top => Stack.Count > 0 ? Stack[Stack.Count - 1] : null;

        internal static void Start(Context from, Intent intent, int requestCode)
        {
            var type = intent.ComponentType;
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
            {
                if (type != null && typeof(Service).IsAssignableFrom(type))
                {
                    return;
                }
                Phone.RecordOutside(intent.ToString());
                return;
            }
            Interlocked.Increment(ref pending);
            UiLoop.Main.Enqueue(() =>
            {
                Interlocked.Decrement(ref pending);
                Launch(from as Activity, intent, requestCode);
            }, 0);
        }

        static void Launch(Activity from, Intent intent, int requestCode)
        {
            var type = intent.ComponentType;
            var flags = intent.Flags;
            var prev = Top;
            if ((flags & ActivityFlags.NewTask) != 0 && (flags & ActivityFlags.ClearTask) != 0)
            {
                foreach (var a in Stack.ToArray())
                {
                    Destroy(a);
                }
                prev = null;
            }
            else if ((flags & (ActivityFlags.ClearTop | ActivityFlags.ReorderToFront)) != 0)
            {
                int idx = Stack.FindLastIndex(a => a.GetType() == type && !a.finishing);
                if (idx >= 0)
                {
                    var existing = Stack[idx];
                    bool reuse = (flags & (ActivityFlags.SingleTop | ActivityFlags.ReorderToFront)) != 0;
                    if ((flags & ActivityFlags.ClearTop) != 0)
                    {
                        foreach (var a in Stack.Skip(idx + 1).Reverse().ToArray())
                        {
                            Destroy(a);
                        }
                    }
                    if (reuse)
                    {
                        if (Top != existing)
                        {
                            prev?.PerformPause();
                            Stack.Remove(existing);
                            Stack.Add(existing);
                        }
                        existing.PerformNewIntent(intent);
                        Bring(existing);
                        prev?.PerformStop();
                        return;
                    }
                    Destroy(existing);
                    prev = Top;
                }
            }
            var act = (Activity)Activator.CreateInstance(type);
            act.Intent = intent;
            act.caller = from;
            act.requestCode = requestCode;
            act.noHistory = (flags & ActivityFlags.NoHistory) != 0 || (type.GetCustomAttribute<ActivityAttribute>()?.NoHistory ?? false);
            prev?.PerformPause();
            Stack.Add(act);
            act.PerformCreate();
            if (!act.finishing || Top == act)
            {
                act.PerformStart();
                act.PerformResume();
            }
            if (prev != null && Stack.Contains(prev))
            {
                if (prev.noHistory)
                {
                    Destroy(prev);
                }
                else
                {
                    prev.PerformStop();
                }
            }
        }

        internal static void DestroyAll()
        {
            foreach (var a in Stack.ToArray().Reverse())
            {
                Destroy(a);
            }
        }

        static void Bring(Activity a)
        {
            if (!a.started)
            {
                a.PerformRestart();
            }
            if (!a.resumed)
            {
                a.PerformResume();
            }
        }

        static void Destroy(Activity a)
        {
            a.finishing = true;
            a.PerformPause();
            Stack.Remove(a);
            a.PerformStop();
            a.PerformDestroy();
            Phone.ClosedActivity(a);
        }

        internal static void Finish(Activity a)
        {
            if (a.finishing)
            {
                return;
            }
            a.finishing = true;
            UiLoop.Main.Enqueue(() => Remove(a), 0);
        }

        internal static void FinishAffinity(Activity a)
        {
            foreach (var x in Stack.ToArray())
            {
                Finish(x);
            }
        }

        static void Remove(Activity a)
        {
            if (!Stack.Contains(a))
            {
                return;
            }
            bool wasTop = Top == a;
            a.PerformPause();
            Stack.Remove(a);
            if (a.requestCode >= 0 && a.caller != null && Stack.Contains(a.caller))
            {
                a.caller.PerformActivityResult(a.requestCode, a.resultCode, a.resultData);
            }
            if (wasTop && Volatile.Read(ref pending) == 0 && Top != null && !Top.finishing)
            {
                Bring(Top);
            }
            a.PerformStop();
            a.PerformDestroy();
            Phone.ClosedActivity(a);
        }
    }

    public abstract class AlertBuilder<TBuilder, TDialog> : Java.Lang.Object where TBuilder : AlertBuilder<TBuilder, TDialog> where TDialog : AlertDialog
    {
        readonly List<Action<TDialog>> steps = new List<Action<TDialog>>();

        protected AlertBuilder(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        protected abstract TDialog Make();

        TBuilder Step(Action<TDialog> step)
        {
            steps.Add(step);
            return (TBuilder)this;
        }

        static string Text(int id) => Res.GetString(id);

        public TBuilder SetTitle(string title) => Step(d => d.SetTitle(title));
        public TBuilder SetTitle(int titleId) => SetTitle(Text(titleId));
        public TBuilder SetTitle(Java.Lang.ICharSequence title) => SetTitle(title?.ToString());
        public TBuilder SetMessage(string message) => Step(d => d.SetMessage(message));
        public TBuilder SetMessage(int messageId) => SetMessage(Text(messageId));
        public TBuilder SetMessage(Java.Lang.ICharSequence message) => SetMessage(message?.ToString());
        public TBuilder SetCancelable(bool cancelable) => Step(d => d.SetCancelable(cancelable));
        public TBuilder SetView(View view) => Step(d => d.SetView(view));
        public TBuilder SetView(int layoutResId) => Step(d => d.SetContentView(layoutResId));
        public TBuilder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton((int)DialogButtonType.Positive, text, handler));
        public TBuilder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(Text(textId), handler);
        public TBuilder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton((int)DialogButtonType.Negative, text, handler));
        public TBuilder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(Text(textId), handler);
        public TBuilder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton((int)DialogButtonType.Neutral, text, handler));
        public TBuilder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(Text(textId), handler);

        public TDialog Create()
        {
            var d = Make();
            foreach (var s in steps)
            {
                s(d);
            }
            return d;
        }

        public TDialog Show()
        {
            var d = Create();
            d.Show();
            return d;
        }
    }

    public sealed class StandInMenuItem : Java.Lang.Object, IMenuItem
    {
        internal string title;

        public int ItemId { get; internal set; }
        public int GroupId { get; internal set; }
        public int Order { get; internal set; }
        public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(title);
        public bool IsChecked { get; private set; }
        public bool IsVisible { get; private set; } = true;

        public IMenuItem SetTitle(string t)
        {
            title = t;
            return this;
        }

        public IMenuItem SetVisible(bool v)
        {
            IsVisible = v;
            return this;
        }

        public override string ToString() => title;
    }

    public sealed class StandInMenu : Java.Lang.Object, IMenu
    {
        /// <summary>
        /// Items stay in the order they were added, and Order is only stored. Android's menu sorts
        /// items by their order value, so Size and GetItem index differently whenever the orders
        /// are not increasing.
        /// </summary>
        internal readonly List<StandInMenuItem> items = new List<StandInMenuItem>();

        public int Size() => items.Count;
        public IMenuItem GetItem(int index) => items[index];
        public IMenuItem Add(string title) => Add(0, 0, 0, title);
        public IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title) => Add(groupId, itemId, order, title?.ToString());

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var i = new StandInMenuItem { GroupId = groupId, ItemId = itemId, Order = order, title = title };
            items.Add(i);
            return i;
        }

        public void Clear() => items.Clear();

        internal StandInMenuItem Find(string label) => items.FirstOrDefault(i => i.IsVisible && string.Equals(i.title, label, StringComparison.OrdinalIgnoreCase));
    }
}
