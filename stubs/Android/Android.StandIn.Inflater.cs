// Stand-in machinery (no Android counterpart): layout and menu XML inflation, android:onClick dispatch.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
    internal static class Inflater
    {
        static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        static Dictionary<string, Type> types;

        internal sealed class Attrs : Java.Lang.Object, Android.Util.IAttributeSet
        {
            readonly XElement e;

            internal Attrs(XElement e)
            {
                this.e = e;
            }

            internal string Raw(string name) => (string)e.Attribute(A + name);
            internal string Text(string name) => Res.Ref(Raw(name));

            internal bool? Bool(string name)
            {
                var v = Raw(name);
                return v == null ? (bool?)null : v == "true";
            }
        }

        internal static View Inflate(Context context, int layout, ViewGroup root, bool attach)
        {
            View view;
            // Android's own simple item layouts are not loaded here: each of these ids becomes a
            // bare TextView with the text1 id, without the padding and style of the framework
            // layout.
            if (layout == Android.Resource.Layout.SimpleSpinnerItem || layout == Android.Resource.Layout.SimpleSpinnerDropDownItem || layout == Android.Resource.Layout.SimpleListItem1)
            {
                view = new TextView(context) { Id = Android.Resource.Id.Text1 };
            }
            else
            {
                var name = Res.Name("Layout", layout);
                var doc = XDocument.Load(Res.File("layout", name));
                if (doc.Root.Name.LocalName == "merge")
                {
                    if (root == null || !attach)
                    {
                        throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                    }
                    foreach (var c in doc.Root.Elements())
                    {
                        var v = Build(c, context, root);
                        if (v != null)
                        {
                            root.AddView(v);
                        }
                    }
                    return root;
                }
                view = Build(doc.Root, context, root);
            }
            if (root != null && attach)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        static View Build(XElement e, Context context, ViewGroup parent)
        {
            var tag = e.Name.LocalName;
            var a = new Attrs(e);
            if (tag == "include")
            {
                var layoutRef = (string)e.Attribute("layout") ?? throw new InflateException("<include> without layout");
                var included = Inflate(context, Res.Id("Layout", layoutRef.Substring(layoutRef.IndexOf('/') + 1)), parent, false);
                Common(included, a);
                return included;
            }
            // Ignored here, while on Android this tag makes its parent view request focus.
            if (tag == "requestFocus")
            {
                return null;
            }
            // The fragment gets a FrameLayout holder that takes the tag's id, tag and visibility;
            // Android puts the fragment's own view in the layout instead.
            if (tag == "fragment")
            {
                return Fragment(e, context, a);
            }
            var type = Resolve(tag);
            var view = Create(type, context, a);
            Common(view, a);
            view.ApplyXml(a);
            if (view is ViewGroup g)
            {
                foreach (var c in e.Elements())
                {
                    var child = Build(c, context, g);
                    if (child != null)
                    {
                        g.AddView(child);
                    }
                }
            }
            return view;
        }

        static View Fragment(XElement e, Context context, Attrs a)
        {
            var cls = a.Raw("name") ?? (string)e.Attribute("class");
            var holder = new FrameLayout(context);
            Common(holder, a);
            var activity = context as Android.Support.V4.App.FragmentActivity ?? throw new InflateException("<fragment> needs a FragmentActivity");
            var fragment = (Android.Support.V4.App.Fragment)Activator.CreateInstance(Resolve(cls));
            activity.SupportFragmentManager.AddInline(fragment, holder);
            return holder;
        }

        static void Common(View view, Attrs a)
        {
            var id = a.Raw("id");
            if (id != null)
            {
                view.Id = IdOf(id);
            }
            var tag = a.Text("tag");
            if (tag != null)
            {
                view.Tag = tag;
            }
            switch (a.Raw("visibility"))
            {
                case "invisible":
                    view.Visibility = ViewStates.Invisible;
                    break;
                case "gone":
                    view.Visibility = ViewStates.Gone;
                    break;
                case "visible":
                    view.Visibility = ViewStates.Visible;
                    break;
            }
            view.Enabled = a.Bool("enabled") ?? view.Enabled;
            view.Clickable = a.Bool("clickable") ?? view.Clickable;
            // Only a shape drawable gives a background here, and then only as a blank
            // GradientDrawable; colors and other drawables, which Android would load, leave the
            // background unchanged.
            var background = a.Raw("background");
            if (background != null && background.StartsWith("@drawable/"))
            {
                var file = System.IO.Path.Combine(Res.Dir, "Resources", "drawable", background.Substring(10) + ".xml");
                if (System.IO.File.Exists(file) && XDocument.Load(file).Root.Name.LocalName == "shape")
                {
                    view.Background = new Android.Graphics.Drawables.GradientDrawable();
                }
            }
            var onClick = a.Raw("onClick");
            if (onClick != null)
            {
                view.onClickName = onClick;
                view.Clickable = true;
            }
        }

        internal static int IdOf(string reference)
        {
            var name = reference.Substring(reference.IndexOf('/') + 1);
            if (reference.StartsWith("@android:id/"))
            {
                var f = typeof(Android.Resource.Id).GetFields().FirstOrDefault(x => string.Equals(x.Name, name.Replace("_", ""), StringComparison.OrdinalIgnoreCase));
                return f != null ? (int)f.GetValue(null) : throw new InflateException("unknown " + reference);
            }
            return Res.Id("Id", name);
        }

        static Type Resolve(string tag)
        {
            if (types == null)
            {
                var all = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                foreach (var asm in new[] { typeof(View).Assembly, Res.App }.Where(x => x != null))
                {
                    Type[] ts;
                    try
                    {
                        ts = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        ts = ex.Types.Where(t => t != null).ToArray();
                    }
                    foreach (var t in ts.Where(t => typeof(View).IsAssignableFrom(t) || typeof(Android.Support.V4.App.Fragment).IsAssignableFrom(t)))
                    {
                        all[t.FullName.Replace('+', '.')] = t;
                    }
                }
                types = all;
            }
            if (!tag.Contains('.'))
            {
                foreach (var ns in new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." })
                {
                    if (types.TryGetValue(ns + tag, out var t) && t.Namespace + "." + t.Name == ns + tag)
                    {
                        return t;
                    }
                }
            }
            else if (types.TryGetValue(tag, out var t))
            {
                return t;
            }
            throw new InflateException("Binary XML file: Error inflating class " + tag);
        }

        static View Create(Type type, Context context, Attrs a)
        {
            var withAttrs = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(Android.Util.IAttributeSet) }, null);
            try
            {
                if (withAttrs != null)
                {
                    return (View)withAttrs.Invoke(new object[] { context, a });
                }
                var plain = type.GetConstructor(new[] { typeof(Context) });
                if (plain != null && type.Assembly == typeof(View).Assembly)
                {
                    return (View)plain.Invoke(new object[] { context });
                }
            }
            catch (TargetInvocationException ex)
            {
                throw new InflateException("Binary XML file: Error inflating class " + type.FullName + ": " + ex.InnerException?.Message, ex.InnerException);
            }
            throw new InflateException(type.FullName + " has no (Context, IAttributeSet) constructor");
        }

        internal static void InvokeOnClick(View view, string name)
        {
            // A view whose context is not an Activity falls back to the top activity here; Android
            // looks only through the context and the contexts it wraps.
            object target = view.Context as Activity ?? (object)Phone.Top;
            for (var t = target?.GetType(); t != null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var export = m.GetCustomAttribute<Java.Interop.ExportAttribute>();
                    var p = m.GetParameters();
                    if (export != null && (export.Name ?? m.Name) == name && p.Length == 1 && p[0].ParameterType.IsAssignableFrom(view.GetType()))
                    {
                        try
                        {
                            m.Invoke(target, new object[] { view });
                        }
                        catch (TargetInvocationException ex)
                        {
                            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                        }
                        return;
                    }
                }
            }
            throw new Java.Lang.IllegalStateException("Could not find method " + name + "(View) in a parent or ancestor Context for android:onClick attribute defined on view " + Phone.IdName(view));
        }

        internal static void InflateMenu(int menuRes, StandInMenu menu)
        {
            var doc = XDocument.Load(Res.File("menu", Res.Name("Menu", menuRes)));
            int order = 0;
            // Items of nested submenus land in this one flat menu in document order, and only id,
            // title and visible are read; Android's MenuInflater builds submenus and also reads
            // attributes such as orderInCategory, icon and showAsAction.
            foreach (var item in doc.Root.Descendants().Where(x => x.Name.LocalName == "item"))
            {
                var id = (string)item.Attribute(A + "id");
                var m = (StandInMenuItem)menu.Add(0, id != null ? IdOf(id) : 0, order++, Res.Ref((string)item.Attribute(A + "title")));
                if ((string)item.Attribute(A + "visible") == "false")
                {
                    m.SetVisible(false);
                }
            }
        }
    }
}
