// Stand-in for Android.Content (Mono.Android): Context, Intent, SharedPreferences, dialogs' click args, resources.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.OS;
using Android.StandIn;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
        Append = 32768,
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
        GrantWriteUriPermission = 2,
        SingleTop = 536870912,
        NewTask = 268435456,
        ClearTop = 67108864,
        BroughtToFront = 4194304,
        ReorderToFront = 131072,
        NoHistory = 1073741824,
        ClearTask = 32768,
    }

    public class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string ConnectivityService = "connectivity";
        public const string FingerprintService = "fingerprint";

        public virtual Android.Content.Res.Resources Resources => Android.Content.Res.Resources.Instance;
        public virtual string PackageName => Phone.PackageName;
        public virtual Android.Content.PM.PackageManager PackageManager => new Android.Content.PM.PackageManager();
        public virtual Android.Content.PM.ApplicationInfo ApplicationInfo => new Android.Content.PM.ApplicationInfo();
        public virtual ContentResolver ContentResolver => new ContentResolver();
        public virtual Java.IO.File FilesDir => new Java.IO.File(Storage.Folder("files"));

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        public virtual void StartActivity(Intent intent) => Activities.Start(this, intent, -1);
        public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public virtual Java.Lang.Object GetSystemService(string name) => Services.Get(this, name);

        public virtual Java.IO.File GetExternalFilesDir(string type) => new Java.IO.File(Storage.Folder(Path.Combine("external", "files", type ?? "")));
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        /// <summary>
        /// The context passed in is ignored here; Android's ContextWrapper forwards its calls to
        /// this base context.
        /// </summary>
        public ContextWrapper(Context context)
        {
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Intent()
        {
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Intent o)
        {
            ComponentType = o.ComponentType;
            Action = o.Action;
            Data = o.Data;
            Type = o.Type;
            Flags = o.Flags;
            if (o.Extras != null)
            {
                Extras = new Bundle(o.Extras);
            }
        }

        internal Type ComponentType { get; set; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string DataString => Data?.ToString();
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public Bundle Extras { get; private set; }

        Bundle X => Extras ?? (Extras = new Bundle());

        public Intent PutExtra(string name, string value)
        {
            X.PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, string[] value)
        {
            X.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            X.PutInt(name, value);
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            X.PutBoolean(name, value);
            return this;
        }

        public string GetStringExtra(string name) => Extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => Extras != null ? Extras.GetInt(name, defaultValue) : defaultValue;
        public bool GetBooleanExtra(string name, bool defaultValue) => Extras != null ? Extras.GetBoolean(name, defaultValue) : defaultValue;

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public override string ToString()
        {
            if (Action == ActionChooser && Extras?.Raw(ExtraIntent) is Intent target)
            {
                return "chooser \"" + Extras.GetString(ExtraTitle) + "\": " + target;
            }
            var s = Action ?? ComponentType?.FullName ?? "intent";
            if (Data != null)
            {
                s += " " + Data;
            }
            if (Type != null)
            {
                s += " (" + Type + ")";
            }
            if (Extras != null && Extras.Size() > 0)
            {
                s += " " + Extras;
            }
            return s;
        }
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException()
        {
        }

        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
    }

    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter()
        {
        }

        /// <summary>
        /// The action is dropped in this stub; Android's IntentFilter adds it to the filter.
        /// </summary>
        public IntentFilter(string action)
        {
        }
    }

    public class ContentResolver : Java.Lang.Object
    {
        public Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values)
        {
            Phone.RecordOutside("insert " + uri + " " + values);
            return Android.Provider.CalendarContract.Insert(uri, values) ?? Android.Net.Uri.Parse(uri + "/1");
        }

        /// <summary>
        /// selectionArgs and sortOrder are ignored here. Android passes both to the provider.
        /// </summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => Android.Provider.CalendarContract.Query(uri, projection, selection);
    }

    public class ContentValues : Java.Lang.Object
    {
        readonly Bundle values = new Bundle();

        public void Put(string key, string value) => values.PutString(key, value);
        public void Put(string key, int value) => values.PutInt(key, value);
        public void Put(string key, long value) => values.PutLong(key, value);
        public void Put(string key, bool value) => values.PutBoolean(key, value);
        public void Put(string key, double value) => values.Put(key, value);
        public Java.Lang.Object Get(string key) => values.Get(key);
        public override string ToString() => values.ToString();
    }
}

namespace Android.Content.Res
{
    using StandInRes = Android.StandIn.Res;

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
        public Configuration Configuration { get; } = new Configuration();

        public string GetString(int id) => StandInRes.GetString(id);

        public string GetString(int id, params Java.Lang.Object[] formatArgs)
        {
            var args = Array.ConvertAll(formatArgs ?? new Java.Lang.Object[0], a => (object)a?.ToString());
            return StandInRes.Format(StandInRes.GetString(id), args);
        }

        public Android.Graphics.Color GetColor(int id) => Android.Graphics.Color.ParseColor(StandInRes.GetString(id));
        public Android.Graphics.Color GetColor(int id, Theme theme) => GetColor(id);
        /// <summary>
        /// Every id gives a transparent ColorDrawable in this stub. Android loads the drawable
        /// resource and throws NotFoundException for an unknown id.
        /// </summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent);
        public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);

        public class Theme : Java.Lang.Object
        {
        }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    public class Configuration : Java.Lang.Object
    {
    }
}
