// Stand-in for Android.Support.V7.App (Xamarin.Android.Support): AppCompatActivity, its ActionBar and AlertDialog.
using Android.Content;
using Android.StandIn;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
    }

    public class ActionBar : Java.Lang.Object
    {
    }

    public class ActionBarDrawerToggle : Java.Lang.Object, Android.Support.V4.Widget.DrawerLayout.IDrawerListener
    {
        public ActionBarDrawerToggle(Android.App.Activity activity, Android.Support.V4.Widget.DrawerLayout drawerLayout, Android.Views.View toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
        }

        public void SyncState()
        {
        }

        public virtual void OnDrawerClosed(Android.Views.View drawerView)
        {
        }

        public virtual void OnDrawerOpened(Android.Views.View drawerView)
        {
        }
    }

    public class AlertDialog : Android.App.AlertDialog
    {
        protected AlertDialog(Context context) : base(context)
        {
        }

        public new class Builder : AlertBuilder<Builder, AlertDialog>
        {
            public Builder(Context context) : base(context)
            {
            }

            /// <summary>
            /// The theme resource is ignored in this stub, unlike the support library, which styles
            /// the dialog with it.
            /// </summary>
            public Builder(Context context, int themeResId) : base(context)
            {
            }

            protected override AlertDialog Make() => new AlertDialog(Context);
        }
    }
}
