// Stand-in phone (no Android counterpart): the API the console phone and the tests drive the app with, and the screen text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
    public sealed class PhoneException : Exception
    {
        public PhoneException(string message) : base(message)
        {
        }
    }

    public sealed class PostedNotification
    {
        public int Id;
        public string Title;
        public string Text;
        public Action Tap;
    }

    public static class Phone
    {
        static readonly object gate = new object();
        static readonly List<KeyValuePair<object, Activity>> windows = new List<KeyValuePair<object, Activity>>();
        static readonly List<string> toasts = new List<string>();
        static readonly List<string> outside = new List<string>();
        static readonly List<string> errors = new List<string>();

        public static int IdleTimeoutMillis = 30000;
        public static string PackageName = "com.parentplus.android";
        public static readonly List<PostedNotification> Notifications = new List<PostedNotification>();
        public static Action<bool> FingerHandler;
        public static readonly List<Func<string, bool>> PressHooks = new List<Func<string, bool>>();

        public static Activity Top => Activities.Top;
        public static IList<string> Outside => Copy(outside);

        static IList<string> Copy(List<string> l)
        {
            lock (gate)
            {
                return l.ToList();
            }
        }

        public static void Start(Assembly app)
        {
            Res.Load(app);
            UiLoop.Main.EnsureStarted();
            Device.AppStarted();
            var main = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new PhoneException("no [Activity(MainLauncher = true)] in " + app.GetName().Name);
            Command(() =>
            {
                Device.AppStarted();
                // The intent names only the main activity; a launcher on Android also sets the
                // MAIN action and LAUNCHER category, which this intent leaves out.
                Activities.Start(Application.Context, new Intent(Application.Context, main), -1);
            });
        }

        public static void Stop()
        {
            RunOnUi(() =>
            {
                Activities.DestroyAll();
                lock (gate)
                {
                    windows.Clear();
                    toasts.Clear();
                    outside.Clear();
                    errors.Clear();
                }
                lock (Notifications)
                {
                    Notifications.Clear();
                }
                FingerHandler = null;
                SharedPreferences.Forget();
            });
            UiLoop.Main.Clear();
        }

        public static bool WaitIdle() => UiLoop.Main.WaitIdle(IdleTimeoutMillis);

        public static void RunOnUi(Action action)
        {
            UiLoop.Main.EnsureStarted();
            try
            {
                UiLoop.Main.Send(_ => action(), null);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        public static T RunOnUi<T>(Func<T> func)
        {
            T result = default(T);
            RunOnUi(() =>
            {
                result = func();
            });
            return result;
        }

        static void Command(Action action)
        {
            lock (gate)
            {
                // Toasts are kept only until the next command starts, not for a toast's set
                // duration as on Android.
                toasts.Clear();
                outside.Clear();
                errors.Clear();
            }
            PhoneException usage = null;
            RunOnUi(() =>
            {
                try
                {
                    action();
                }
                catch (PhoneException e)
                {
                    usage = e;
                }
                catch (Exception e)
                {
                    // An app exception is recorded for the screen text and the app keeps running,
                    // whereas on Android an uncaught exception on the main thread ends the app.
                    Crash(e);
                }
            });
            WaitIdle();
            if (usage != null)
            {
                throw usage;
            }
        }

        public static void Tap(string id) => Command(() =>
        {
            var v = Find(id);
            // A tap on a disabled view is a usage error here; Android simply ignores touches on a
            // disabled view.
            if (!v.Enabled)
            {
                throw new PhoneException(id + " is disabled");
            }
            // The touch listener gets only an ACTION_DOWN event, never the ACTION_UP that follows
            // it on a device.
            if (Touched(v))
            {
                return;
            }
            while (!v.HasClick && v.Parent is View up)
            {
                v = up;
            }
            v.PerformClick();
        });

        public static void Type(string id, string text) => Command(() =>
        {
            if (!(Find(id) is TextView t))
            {
                throw new PhoneException(id + " is not a text field");
            }
            if (Touched(t))
            {
                return;
            }
            // Any TextView accepts the text, even a label or a disabled field that Android would
            // not let the user type into, and the whole text replaces the old one in a single
            // assignment rather than key by key.
            t.RequestFocus();
            t.Text = text;
        });

        public static void Check(string id) => Command(() =>
        {
            if (!(Find(id) is CompoundButton b))
            {
                throw new PhoneException(id + " is not a check box, switch or radio button");
            }
            if (Touched(b))
            {
                return;
            }
            b.PerformClick();
        });

        public static void Item(string id, int n) => Command(() =>
        {
            if (!(Find(id) is AdapterView list))
            {
                throw new PhoneException(id + " is not a list");
            }
            if (list is ExpandableListView)
            {
                throw new PhoneException(id + " is an expandable list: use group/child");
            }
            if (Touched(list))
            {
                return;
            }
            list.PhoneItem(n);
        });

        /// <summary>A touch goes to the view's touch listener first; when it consumes the touch, the view does not act.</summary>
        static bool Touched(View v) => v.DispatchTouch(new MotionEvent(MotionEventActions.Down));

        public static void Group(string id, int n) => Command(() => Expandable(id).PhoneGroup(n));

        public static void Child(string id, int g, int c) => Command(() => Expandable(id).PhoneChild(g, c));

        static ExpandableListView Expandable(string id) => Find(id) as ExpandableListView ?? throw new PhoneException(id + " is not an expandable list");

        public static void Press(string label) => Command(() =>
        {
            foreach (var w in Windows().Reverse())
            {
                switch (w)
                {
                    case Dialog d when d.Press(label):
                        return;
                    case Android.Support.V7.Widget.PopupMenu m when m.Press(label):
                        return;
                }
            }
            // An options item is chosen by its title straight from the menu, without opening the
            // menu or its overflow first as a device requires.
            var item = Top?.optionsMenu?.Find(label);
            if (item != null)
            {
                Top.OnOptionsItemSelected(item);
                return;
            }
            foreach (var hook in PressHooks.ToArray())
            {
                if (hook(label))
                {
                    return;
                }
            }
            throw new PhoneException("nothing to press labelled \"" + label + "\"");
        });

        public static void Back() => Command(() =>
        {
            var w = Windows().LastOrDefault();
            switch (w)
            {
                case Dialog d:
                    if (d.cancelable)
                    {
                        d.Cancel();
                    }
                    return;
                case PopupWindow p:
                    p.Dismiss();
                    return;
                case Android.Support.V7.Widget.PopupMenu m:
                    m.Dismiss();
                    return;
            }
            var top = Top ?? throw new PhoneException("the app is closed");
            top.OnBackPressed();
        });

        public static void Notification(int n) => Command(() =>
        {
            PostedNotification p;
            lock (Notifications)
            {
                if (n < 0 || n >= Notifications.Count)
                {
                    throw new PhoneException("no notification " + n);
                }
                p = Notifications[n];
            }
            p.Tap?.Invoke();
        });

        public static void Finger(bool ok) => Command(() =>
        {
            var h = FingerHandler ?? throw new PhoneException("no fingerprint prompt is waiting");
            h(ok);
        });

        public static void Push(IDictionary<string, string> data) => Command(() => Device.Push(data));

        public static void Command(string line)
        {
            var p = Split(line);
            if (p.Count == 0)
            {
                return;
            }
            int N(int i) => i < p.Count && int.TryParse(p[i], out int v) ? v : throw new PhoneException("number expected");
            string S(int i) => i < p.Count ? p[i] : throw new PhoneException("argument missing");
            switch (p[0].ToLowerInvariant())
            {
                case "tap": Tap(S(1)); break;
                case "type": Type(S(1), string.Join(" ", p.Skip(2))); break;
                case "check": Check(S(1)); break;
                case "item": Item(S(1), N(2)); break;
                case "group": Group(S(1), N(2)); break;
                case "child": Child(S(1), N(2), N(3)); break;
                case "press": Press(string.Join(" ", p.Skip(1))); break;
                case "back": Back(); break;
                case "notification": Notification(N(1)); break;
                case "finger": Finger(S(1) == "ok"); break;
                case "push": Push(p.Skip(1).Select(kv => kv.Split(new[] { '=' }, 2)).ToDictionary(kv => kv[0], kv => kv.Length > 1 ? kv[1] : "")); break;
                case "screen": WaitIdle(); break;
                default: throw new PhoneException("unknown command " + p[0]);
            }
        }

        static List<string> Split(string line)
        {
            var parts = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (var ch in line.Trim())
            {
                if (ch == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (ch == ' ' && !quoted)
                {
                    if (any)
                    {
                        parts.Add(sb.ToString());
                    }
                    sb.Clear();
                    any = false;
                }
                else
                {
                    sb.Append(ch);
                    any = true;
                }
            }
            if (any)
            {
                parts.Add(sb.ToString());
            }
            return parts;
        }

        static IEnumerable<object> Windows()
        {
            var top = Top;
            lock (gate)
            {
                return windows.Where(w => w.Value == null || w.Value == top).Select(w => w.Key).ToList();
            }
        }

        static View ContentOf(object w)
        {
            switch (w)
            {
                case Dialog d: return d.Content;
                case PopupWindow p: return p.ContentView;
                default: return null;
            }
        }

        static IEnumerable<View> Roots()
        {
            foreach (var w in Windows().Reverse())
            {
                var c = ContentOf(w);
                if (c != null)
                {
                    yield return c;
                }
            }
            if (Top?.Window.decor != null)
            {
                yield return Top.Window.decor;
            }
        }

        static IEnumerable<View> Visible(View v)
        {
            // Visibility alone decides here; whether the view lies within the screen or is
            // scrolled out of view is not checked.
            if (v.Visibility != ViewStates.Visible)
            {
                yield break;
            }
            (v as AdapterView)?.RenderNow();
            yield return v;
            foreach (var c in v.Children.ToArray())
            {
                foreach (var x in Visible(c))
                {
                    yield return x;
                }
            }
        }

        static View Find(string spec)
        {
            int k = 0;
            var name = spec;
            int hash = spec.LastIndexOf('#');
            if (hash > 0 && int.TryParse(spec.Substring(hash + 1), out k))
            {
                name = spec.Substring(0, hash);
            }
            int id = Res.Find("Id", name);
            Func<View, bool> match = id != 0 ? (Func<View, bool>)(v => v.Id == id) : v => v is TextView t && string.Equals(t.Text, name, StringComparison.OrdinalIgnoreCase);
            // Dialogs and popups are searched first, but a view of the activity beneath them is
            // still found; on Android a modal dialog keeps touches from reaching the activity.
            foreach (var root in Roots())
            {
                var found = Visible(root).Where(match).ToList();
                if (found.Count > k)
                {
                    return found[k];
                }
                if (found.Count > 0)
                {
                    throw new PhoneException("only " + found.Count + " visible views " + name);
                }
            }
            throw new PhoneException("no visible view " + spec + " on the screen");
        }

        public static string Screen()
        {
            WaitIdle();
            var sb = new StringBuilder();
            RunOnUi(() =>
            {
                var top = Top;
                if (top == null)
                {
                    sb.AppendLine("(the app is closed)");
                }
                else
                {
                    sb.AppendLine("== " + top.GetType().Name + " ==");
                    Render(top.Window.decor, sb, 0);
                    var menu = top.optionsMenu?.items.Where(i => i.IsVisible).Select(i => i.title).ToList();
                    if (menu != null && menu.Count > 0)
                    {
                        sb.AppendLine("-- options menu: " + string.Join(" | ", menu));
                    }
                }
                foreach (var w in Windows())
                {
                    switch (w)
                    {
                        case Dialog d:
                            var buttons = string.Concat(d.Buttons.Select(b => " [" + b + "]"));
                            sb.AppendLine("-- dialog: " + d.Describe() + buttons);
                            Render(d.Content, sb, 1);
                            break;
                        case PopupWindow p:
                            sb.AppendLine("-- popup:");
                            Render(p.ContentView, sb, 1);
                            break;
                        case Android.Support.V7.Widget.PopupMenu m:
                            sb.AppendLine("-- menu: " + string.Join(" | ", m.Labels));
                            break;
                    }
                }
                lock (gate)
                {
                    toasts.ForEach(t => sb.AppendLine("-- toast: " + t));
                    outside.ForEach(o => sb.AppendLine("-- opened outside the app: " + o));
                    errors.ForEach(e => sb.AppendLine("!! app error: " + e));
                }
                lock (Notifications)
                {
                    for (int i = 0; i < Notifications.Count; i++)
                    {
                        sb.AppendLine("-- notification " + i + ": " + Notifications[i].Title + ": " + Notifications[i].Text);
                    }
                }
            });
            return sb.ToString();
        }

        static void Render(View root, StringBuilder sb, int depth)
        {
            if (root == null)
            {
                return;
            }
            var counts = Visible(root).Where(v => v.Id > 0).GroupBy(v => v.Id).ToDictionary(g => g.Key, g => g.Count());
            Render(root, sb, depth, counts, new Dictionary<int, int>());
        }

        static void Render(View v, StringBuilder sb, int depth, Dictionary<int, int> counts, Dictionary<int, int> seen)
        {
            if (v.Visibility != ViewStates.Visible)
            {
                return;
            }
            var label = IdName(v);
            if (label != null && counts.TryGetValue(v.Id, out int n) && n > 1)
            {
                seen.TryGetValue(v.Id, out int k);
                seen[v.Id] = k + 1;
                label += "#" + k;
            }
            var desc = v.Describe();
            if (v is Spinner sp)
            {
                var options = sp.Options().ToList();
                desc = string.Join(" | ", options.Select((o, i) => i == sp.SelectedItemPosition ? "(" + o + ")" : o));
            }
            bool print = label != null || !string.IsNullOrEmpty(desc) || v is AdapterView || (v.onClickName != null);
            if (print)
            {
                sb.Append(' ', depth * 2).Append(label != null ? label + " " : "").Append(v.GetType().Name);
                if (!string.IsNullOrEmpty(desc))
                {
                    sb.Append(' ').Append(desc);
                }
                if (!v.Enabled)
                {
                    sb.Append(" (disabled)");
                }
                sb.AppendLine();
                depth++;
            }
            if (v is Spinner)
            {
                return;
            }
            if (v is AdapterView list)
            {
                foreach (var row in list.rows.ToArray())
                {
                    sb.Append(' ', depth * 2).AppendLine("[" + row.Key + "]");
                    Render(row.Value, sb, depth + 1, counts, seen);
                }
                return;
            }
            foreach (var c in v.Children.ToArray())
            {
                Render(c, sb, depth, counts, seen);
            }
        }

        internal static string IdName(View v) => v.Id > 0 && Res.KindOf(v.Id) == "Id" ? Res.NameOf(v.Id) : null;

        internal static string TextOf(View v) => string.Join(" ", Visible(v).OfType<TextView>().Select(t => t.Text).Where(t => t.Length > 0));

        internal static void AddWindow(object w)
        {
            Activity owner = (w as Dialog)?.Context as Activity ?? (w as PopupWindow)?.Owner ?? (w as Android.Support.V7.Widget.PopupMenu)?.Owner ?? Top;
            lock (gate)
            {
                windows.RemoveAll(x => x.Key == w);
                windows.Add(new KeyValuePair<object, Activity>(w, owner));
            }
        }

        internal static void RemoveWindow(object w)
        {
            lock (gate)
            {
                windows.RemoveAll(x => x.Key == w);
            }
        }

        internal static void ClosedActivity(Activity a)
        {
            lock (gate)
            {
                windows.RemoveAll(x => x.Value == a);
            }
        }

        internal static void AddToast(string text)
        {
            lock (gate)
            {
                toasts.Add(text);
            }
        }

        internal static void RecordOutside(string what)
        {
            lock (gate)
            {
                outside.Add(what);
            }
        }

        internal static void Crash(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.Error.WriteLine("app error: " + e);
            lock (gate)
            {
                errors.Add(e.GetType().Name + ": " + e.Message);
            }
        }
    }
}
