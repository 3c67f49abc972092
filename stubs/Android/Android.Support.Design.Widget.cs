// Stand-in for Android.Support.Design.Widget (design support library): NavigationView.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.Design.Widget
{
    public class NavigationView : Android.Widget.FrameLayout
    {
        IOnNavigationItemSelectedListener listener;

        public NavigationView(Context context) : base(context)
        {
        }

        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IOnNavigationItemSelectedListener
        {
            bool OnNavigationItemSelected(IMenuItem menuItem);
        }

        /// <summary>
        /// Only stored; no item selection ever reaches it here, unlike the real view.
        /// </summary>
        public void SetNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener) => this.listener = listener;
    }
}
