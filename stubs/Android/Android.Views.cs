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
        NoGravity = 0,
        Left = 3,
        Right = 5,
        Top = 48,
        Bottom = 80,
        CenterHorizontal = 1,
        CenterVertical = 16,
        Center = 17,
        FillHorizontal = 7,
        FillVertical = 112,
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
        StateUnspecified = 0,
        StateHidden = 2,
        StateAlwaysHidden = 3,
        StateVisible = 4,
        AdjustResize = 16,
        AdjustPan = 32
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Secure = 8192,
        Fullscreen = 1024,
        KeepScreenOn = 128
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

    public enum ShowAsAction
    {
        Never = 0,
        IfRoom = 1,
        Always = 2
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
        public MotionEventActions ActionMasked => Action;
        public float X { get; }
        public float Y { get; }
        public float RawX => X;
        public float RawY => Y;
        public float GetX() => X;
        public float GetY() => Y;
    }

    public class View : Java.Lang.Object
    {
        internal ViewGroup parent;
        internal string onClickName;
        internal bool isListItem;
        ViewStates visibility;
        Java.Lang.Object tag;
        Dictionary<int, Java.Lang.Object> keyedTags;
        IOnClickListener clickListener;
        IOnTouchListener touchListener;
        IOnLongClickListener longClickListener;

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
            set => visibility = value;
        }
        public bool IsShown => Visibility == ViewStates.Visible && (parent == null || parent.IsShown);
        public Java.Lang.Object Tag
        {
            get => tag;
            set => tag = value;
        }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool LongClickable { get; set; }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public bool Selected { get; set; }
        public bool Activated { get; set; }
        public bool HasFocus { get; private set; }
        public bool IsFocused => HasFocus;
        public float Alpha { get; set; } = 1;
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float Rotation { get; set; }
        public float Elevation { get; set; }
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent => parent;
        public View RootView => parent == null ? this : parent.RootView;
        public Android.Graphics.Drawables.Drawable Background { get; set; }
        public int Width { get; set; } = 1080;
        public int Height { get; set; } = 100;
        public int MeasuredWidth => Width;
        public int MeasuredHeight => Height;
        public int Left { get; set; }
        public int Top { get; set; }
        public int Right => Left + Width;
        public int Bottom => Top + Height;
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int MinimumHeight { get; private set; }
        public int MinimumWidth { get; private set; }
        public IBinder WindowToken { get; } = new Android.OS.Binder();
        public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.App.Application.Context.Resources;
        public string ContentDescription { get; set; }
        public bool VerticalScrollBarEnabled { get; set; }
        public bool HorizontalScrollBarEnabled { get; set; }
        public bool SoundEffectsEnabled { get; set; }
        public View.IOnClickListener ClickListener => clickListener;

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public bool HasOnClickListeners => Click != null || clickListener != null || onClickName != null;

        public virtual bool PerformClick()
        {
            bool handled = false;
            if (clickListener != null)
            {
                clickListener.OnClick(this);
                handled = true;
            }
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

        public bool PerformLongClick()
        {
            if (longClickListener != null)
            {
                return longClickListener.OnLongClick(this);
            }
            var args = new LongClickEventArgs(true);
            LongClick?.Invoke(this, args);
            return LongClick != null && args.Handled;
        }

        internal bool HasClick => clickListener != null || Click != null || onClickName != null;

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

        public virtual bool OnTouchEvent(MotionEvent e) => false;
        public void SetOnClickListener(IOnClickListener l) => clickListener = l;
        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;
        public void SetOnLongClickListener(IOnLongClickListener l) => longClickListener = l;

        public Java.Lang.Object GetTag(int key) => keyedTags != null && keyedTags.TryGetValue(key, out var v) ? v : null;

        public void SetTag(int key, Java.Lang.Object value)
        {
            keyedTags = keyedTags ?? new Dictionary<int, Java.Lang.Object>();
            keyedTags[key] = value;
        }

        public View FindViewById(int id) => FindViewTraversal(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);
        public View FindViewWithTag(Java.Lang.Object tag) => FindTagTraversal(tag);
        public T FindViewWithTag<T>(Java.Lang.Object tag) where T : View => (T)FindTagTraversal(tag);

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;
        internal virtual View FindTagTraversal(Java.Lang.Object t) => t != null && t.Equals(tag) ? this : null;
        internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();

        public void SetBackgroundResource(int resId)
        {
        }

        public void SetBackgroundColor(Android.Graphics.Color color)
        {
        }

        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) => Background = d;

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetMinimumHeight(int h) => MinimumHeight = h;
        public void SetMinimumWidth(int w) => MinimumWidth = w;

        public virtual void ScrollTo(int x, int y)
        {
            ScrollX = x;
            ScrollY = y;
        }

        public void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);

        public bool RequestFocus()
        {
            HasFocus = true;
            return true;
        }

        public bool RequestFocus(FocusSearchDirection direction) => RequestFocus();

        public void ClearFocus() => HasFocus = false;
        public void Invalidate()
        {
        }

        public void RequestLayout()
        {
        }

        public void Measure(int w, int h)
        {
        }

        public void BringToFront()
        {
        }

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

        public interface IOnClickListener : Android.Runtime.IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnTouchListener : Android.Runtime.IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public interface IOnLongClickListener : Android.Runtime.IJavaObject
        {
            bool OnLongClick(View v);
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

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => size;
        }
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
        AtMost = -2147483648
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
        public bool DescendantFocusability { get; set; }
        internal override IEnumerable<View> Children => children;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        public int IndexOfChild(View child) => children.IndexOf(child);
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

        public void RemoveAllViewsInLayout() => RemoveAllViews();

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
            public const int FillParent = -1;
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

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public int MarginStart { get; set; }
            public int MarginEnd { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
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

    public class Window : Java.Lang.Object
    {
        internal View decor;

        public View DecorView => decor;
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public bool RequestFeature(WindowFeatures feature) => true;
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable)
        {
        }

        public void SetBackgroundDrawableResource(int resId)
        {
        }

        public void SetLayout(int width, int height)
        {
        }

        public void SetSoftInputMode(SoftInput mode)
        {
        }

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
        }

        public void AddFlags(WindowManagerFlags flags)
        {
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
        }

        public void SetGravity(GravityFlags gravity)
        {
        }

        public void SetStatusBarColor(Android.Graphics.Color color)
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
        public float DimAmount { get; set; }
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
        IMenuItem SetChecked(bool checkedState);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetEnabled(bool enabled);
        void SetShowAsAction(ShowAsAction action);
    }

    public interface IMenu : Android.Runtime.IJavaObject
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title);
        void RemoveItem(int id);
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

        public bool OnTouchEvent(MotionEvent e) => false;

        public interface IOnGestureListener : Android.Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) => false;
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
            public virtual void OnLongPress(MotionEvent e)
            {
            }

            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;
            public virtual void OnShowPress(MotionEvent e)
            {
            }

            public virtual bool OnSingleTapUp(MotionEvent e) => false;
            public virtual bool OnDoubleTap(MotionEvent e) => false;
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
