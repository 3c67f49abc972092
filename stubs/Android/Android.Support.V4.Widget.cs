// Stand-in for Android.Support.V4.Widget (support library): DrawerLayout (drawers shown on the phone's screen only while open), SwipeRefreshLayout.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.Widget
{
    using View = Android.Views.View;

    public class DrawerLayout : ViewGroup
    {
        readonly HashSet<View> open = new HashSet<View>();
        readonly List<IDrawerListener> listeners = new List<IDrawerListener>();

        public DrawerLayout(Context context) : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IDrawerListener
        {
            void OnDrawerClosed(View drawerView);
            void OnDrawerOpened(View drawerView);
        }

        internal override IEnumerable<View> Children => children.Where((c, i) => i == 0 || open.Contains(c));

        /// <summary>
        /// Picks the drawer by position, the second child for start and the third for end or right,
        /// where the real layout matches each child's layout gravity.
        /// </summary>
        View Find(int gravity)
        {
            int i = gravity == (int)GravityFlags.End || gravity == (int)GravityFlags.Right ? 2 : 1;
            return children.Count > i ? children[i] : null;
        }

        View Drawer(int gravity) => Find(gravity) ?? throw new Java.Lang.IllegalArgumentException("No drawer view found with gravity " + (gravity == (int)GravityFlags.End || gravity == (int)GravityFlags.Right ? "RIGHT" : "LEFT"));

        public void AddDrawerListener(IDrawerListener listener) => listeners.Add(listener);

        public bool IsDrawerOpen(int drawerGravity) => Find(drawerGravity) is View d && open.Contains(d);

        public void OpenDrawer(int gravity) => OpenDrawer(Drawer(gravity));

        /// <summary>
        /// Opens at once with no slide, so listeners hear it immediately; the real layout tells
        /// them after the animation ends.
        /// </summary>
        public void OpenDrawer(View drawer)
        {
            if (open.Add(drawer))
            {
                listeners.ToList().ForEach(l => l.OnDrawerOpened(drawer));
            }
        }

        public void CloseDrawer(int gravity) => CloseDrawer(Drawer(gravity));

        public void CloseDrawer(View drawer)
        {
            if (open.Remove(drawer))
            {
                listeners.ToList().ForEach(l => l.OnDrawerClosed(drawer));
            }
        }

        public void CloseDrawers()
        {
            foreach (var d in open.ToList())
            {
                CloseDrawer(d);
            }
        }

        public override void RemoveView(View child)
        {
            open.Remove(child);
            base.RemoveView(child);
        }
    }

    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context)
        {
        }

        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler Refresh;

        public bool Refreshing { get; set; }
    }
}
