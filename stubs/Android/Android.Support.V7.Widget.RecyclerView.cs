// Stand-in for Android.Support.V7.Widget RecyclerView and PopupMenu (Xamarin.Android.Support): menus pressed by label.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public abstract class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => -1;
            public bool HasStableIds { get; set; }

            /// <summary>
            /// Nothing is rebound here, unlike the support library, where this makes the attached
            /// RecyclerView rebind its visible items.
            /// </summary>
            public void NotifyDataSetChanged()
            {
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                // A null view throws ArgumentNullException in this stub, where the support library
                // throws Java's IllegalArgumentException.
                ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView));
            }

            public View ItemView { get; }
        }
    }

    public class PopupMenu : Java.Lang.Object
    {
        readonly Context context;
        readonly StandInMenu menu = new StandInMenu();

        public PopupMenu(Context context, View anchor)
        {
            this.context = context;
            Owner = context as Android.App.Activity ?? anchor?.Context as Android.App.Activity;
        }

        internal Android.App.Activity Owner { get; }
        public IMenu Menu => menu;
        public MenuInflater MenuInflater => new MenuInflater(context);
        internal IEnumerable<string> Labels => menu.items.Where(i => i.IsVisible).Select(i => i.title);

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public event EventHandler<DismissEventArgs> DismissEvent;

        public void Inflate(int menuRes) => Inflater.InflateMenu(menuRes, menu);

        public void Show() => Phone.AddWindow(this);

        public void Dismiss()
        {
            Phone.RemoveWindow(this);
            DismissEvent?.Invoke(this, new DismissEventArgs(this));
        }

        internal bool Press(string label)
        {
            var item = menu.Find(label);
            if (item == null)
            {
                return false;
            }
            Phone.RemoveWindow(this);
            MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item));
            DismissEvent?.Invoke(this, new DismissEventArgs(this));
            return true;
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }

        public class DismissEventArgs : EventArgs
        {
            public DismissEventArgs(PopupMenu menu)
            {
                Menu = menu;
            }

            public PopupMenu Menu { get; }
        }
    }
}
