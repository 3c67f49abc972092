// Stand-in for Android.Widget lists (Mono.Android): adapters and the list views that render them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal readonly List<AdapterView> observers = new List<AdapterView>();

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual bool HasStableIds => false;
        public virtual int GetItemViewType(int position) => 0;

        public virtual void NotifyDataSetChanged()
        {
            foreach (var o in observers.ToArray())
            {
                o.Dirty();
            }
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.Wrap(this[position]);
    }

    public class ArrayAdapter : BaseAdapter
    {
        internal readonly List<object> items = new List<object>();
        readonly Context context;
        readonly int resource;
        readonly int textViewId;
        int dropDownResource;

        public ArrayAdapter(Context context, int resource) : this(context, resource, 0, null)
        {
        }

        internal ArrayAdapter(Context context, int resource, int textViewResourceId, System.Collections.IEnumerable objects)
        {
            this.context = context;
            this.resource = resource;
            textViewId = textViewResourceId;
            dropDownResource = resource;
            if (objects != null)
            {
                items.AddRange(objects.Cast<object>());
            }
        }

        public Context Context => context;
        public override int Count => items.Count;
        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.Wrap(items[position]);
        public override long GetItemId(int position) => position;
        public void SetDropDownViewResource(int resource) => dropDownResource = resource;
        public bool NotifyOnChange { get; set; } = true;

        internal void Changed()
        {
            if (NotifyOnChange)
            {
                NotifyDataSetChanged();
            }
        }

        public void Clear()
        {
            items.Clear();
            Changed();
        }

        /// <summary>
        /// The convertView argument is ignored and a new row is inflated on every call, unlike
        /// Android, which reuses a non-null convertView.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) => Make(resource, position, parent);
        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => Make(dropDownResource, position, parent);

        View Make(int res, int position, ViewGroup parent)
        {
            var view = Inflater.Inflate(context ?? parent?.Context, res, parent, false);
            var text = textViewId != 0 ? view.FindViewById(textViewId) as TextView : view as TextView;
            if (text == null)
            {
                throw new Java.Lang.IllegalStateException("ArrayAdapter requires the resource ID to be a TextView");
            }
            text.Text = Convert.ToString(items[position]);
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource) : base(context, resource, 0, null)
        {
        }

        public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, 0, objects)
        {
        }

        public ArrayAdapter(Context context, int resource, T[] objects) : base(context, resource, 0, objects)
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, objects)
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, T[] objects) : base(context, resource, textViewResourceId, objects)
        {
        }

        public new T GetItem(int position) => (T)items[position];

        public void Add(T item)
        {
            items.Add(item);
            Changed();
        }

        public void Insert(T item, int index)
        {
            items.Insert(index, item);
            Changed();
        }

        public void Remove(T item)
        {
            items.Remove(item);
            Changed();
        }
    }

    public interface IExpandableListAdapter : Android.Runtime.IJavaObject
    {
        int GroupCount { get; }
        bool HasStableIds { get; }
        Java.Lang.Object GetChild(int groupPosition, int childPosition);
        long GetChildId(int groupPosition, int childPosition);
        int GetChildrenCount(int groupPosition);
        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        Java.Lang.Object GetGroup(int groupPosition);
        long GetGroupId(int groupPosition);
        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        bool IsChildSelectable(int groupPosition, int childPosition);
    }

    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        internal readonly List<AdapterView> observers = new List<AdapterView>();

        public abstract int GroupCount { get; }
        public abstract bool HasStableIds { get; }
        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
        public abstract long GetChildId(int groupPosition, int childPosition);
        public abstract int GetChildrenCount(int groupPosition);
        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        public abstract Java.Lang.Object GetGroup(int groupPosition);
        public abstract long GetGroupId(int groupPosition);
        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        public abstract bool IsChildSelectable(int groupPosition, int childPosition);

        public virtual void OnGroupExpanded(int groupPosition)
        {
        }

        public virtual void OnGroupCollapsed(int groupPosition)
        {
        }

        public virtual void NotifyDataSetChanged()
        {
            foreach (var o in observers.ToArray())
            {
                o.Dirty();
            }
        }

        public virtual void NotifyDataSetInvalidated() => NotifyDataSetChanged();
    }

    public class AdapterView : ViewGroup
    {
        IListAdapter adapter;
        bool dirty;
        internal readonly List<KeyValuePair<string, View>> rows = new List<KeyValuePair<string, View>>();

        public AdapterView(Context context) : base(context)
        {
        }

        public AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public virtual IListAdapter Adapter
        {
            get => adapter;
            set
            {
                (adapter as BaseAdapter)?.observers.Remove(this);
                adapter = value;
                (adapter as BaseAdapter)?.observers.Add(this);
                _ = adapter?.Count;
                OnAdapterSet();
                Dirty();
            }
        }

        public int Count => adapter?.Count ?? 0;
        public virtual int SelectedItemPosition { get; protected set; } = -1;
        public Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 && SelectedItemPosition < Count ? adapter.GetItem(SelectedItemPosition) : null;

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        public Java.Lang.Object GetItemAtPosition(int position) => adapter?.GetItem(position);

        /// <summary>
        /// Does nothing here, so GridView, which keeps this version, ignores the call; Android's
        /// GridView moves its selection to that position.
        /// </summary>
        public virtual void SetSelection(int position)
        {
        }

        internal virtual void OnAdapterSet()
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

        internal void RenderNow()
        {
            if (dirty)
            {
                dirty = false;
                Render();
            }
        }

        /// <summary>
        /// Every item gets a view on each render, not only the rows that would fit on screen as on
        /// Android, and convertView is always null, so no row is recycled.
        /// </summary>
        internal virtual void Render()
        {
            RemoveAllViews();
            rows.Clear();
            for (int i = 0; i < Count; i++)
            {
                var v = adapter.GetView(i, null, this);
                if (v != null)
                {
                    AddRow(i.ToString(), v);
                }
            }
        }

        internal void AddRow(string label, View v)
        {
            rows.Add(new KeyValuePair<string, View>(label, v));
            v.parent?.RemoveView(v);
            AddView(v);
        }

        internal View Row(int position)
        {
            RenderNow();
            return rows.FirstOrDefault(r => r.Key == position.ToString()).Value;
        }

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
            {
                return false;
            }
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        internal virtual void PhoneItem(int position)
        {
            if (position < 0 || position >= Count)
            {
                throw new ArgumentException("no item " + position + " (list has " + Count + ")");
            }
            var row = Row(position);
            if (!PerformItemClick(row, position, adapter.GetItemId(position)) && row != null && row.HasClick)
            {
                row.PerformClick();
            }
        }

        internal void FireSelected(int position)
        {
            if (position >= 0 && position < Count)
            {
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, Row(position), position, adapter.GetItemId(position)));
            }
            else
            {
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
            }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent)
            {
                Parent = parent;
            }

            public AdapterView Parent { get; }
        }
    }

    public class AbsListView : AdapterView
    {
        public AbsListView(Context context) : base(context)
        {
        }

        public AbsListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool FastScrollEnabled { get; set; }

        internal int scrolledTo = -1;

        /// <summary>
        /// The offset is ignored and nothing scrolls; only the position is stored for Describe,
        /// unlike Android, which scrolls the list so that row sits offset pixels below the top.
        /// </summary>
        public void SmoothScrollToPositionFromTop(int position, int offset) => scrolledTo = position;

        internal override string Describe() => scrolledTo >= 0 ? "scrolled to [" + scrolledTo + "]" : base.Describe();

        public void InvalidateViews() => Dirty();

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int DividerHeight { get; set; }

        public override void SetSelection(int position) => scrolledTo = position;
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context)
        {
        }

        public GridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class Spinner : AdapterView
    {
        int selected = -1;
        int notified = -1;

        public Spinner(Context context) : base(context)
        {
        }

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override int SelectedItemPosition
        {
            get => selected;
            protected set => selected = value;
        }

        public override void SetSelection(int position)
        {
            selected = position;
            Dirty();
        }

        public void SetSelection(int position, bool animate) => SetSelection(position);

        internal override void OnAdapterSet()
        {
            selected = Count > 0 ? Math.Max(0, selected) : -1;
            notified = -1;
        }

        internal override void Render()
        {
            RemoveAllViews();
            rows.Clear();
            if (Count > 0 && (selected < 0 || selected >= Count))
            {
                selected = 0;
            }
            if (Count == 0)
            {
                selected = -1;
            }
            if (selected >= 0)
            {
                var v = Adapter.GetView(selected, null, this);
                if (v != null)
                {
                    AddRow(selected.ToString(), v);
                }
            }
            if (selected != notified)
            {
                notified = selected;
                FireSelected(selected);
            }
        }

        internal override void PhoneItem(int position)
        {
            if (position < 0 || position >= Count)
            {
                throw new ArgumentException("no item " + position + " (spinner has " + Count + ")");
            }
            selected = position;
            notified = position;
            RenderNow();
            Render();
            FireSelected(position);
        }

        internal IEnumerable<string> Options()
        {
            var frame = new FrameLayout(Context);
            for (int i = 0; i < Count; i++)
            {
                var a = Adapter as ISpinnerAdapter;
                var v = a != null ? a.GetDropDownView(i, null, frame) : Adapter.GetView(i, null, frame);
                yield return Phone.TextOf(v);
            }
        }
    }

    public class ExpandableListView : ListView
    {
        IExpandableListAdapter expandable;
        readonly HashSet<int> expanded = new HashSet<int>();

        public ExpandableListView(Context context) : base(context)
        {
        }

        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<GroupClickEventArgs> GroupClick;
        public event EventHandler<ChildClickEventArgs> ChildClick;
        public event EventHandler<GroupExpandEventArgs> GroupExpand;
        public event EventHandler<GroupCollapseEventArgs> GroupCollapse;

        /// <summary>
        /// The inherited Adapter property can still be set, but Render draws only this expandable
        /// adapter; Android throws when an ExpandableListView is given a plain list adapter.
        /// </summary>
        public void SetAdapter(IExpandableListAdapter adapter)
        {
            (expandable as BaseExpandableListAdapter)?.observers.Remove(this);
            expandable = adapter;
            (expandable as BaseExpandableListAdapter)?.observers.Add(this);
            expanded.Clear();
            Dirty();
        }

        public bool ExpandGroup(int groupPosition) => ExpandGroup(groupPosition, false);

        public bool ExpandGroup(int groupPosition, bool animate)
        {
            if (!expanded.Add(groupPosition))
            {
                return false;
            }
            (expandable as BaseExpandableListAdapter)?.OnGroupExpanded(groupPosition);
            GroupExpand?.Invoke(this, new GroupExpandEventArgs(groupPosition));
            Dirty();
            return true;
        }

        public bool CollapseGroup(int groupPosition)
        {
            if (!expanded.Remove(groupPosition))
            {
                return false;
            }
            (expandable as BaseExpandableListAdapter)?.OnGroupCollapsed(groupPosition);
            GroupCollapse?.Invoke(this, new GroupCollapseEventArgs(groupPosition));
            Dirty();
            return true;
        }

        public bool IsGroupExpanded(int groupPosition) => expanded.Contains(groupPosition);

        /// <summary>
        /// The drawable is ignored here; Android draws it beside each group row.
        /// </summary>
        public void SetGroupIndicator(Android.Graphics.Drawables.Drawable groupIndicator)
        {
        }

        public void SetIndicatorBoundsRelative(int start, int end)
        {
        }

        /// <summary>
        /// Does nothing in this stub, unlike Android, which selects the group and scrolls it into
        /// view.
        /// </summary>
        public void SetSelectedGroup(int groupPosition)
        {
        }

        internal override void Render()
        {
            RemoveAllViews();
            rows.Clear();
            if (expandable == null)
            {
                return;
            }
            for (int g = 0; g < expandable.GroupCount; g++)
            {
                bool open = expanded.Contains(g);
                var gv = expandable.GetGroupView(g, open, null, this);
                if (gv != null)
                {
                    AddRow(g.ToString(), gv);
                }
                if (!open)
                {
                    continue;
                }
                int n = expandable.GetChildrenCount(g);
                for (int c = 0; c < n; c++)
                {
                    var cv = expandable.GetChildView(g, c, c == n - 1, null, this);
                    if (cv != null)
                    {
                        AddRow(g + "." + c, cv);
                    }
                }
            }
        }

        internal void PhoneGroup(int g)
        {
            RenderNow();
            if (expandable == null || g < 0 || g >= expandable.GroupCount)
            {
                throw new ArgumentException("no group " + g);
            }
            var view = rows.FirstOrDefault(r => r.Key == g.ToString()).Value;
            bool handled = false;
            if (GroupClick != null)
            {
                var args = new GroupClickEventArgs(true, this, view, g, expandable.GetGroupId(g));
                GroupClick(this, args);
                handled = args.Handled;
            }
            if (!handled)
            {
                if (IsGroupExpanded(g))
                {
                    CollapseGroup(g);
                }
                else
                {
                    ExpandGroup(g);
                }
            }
        }

        internal void PhoneChild(int g, int c)
        {
            RenderNow();
            var key = g + "." + c;
            var view = rows.FirstOrDefault(r => r.Key == key).Value;
            if (view == null)
            {
                throw new ArgumentException("no visible child " + key + " (is the group expanded?)");
            }
            if (ChildClick != null)
            {
                ChildClick(this, new ChildClickEventArgs(true, this, view, g, c, expandable.GetChildId(g, c)));
            }
            else if (view.HasClick)
            {
                view.PerformClick();
            }
        }

        public class GroupClickEventArgs : EventArgs
        {
            public GroupClickEventArgs(bool handled, ExpandableListView parent, View clickedView, int groupPosition, long id)
            {
                Handled = handled;
                Parent = parent;
                ClickedView = clickedView;
                GroupPosition = groupPosition;
                Id = id;
            }

            public bool Handled { get; set; }
            public ExpandableListView Parent { get; }
            public View ClickedView { get; }
            public int GroupPosition { get; }
            public long Id { get; }
        }

        public class ChildClickEventArgs : EventArgs
        {
            public ChildClickEventArgs(bool handled, ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id)
            {
                Handled = handled;
                Parent = parent;
                ClickedView = clickedView;
                GroupPosition = groupPosition;
                ChildPosition = childPosition;
                Id = id;
            }

            public bool Handled { get; set; }
            public ExpandableListView Parent { get; }
            public View ClickedView { get; }
            public int GroupPosition { get; }
            public int ChildPosition { get; }
            public long Id { get; }
        }

        public class GroupExpandEventArgs : EventArgs
        {
            public GroupExpandEventArgs(int groupPosition)
            {
                GroupPosition = groupPosition;
            }

            public int GroupPosition { get; }
        }

        public class GroupCollapseEventArgs : EventArgs
        {
            public GroupCollapseEventArgs(int groupPosition)
            {
                GroupPosition = groupPosition;
            }

            public int GroupPosition { get; }
        }
    }
}
