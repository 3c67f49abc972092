// Stand-in for Android.Widget (Mono.Android): text, buttons, layouts, images, progress, scroll views, Toast, PopupWindow.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public enum LayoutRules
    {
        Above = 2,
        Below = 3,
        AlignParentRight = 11,
        CenterHorizontal = 14,
        CenterVertical = 15,
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public virtual string Text
        {
            get => text;
            set
            {
                CheckThread();
                var old = text;
                text = value ?? "";
                // The event is raised only when the new text differs from the old, unlike Android,
                // whose setText notifies text watchers on every call, even with identical text.
                if (old != text)
                {
                    TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(new Java.Lang.String(text), 0, old.Length, text.Length));
                }
            }
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get => new Java.Lang.String(Text);
            set => Text = value?.ToString();
        }

        public string Hint { get; set; }
        public GravityFlags Gravity { get; set; }
        public Android.Text.InputTypes InputType { get; set; }
        public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public Android.Text.JustificationMode JustificationMode { get; set; }
        public Java.Lang.ICharSequence Error { get; set; }
        public int CurrentTextColor { get; private set; }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetText(string value, BufferType type) => Text = value;
        public void SetText(Java.Lang.ICharSequence value, BufferType type) => Text = value?.ToString();
        public void SetTextColor(Android.Graphics.Color color) => CurrentTextColor = color;
        /// <summary>
        /// The body is empty, so the argument is ignored and line behaviour stays unchanged, unlike
        /// Android, which switches the view between single-line and multi-line layout.
        /// </summary>
        public void SetSingleLine(bool singleLine)
        {
        }

        /// <summary>
        /// The body is empty, so the four resource ids are ignored and no drawables are attached,
        /// unlike Android, which loads them and places them around the text.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
        {
        }

        internal override void ApplyXml(Inflater.Attrs a)
        {
            var t = a.Text("text");
            if (t != null)
            {
                text = t;
            }
            Hint = a.Text("hint") ?? Hint;
        }

        internal override string Describe()
        {
            var s = Text.Length > 0 ? "\"" + Text.Replace("\n", "\\n") + "\"" : "";
            if (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(Hint))
            {
                s += "hint=\"" + Hint + "\"";
            }
            if (Error != null)
            {
                s += " error=\"" + Error + "\"";
            }
            return s;
        }

        public sealed class BufferType
        {
            public static readonly BufferType Normal = new BufferType();
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId)
            {
                Handled = handled;
                ActionId = actionId;
            }

            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int Length() => Text.Length;
        /// <summary>
        /// The body is empty and the index is neither stored nor checked, unlike Android, which
        /// moves the cursor and throws when the index is outside the text.
        /// </summary>
        public void SetSelection(int index)
        {
        }

        public void SetSelection(int start, int stop)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class CompoundButton : Button
    {
        bool isChecked;
        IOnCheckedChangeListener listener;

        public CompoundButton(Context context) : base(context)
        {
        }

        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                listener?.OnCheckedChanged(this, value);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                (parent as RadioGroup)?.ChildChecked(this, value);
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener l) => listener = l;

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        internal override void ApplyXml(Inflater.Attrs a)
        {
            base.ApplyXml(a);
            isChecked = a.Bool("checked") ?? isChecked;
        }

        internal override string Describe() => (Checked ? "[x] " : "[ ] ") + base.Describe();

        public interface IOnCheckedChangeListener : Android.Runtime.IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override void Toggle()
        {
            if (!Checked)
            {
                Checked = true;
            }
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }

        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context)
        {
        }

        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }
        internal int ImageResource { get; private set; }

        /// <summary>
        /// Only the resource id is stored and Drawable keeps its previous value, unlike Android,
        /// which loads the resource and replaces the view's drawable.
        /// </summary>
        public void SetImageResource(int resId) => ImageResource = resId;
        public void SetImageBitmap(Android.Graphics.Bitmap bm) => Drawable = new Android.Graphics.Drawables.BitmapDrawable(null, bm);

        internal override string Describe() => (Drawable as Android.Graphics.Drawables.BitmapDrawable)?.Bitmap is Android.Graphics.Bitmap b ? "image (" + b.Source + ")" : null;
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int Max { get; set; } = 100;
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height)
            {
                Gravity = gravity;
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int>();

            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public void AddRule(LayoutRules verb) => rules[verb] = -1;
            public void AddRule(LayoutRules verb, int subject) => rules[verb] = subject;
        }
    }

    public class RadioGroup : LinearLayout
    {
        bool settling;

        public RadioGroup(Context context) : base(context)
        {
        }

        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int CheckedRadioButtonId { get; private set; } = -1;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>
        /// The id is acted on only when it belongs to a RadioButton that can be found under this
        /// group. An id with no such view changes nothing and raises no event here. In Android,
        /// check(id) unchecks the current button and records the new id either way.
        /// </summary>
        public void Check(int id)
        {
            if (id == -1)
            {
                ClearCheck();
                return;
            }
            (FindViewById(id) as RadioButton)?.Toggle();
        }

        public void ClearCheck()
        {
            foreach (var c in children.ToArray())
            {
                if (c is RadioButton r)
                {
                    r.Checked = false;
                }
            }
            SetCheckedId(-1);
        }

        internal void ChildChecked(CompoundButton button, bool isChecked)
        {
            if (settling)
            {
                return;
            }
            if (isChecked)
            {
                settling = true;
                foreach (var c in children.ToArray())
                {
                    if (c != button && c is RadioButton r && r.Checked)
                    {
                        r.Checked = false;
                    }
                }
                settling = false;
                SetCheckedId(button.Id);
            }
            else if (CheckedRadioButtonId == button.Id)
            {
                CheckedRadioButtonId = -1;
            }
        }

        void SetCheckedId(int id)
        {
            CheckedRadioButtonId = id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public override void AddView(View child, int index, ViewGroup.LayoutParams lp)
        {
            base.AddView(child, index, lp);
            if (child is RadioButton r && r.Checked)
            {
                ChildChecked(r, true);
            }
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId)
            {
                CheckedId = checkedId;
            }

            public int CheckedId { get; }
        }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// No scrolling happens and the result is always true, unlike Android, which scrolls to the
        /// edge and returns whether it handled the request.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction) => true;
    }

    public class Toast : Java.Lang.Object
    {
        string text;

        public Toast(Context context)
        {
        }

        public ToastLength Duration { get; set; }
        public View View { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { text = text, Duration = duration };
        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => MakeText(context, text?.ToString(), duration);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, Res.GetString(resId), duration);

        public void Show() => Phone.AddToast(text ?? (View as TextView)?.Text);
        /// <summary>
        /// The body is empty, so text already passed to Phone.AddToast stays there, unlike Android,
        /// which hides a toast that is showing.
        /// </summary>
        public void Cancel()
        {
        }
    }

    public class PopupWindow : Java.Lang.Object
    {
        public PopupWindow(Context context)
        {
        }

        public PopupWindow(View contentView) : this(contentView, 0, 0, false)
        {
        }

        public PopupWindow(View contentView, int width, int height) : this(contentView, width, height, false)
        {
        }

        public PopupWindow(View contentView, int width, int height, bool focusable)
        {
            ContentView = contentView;
            Width = width;
            Height = height;
            Focusable = focusable;
        }

        public View ContentView { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Focusable { get; set; }
        public bool IsShowing { get; private set; }
        internal Android.App.Activity Owner { get; private set; }

        public event EventHandler DismissEvent;

        /// <summary>
        /// Gravity, x and y are ignored, so no placement is recorded. In Android, showAtLocation
        /// returns without showing when the content view is null. Here the window is still added in
        /// that case.
        /// </summary>
        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) => Show(parent);

        void Show(View anchor)
        {
            if (IsShowing)
            {
                return;
            }
            Owner = anchor?.Context as Android.App.Activity ?? ContentView?.Context as Android.App.Activity ?? Phone.Top;
            IsShowing = true;
            Phone.AddWindow(this);
        }

        public void Dismiss()
        {
            if (IsShowing)
            {
                IsShowing = false;
                Phone.RemoveWindow(this);
                DismissEvent?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
