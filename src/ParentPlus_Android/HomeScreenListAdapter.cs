/*
 * Shows a list of school-name strings in an Android list view, one row per string, using the
 * activity's layout inflater; rows the view hands back are reused instead of inflated again.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace ParentPlus_Android
{
    public class HomeScreenListAdapter : BaseAdapter<string>
    {

        AddSchoolActivity addSchoolActivity;
        /// <summary>
        /// This is the caller's list object, not a copy, so changes the caller makes to it show up
        /// here.
        /// </summary>
        private List<string> school_list_final;


        public HomeScreenListAdapter(AddSchoolActivity context, List<string> school_list_final)
        {
            addSchoolActivity = context;
            this.school_list_final = school_list_final;
        }

        /// <summary>
        /// The id is simply the row index, so it is tied to the position and not to the string.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override string this[int position] => school_list_final[position];

        public override int Count => school_list_final.Count;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            View row = convertView;
            // convertView is null when no recycled row is available; otherwise the old row is kept
            // and only its text is replaced.
            if (row == null)
            {
                row = addSchoolActivity.LayoutInflater.Inflate(Resource.Layout.ListItemSchoolAdd, null, false);
            }

            TextView txtName = row.FindViewById<TextView>(Resource.Id.txtViewSchoolName);

            txtName.Text = school_list_final[position];           
           
            return row;
        }
    }
}
