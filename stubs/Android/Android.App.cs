// Stand-in for Android.App (Mono.Android): Activity and its lifecycle, Application, dialogs, attributes.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public enum FragmentTransit
    {
        None = 0,
        FragmentOpen = 4097,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public string Name { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    public class Application : ContextWrapper
    {
        static Application app;

        public static Context Context => app ?? (app = new Application());

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : ContextWrapper
    {
        internal bool created, started, resumed, finishing, destroyed, noHistory;
        internal int requestCode = -1;
        internal Activity caller;
        internal Result resultCode = Result.Canceled;
        internal Intent resultData;
        internal StandInMenu optionsMenu;
        readonly Window window = new Window();
        LayoutInflater inflater;

        public Intent Intent { get; set; }
        public Application Application => (Application)Application.Context;
        public Window Window => window;
        public LayoutInflater LayoutInflater => inflater ?? (inflater = new LayoutInflater(this));
        public MenuInflater MenuInflater => new MenuInflater(this);
        public bool IsFinishing => finishing;
        public View CurrentFocus => View.focused != null && View.focused.RootView == ContentView ? View.focused : null;
        public string Title { get; set; }
        public Activity Parent => null;
        /// <summary>
        /// Always null in this stub, while Android returns the activity's fragment manager.
        /// </summary>
        public virtual FragmentManager FragmentManager => null;
        public View ContentView => window.decor;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnBackPressed() => Finish();

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>
        /// Returns false without dispatching the event anywhere, where Android passes it to the
        /// window's views and then to OnTouchEvent.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent ev) => false;

        public virtual void SetContentView(int layoutResID)
        {
            var frame = new ContentFrame(this);
            LayoutInflater.Inflate(layoutResID, frame, true);
            window.decor = frame;
        }

        public virtual void SetContentView(View view)
        {
            var frame = new ContentFrame(this);
            frame.AddView(view);
            window.decor = frame;
        }

        public View FindViewById(int id) => window.decor?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        /// <summary>
        /// Always reports success in this stub, while Android returns false for a feature it does
        /// not support.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        public virtual void Finish() => Activities.Finish(this);

        public void FinishAffinity() => Activities.FinishAffinity(this);

        public void RunOnUiThread(Action action)
        {
            if (UiLoop.Main.IsUiThread)
            {
                action();
            }
            else
            {
                UiLoop.Main.Enqueue(action, 0);
            }
        }

        /// <summary>
        /// Empty body, so no transition animation runs, unlike Android, which applies the given
        /// enter and exit animations.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Every permission is granted with no prompt and the result is posted to the UI loop,
            // whereas Android asks the user and reports each choice.
            var results = Array.ConvertAll(permissions, p => Android.Content.PM.Permission.Granted);
            UiLoop.Main.Enqueue(() => OnRequestPermissionsResult(requestCode, permissions, results), 0);
        }

        internal void PerformCreate()
        {
            created = true;
            // The saved state is always null here, so OnCreate never sees a restored Bundle,
            // unlike Android after a configuration change or a restart of the process.
            OnCreate(null);
        }

        internal void PerformStart()
        {
            started = true;
            OnStart();
            if (this is Android.Support.V4.App.FragmentActivity fa)
            {
                fa.SupportFragmentManager.DispatchStart();
            }
        }

        internal void PerformRestart()
        {
            OnRestart();
            PerformStart();
        }

        internal void PerformResume()
        {
            resumed = true;
            OnResume();
            if (this is Android.Support.V4.App.FragmentActivity fa)
            {
                fa.SupportFragmentManager.DispatchResume();
            }
            OnPostResume();
            if (optionsMenu == null)
            {
                optionsMenu = new StandInMenu();
                OnCreateOptionsMenu(optionsMenu);
            }
        }

        internal void PerformPause()
        {
            if (resumed)
            {
                resumed = false;
                if (this is Android.Support.V4.App.FragmentActivity fa)
                {
                    fa.SupportFragmentManager.DispatchPause();
                }
                OnPause();
            }
        }

        internal void PerformStop()
        {
            if (started)
            {
                started = false;
                if (this is Android.Support.V4.App.FragmentActivity fa)
                {
                    fa.SupportFragmentManager.DispatchStop();
                }
                OnStop();
            }
        }

        internal void PerformDestroy()
        {
            if (!destroyed)
            {
                destroyed = true;
                OnDestroy();
            }
        }

        internal void PerformActivityResult(int code, Result result, Intent data) => OnActivityResult(code, result, data);

        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        internal sealed class ContentFrame : Android.Widget.FrameLayout
        {
            public ContentFrame(Context context) : base(context)
            {
            }
        }
    }

    public class Service : ContextWrapper
    {
        public virtual void OnCreate()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }

    public class Fragment : Java.Lang.Object
    {
    }

    public class FragmentManager : Java.Lang.Object
    {
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        readonly Window window = new Window();
        internal string title;
        internal bool cancelable = true;

        public Dialog(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// The theme id is ignored in this stub, while Android applies it to the dialog's window.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context)
        {
        }

        public Context Context { get; }
        public Window Window => window;
        public bool IsShowing { get; private set; }
        public LayoutInflater LayoutInflater => new LayoutInflater(Context);
        internal Activity Owner => Context as Activity ?? Phone.Top;

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler ShowEvent;

        public virtual void SetContentView(int layoutResID)
        {
            var frame = new Android.Widget.FrameLayout(Context);
            LayoutInflater.Inflate(layoutResID, frame, true);
            window.decor = frame;
        }

        public virtual void SetContentView(View view)
        {
            var frame = new Android.Widget.FrameLayout(Context);
            frame.AddView(view);
            window.decor = frame;
        }

        internal View Content => window.decor;

        public View FindViewById(int id) => window.decor?.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public virtual void SetTitle(string title) => this.title = title;
        public void SetTitle(int titleId) => title = Res.GetString(titleId);
        public void SetCancelable(bool flag) => cancelable = flag;

        public virtual void Show()
        {
            if (!IsShowing)
            {
                IsShowing = true;
                Phone.AddWindow(this);
                ShowEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Hide()
        {
            IsShowing = false;
            Phone.RemoveWindow(this);
        }

        public virtual void Dismiss()
        {
            if (IsShowing)
            {
                IsShowing = false;
                Phone.RemoveWindow(this);
                DismissEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        internal virtual IEnumerable<string> Buttons => new string[0];

        internal virtual bool Press(string label) => false;

        internal virtual string Describe() => title;
    }

    public class AlertDialog : Dialog
    {
        internal readonly SortedDictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons = new SortedDictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();
        internal string message;

        protected AlertDialog(Context context) : base(context)
        {
        }

        public void SetMessage(string message) => this.message = message;

        public void SetView(View view) => SetContentView(view);

        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton((int)DialogButtonType.Positive, text, handler);

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons[whichButton] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);

        internal override IEnumerable<string> Buttons
        {
            get
            {
                foreach (var b in buttons)
                {
                    yield return b.Value.Key;
                }
            }
        }

        internal override bool Press(string label)
        {
            foreach (var b in buttons)
            {
                if (string.Equals(b.Value.Key, label, StringComparison.OrdinalIgnoreCase))
                {
                    Dismiss();
                    b.Value.Value?.Invoke(this, new DialogClickEventArgs(b.Key));
                    return true;
                }
            }
            return false;
        }

        internal override string Describe()
        {
            var s = title != null ? "\"" + title + "\"" : "";
            if (message != null)
            {
                s += (s.Length > 0 ? " " : "") + "\"" + message + "\"";
            }
            return s;
        }

        public class Builder : AlertBuilder<Builder, AlertDialog>
        {
            public Builder(Context context) : base(context)
            {
            }

            /// <summary>
            /// As with Dialog, the theme id is dropped rather than applied to the built dialog.
            /// </summary>
            public Builder(Context context, int themeResId) : base(context)
            {
            }

            protected override AlertDialog Make() => new AlertDialog(Context);
        }
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context)
        {
        }

        public static ProgressDialog Show(Context context, string title, string message)
        {
            var d = new ProgressDialog(context);
            d.SetTitle(title);
            d.SetMessage(message);
            d.Show();
            return d;
        }
    }
}
