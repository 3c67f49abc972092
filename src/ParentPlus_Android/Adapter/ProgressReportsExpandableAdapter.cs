/*
 * Shows progress reports grouped by name, with each group's entries listed as dates, newest first.
 * The tag fixes the mode. "PROGRESSREPORTS" shows one group per FilteredMPData; "NO-DATA" shows a
 * single placeholder group with no children; any other tag shows nothing. Group and child views
 * reuse convertView when one is supplied. Child text comes from GetChild, which sorts the group's
 * details again on every call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System.Linq;
using System.Reflection;
using ParentPlus_Android.Classes;


namespace ParentPlus_Android.Adapter
{
    public class ProgressReportsExpandableAdapter : BaseExpandableListAdapter
    {
        private Activity _context;
        private List<FilteredMPData> _listDataHeader;
        /// <summary>
        /// Scratch holder that every GetChild call rewrites with the latest sorted list.
        /// </summary>
        private List<MPDetails> childData;
        string _tag;
        public ProgressReportsExpandableAdapter(Activity context, List<FilteredMPData> listDataHeader, string arg_tag)
        {
            _context = context;
            _listDataHeader = listDataHeader;
            _tag = arg_tag;
          
        }
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // Sorting on each call makes position 0 the most recently modified entry. For example,
            // details modified on days 5, 9 and 7 of a month appear in the order 9, 7, 5.
            childData = _listDataHeader[groupPosition].MPDetails.OrderByDescending(o => o.DateModified).ToList();
            DateTime date = (childData[(int)childPosition].DateModified);
            // The time part is dropped, and the invariant culture keeps the month-day-year text
            // the same whatever the device locale.
            date = date.Date;

            return date.ToString("MM-dd-yyyy",CultureInfo.InvariantCulture);
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // GetChild returns a Java string, which is converted back here with Java.Lang.Object's
            // explicit string conversion.
            string subModulesDesc = (string)GetChild(groupPosition, childPosition);

            if (convertView == null)
                convertView = _context.LayoutInflater.Inflate(Resource.Layout.progressreport_listitem, null);
            TextView txtView = (TextView)convertView.FindViewById(Resource.Id.eptextview);
            txtView.Text = subModulesDesc;

            return convertView;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            int count = 0;
            try
            {
                // Any other tag, "NO-DATA" included, gives 0 children, so the placeholder group
                // has nothing to expand.
                if (_tag == "PROGRESSREPORTS")
                {
                    count = _listDataHeader[(int)groupPosition].MPDetails.Count();
                }
            }
            catch (Exception Ex)
            {
                reusables.generalInsight(Ex,
                        GetType().Name,
                        MethodBase.GetCurrentMethod().Name);
            }
            return count;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return _listDataHeader[groupPosition].MPName;
        }

        public override int GroupCount
        {
            get
            {
                int count = 0;
                if (_tag == "PROGRESSREPORTS")
                {
                    count = _listDataHeader.Count;
                }
                else if (_tag == "NO-DATA")
                {
                    count = 1;
                }
                return count;
            }
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            // Recycled views are filled without checking which layout they came from. The tag is
            // fixed for the adapter's lifetime, so every group view in a given mode uses the same
            // layout.
            if (_tag == "PROGRESSREPORTS")
            {
                string headerTitle = (string)GetGroup(groupPosition);

                if (convertView == null)
                {
                    convertView = _context.LayoutInflater.Inflate(Resource.Layout.progressreports_groupitem, null);
                }
                TextView txtheader = (TextView)convertView.FindViewById(Resource.Id.epGroupheader);
                txtheader.Text = headerTitle;
            }
            else if (_tag == "NO-DATA")
            {
                if (convertView == null)
                {
                    convertView = _context.LayoutInflater.Inflate(Resource.Layout.no_data_adapter_layout, null);
                }
                convertView.FindViewById<TextView>(Resource.Id.no_data_txtview).Text = "No data to display.";
            }
            return convertView;
        }

        public override bool HasStableIds
        {
            get
            {
                return false;
            }
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        private class ViewHolderItem : Java.Lang.Object
        {
        }
    }

}
