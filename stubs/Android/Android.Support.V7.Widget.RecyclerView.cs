// Stand-in for Android.Support.V7.Widget RecyclerView and PopupMenu (Xamarin.Android.Support): holders created and bound per item; menus pressed by label.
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
        Adapter adapter;
        bool dirty;
        internal readonly List<ViewHolder> holders = new List<ViewHolder>();

        public RecyclerView(Context context) : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool HasFixedSize { get; set; }
        public LayoutManager GetLayoutManager() => layoutManager;
        LayoutManager layoutManager;

        public void SetLayoutManager(LayoutManager layout) => layoutManager = layout;

        public void SetAdapter(Adapter adapter)
        {
            this.adapter?.observers.Remove(this);
            this.adapter = adapter;
            adapter?.observers.Add(this);
            Dirty();
        }

        public Adapter GetAdapter() => adapter;

        public void SetHasFixedSize(bool hasFixedSize) => HasFixedSize = hasFixedSize;

        public void SetItemAnimator(ItemAnimator animator)
        {
        }

        public void AddItemDecoration(ItemDecoration decor)
        {
        }

        public void ScrollToPosition(int position)
        {
        }

        public void SmoothScrollToPosition(int position)
        {
        }

        internal void Dirty()
        {
            if (dirty)
            {
                return;
            }
            dirty = true;
            UiLoop.Main.Enqueue(() =>
            {
                if (dirty)
                {
                    dirty = false;
                    Render();
                }
            }, 0);
        }

        void Render()
        {
            RemoveAllViews();
            holders.Clear();
            if (adapter == null)
            {
                return;
            }
            for (int i = 0; i < adapter.ItemCount; i++)
            {
                var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(i));
                holder.position = i;
                holder.ItemViewType = adapter.GetItemViewType(i);
                adapter.OnBindViewHolder(holder, i);
                holders.Add(holder);
                holder.ItemView.parent?.RemoveView(holder.ItemView);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> observers = new List<RecyclerView>();

            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => -1;
            public bool HasStableIds { get; set; }

            public void NotifyDataSetChanged() => observers.ToList().ForEach(o => o.Dirty());
            public void NotifyItemChanged(int position) => NotifyDataSetChanged();
            public void NotifyItemInserted(int position) => NotifyDataSetChanged();
            public void NotifyItemRemoved(int position) => NotifyDataSetChanged();
            public void NotifyItemRangeChanged(int start, int count) => NotifyDataSetChanged();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            internal int position = -1;

            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView));
            }

            public View ItemView { get; }
            public int AdapterPosition => position;
            public int LayoutPosition => position;
            public int ItemViewType { get; internal set; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }

        public abstract class ItemAnimator : Java.Lang.Object
        {
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context)
        {
        }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
        }
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
        }
    }

    public class DefaultItemAnimator : RecyclerView.ItemAnimator
    {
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
