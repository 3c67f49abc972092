// Stand-in for Android.Views (Mono.Android): the view tree, inflater, events, menus, window and enums.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.StandIn;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        Right = 5,
        Top = 48,
        Bottom = 80,
        CenterHorizontal = 1,
        CenterVertical = 16,
        Center = 17,
        Fill = 119,
        Start = 8388611,
        End = 8388613
    }

    public enum WindowFeatures
    {
        NoTitle = 1,
        ActionBar = 8
    }

    [Flags]
    public enum SoftInput
    {
        StateHidden = 2,
        AdjustPan = 32
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Secure = 8192,
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4
    }

    public interface IViewParent
    {
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action = MotionEventActions.Up, float x = 0, float y = 0)
        {
            Action = action;
            X = x;
            Y = y;
        }

        public MotionEventActions Action { get; }
        public float X { get; }
        public float Y { get; }
        public float GetX() => X;
        public float GetY() => Y;
    }

    public class View : Java.Lang.Object
    {
        internal ViewGroup parent;
        internal string onClickName;
        ViewStates visibility;
        Java.Lang.Object tag;
        IOnTouchListener touchListener;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        public View(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public View(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        public Context Context { get; internal set; }
        public virtual int Id { get; set; } = -1;
        public virtual ViewStates Visibility
        {
            get => visibility;
            set
            {
                CheckThread();
                visibility = value;
            }
        }

        /// <summary>As on Android, only the UI thread may change a view.</summary>
        internal static void CheckThread()
        {
            if (!UiLoop.Main.IsUiThread)
            {
                throw new ViewRootImpl.CalledFromWrongThreadException("Only the original thread that created a view hierarchy can touch its views.");
            }
        }
        /// <summary>
        /// A view with no parent counts as shown when it is Visible, unlike Android, where a view
        /// that is not attached to a window gives false.
        /// </summary>
        public bool IsShown => Visibility == ViewStates.Visible && (parent == null || parent.IsShown);
        public Java.Lang.Object Tag
        {
            get => tag;
            set => tag = value;
        }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public bool Selected { get; set; }
        internal static View focused;
        public bool HasFocus => focused == this;
        public float Alpha { get; set; } = 1;
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent => parent;
        public View RootView => parent == null ? this : parent.RootView;
        public Android.Graphics.Drawables.Drawable Background { get; set; }
        /// <summary>
        /// Width and Height start at these fixed sizes and no layout pass ever changes them, unlike
        /// Android, where both stay 0 until the view is measured and laid out.
        /// </summary>
        public int Width { get; set; } = 1080;
        public int Height { get; set; } = 100;
        public int Left { get; set; }
        public int Top { get; set; }
        public int Right => Left + Width;
        public int Bottom => Top + Height;
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int MinimumHeight { get; private set; }
        public IBinder WindowToken { get; } = new Android.OS.Binder();
        public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.App.Application.Context.Resources;

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;

        public virtual bool PerformClick()
        {
            bool handled = false;
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
                handled = true;
            }
            if (onClickName != null && !handled)
            {
                Inflater.InvokeOnClick(this, onClickName);
                handled = true;
            }
            return handled;
        }

        internal bool HasClick => Click != null || onClickName != null;

        public bool DispatchTouch(MotionEvent e)
        {
            if (touchListener != null && touchListener.OnTouch(this, e))
            {
                return true;
            }
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return OnTouchEvent(e);
        }

        /// <summary>
        /// Always false in this stub, so touches go unhandled; on Android a clickable view consumes
        /// the event and performs its click when the finger lifts.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;

        /// <summary>
        /// A view without an id keeps the default -1, so a lookup of -1 finds the first such view
        /// in the tree, while Android returns null for that id straight away.
        /// </summary>
        public View FindViewById(int id) => FindViewTraversal(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);
        public View FindViewWithTag(Java.Lang.Object tag) => FindTagTraversal(tag);

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;
        internal virtual View FindTagTraversal(Java.Lang.Object t) => t != null && t.Equals(tag) ? this : null;
        internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();

        /// <summary>
        /// Both background setters ignore their argument and leave Background as it was, unlike
        /// Android, where each one replaces the background drawable.
        /// </summary>
        public void SetBackgroundResource(int resId)
        {
        }

        public void SetBackgroundColor(Android.Graphics.Color color)
        {
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetMinimumHeight(int h) => MinimumHeight = h;

        public virtual void ScrollTo(int x, int y)
        {
            ScrollX = x;
            ScrollY = y;
        }

        /// <summary>
        /// Focus always moves and true is returned here, whatever Focusable, Enabled or Visibility
        /// say; Android refuses and returns false for a view that cannot take focus.
        /// </summary>
        public bool RequestFocus()
        {
            focused = this;
            return true;
        }

        public bool RequestFocus(FocusSearchDirection direction) => RequestFocus();

        public bool Post(Action action)
        {
            UiLoop.Main.Enqueue(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            UiLoop.Main.Enqueue(action, delayMillis);
            return true;
        }

        internal virtual void ApplyXml(Inflater.Attrs a)
        {
        }

        internal virtual string Describe() => null;

        public interface IOnTouchListener : Android.Runtime.IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }

    public class ViewGroup : View, IViewParent
    {
        internal readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ViewGroup(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public int ChildCount => children.Count;
        internal override IEnumerable<View> Children => children;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        public void AddView(View child) => AddView(child, -1, null);
        public void AddView(View child, int index) => AddView(child, index, null);
        public void AddView(View child, LayoutParams lp) => AddView(child, -1, lp);
        public void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));

        public virtual void AddView(View child, int index, LayoutParams lp)
        {
            if (child == null)
            {
                throw new ArgumentNullException(nameof(child));
            }
            if (child.parent != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            if (lp != null)
            {
                child.LayoutParameters = lp;
            }
            child.parent = this;
            if (index < 0 || index > children.Count)
            {
                children.Add(child);
            }
            else
            {
                children.Insert(index, child);
            }
        }

        public virtual void RemoveView(View child)
        {
            if (child != null && children.Remove(child))
            {
                child.parent = null;
            }
        }

        public void RemoveViewAt(int index) => RemoveView(GetChildAt(index));

        public virtual void RemoveAllViews()
        {
            foreach (var c in children)
            {
                c.parent = null;
            }
            children.Clear();
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (var c in children.ToArray())
            {
                var v = c.FindViewTraversal(id);
                if (v != null)
                {
                    return v;
                }
            }
            return null;
        }

        internal override View FindTagTraversal(Java.Lang.Object t)
        {
            var self = base.FindTagTraversal(t);
            if (self != null)
            {
                return self;
            }
            foreach (var c in children.ToArray())
            {
                var v = c.FindTagTraversal(t);
                if (v != null)
                {
                    return v;
                }
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source) : this(source.Width, source.Height)
            {
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
            }

            public int TopMargin { get; set; }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => Inflater.Inflate(Context ?? root?.Context, resource, root, attachToRoot);
    }

    internal static class ViewRootImpl
    {
        public sealed class CalledFromWrongThreadException : Java.Lang.RuntimeException
        {
            public CalledFromWrongThreadException(string message) : base(message)
            {
            }
        }
    }

    public class Window : Java.Lang.Object
    {
        internal View decor;

        public bool RequestFeature(WindowFeatures feature) => true;
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable)
        {
        }

        public void SetLayout(int width, int height)
        {
        }

        /// <summary>
        /// The flags are dropped, so Secure has no effect here; on Android they are added to the
        /// window's attributes.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags)
        {
        }

        public View FindViewById(int id) => decor?.FindViewById(id);
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent)
        {
        }

        public GravityFlags Gravity { get; set; }
    }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        bool IsChecked { get; }
        bool IsVisible { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetVisible(bool visible);
    }

    public interface IMenu : Android.Runtime.IJavaObject
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title);
        void Clear();
    }

    public class MenuInflater : Java.Lang.Object
    {
        readonly Context context;

        public MenuInflater(Context context)
        {
            this.context = context;
        }

        public void Inflate(int menuRes, IMenu menu) => Inflater.InflateMenu(menuRes, (StandInMenu)menu);
    }

    public class GestureDetector : Java.Lang.Object
    {
        readonly IOnGestureListener listener;

        public GestureDetector(Context context, IOnGestureListener listener)
        {
            this.listener = listener;
        }

        public GestureDetector(IOnGestureListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// The event is never examined and the listener is never called, so OnFling never fires
        /// here, unlike Android, which detects gestures from the stream of touch events.
        /// </summary>
        public bool OnTouchEvent(MotionEvent e) => false;

        public interface IOnGestureListener : Android.Runtime.IJavaObject
        {
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
        }
    }
}

namespace Android.Views
{
    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message)
        {
        }

        public InflateException(string message, System.Exception inner) : base(message, inner)
        {
        }
    }
}
