/*
 * Base fragment that resets the shared timer when created and, on attach, keeps the host activity
 * as its OnSelectedItemListner callback if the activity implements that interface.
 */
using Android.App;
using Android.OS;
using Android.Views;

namespace ParentPlus_Android
{
    public class BaseFragment : Android.Support.V4.App.Fragment
    {
        public OnSelectedItemListner mCallBack;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            reusables.TimerReset(Activity);
        }

        public override void OnAttach(Activity activity)
        {
            try
            {
                // If the activity does not implement the interface, the cast throws. The exception
                // is swallowed and mCallBack stays null.
                mCallBack = (OnSelectedItemListner)activity;
            }
            catch (System.Exception)
            {
            }

            base.OnAttach(activity);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public interface OnSelectedItemListner
        {
            void OnGenricItemClickListner(string value, string tagOrPage);
        }
    }
}
