/*
 * Feeds a side menu built as an expandable list. Headers come from one list, and all children come
 * from a single flat list in which each child names its header through GroupPosition. Child
 * lookups filter that flat list by group and map a position within the group back to an index in
 * the flat list. Items whose IsVisible is false keep their position but draw as an empty frame
 * (headers) or a collapsed layout (children). Exceptions in the lookup and view methods are
 * swallowed and fall back to 0 or to the view built so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Widget;
using Android.Views;
using Android.Graphics;

using ParentPlus_Android.Classes;

using ParentPlus_Android.Model;

namespace ParentPlus_Android.Adapter
{
    internal class LeftMenuAdapter : Android.Widget.BaseExpandableListAdapter
    {
        private Activity _context;
        private List<ExpandedLeftMenuModel> _listDataHeader;
        private List<ExpandedLeftChildMenuModel> _listDataChild;

        ExpandableListView expandList;

        public LeftMenuAdapter(Activity context, List<ExpandedLeftMenuModel> listDataHeader,
            List<ExpandedLeftChildMenuModel> listChildData, ExpandableListView mView)
        {
            _context = context;
            _listDataHeader = listDataHeader;
            _listDataChild = listChildData;
            expandList = mView;
        }
        /// <summary>
        /// Lets GetGroup pass a whole ExpandedLeftMenuModel through a Java.Lang.Object return type;
        /// callers read it back from Obj.
        /// </summary>
        public class JavaObjectWrapper<T> : Java.Lang.Object
        {
            public T Obj { get; set; }
        }
        public override int GroupCount
        {
            get
            {
                return _listDataHeader.Count;
            }
        }

        public override bool HasStableIds
        {
            get
            {
                return false;
            }
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return _listDataChild[childPosition].Name;
        }

        /// <summary>
        /// Maps a position within a group to the child's index in the flat list. Example: with
        /// children whose GroupPosition values are 0, 1, 1, 2, a request for group 1, child 1
        /// selects the second group-1 entry, found at flat index 2. An out-of-range childPosition
        /// throws inside the try and yields 0.
        /// </summary>
        public override long GetChildId(int groupPosition, int childPosition)
        {
            int value = 0;
            try
            {
                List<ExpandedLeftChildMenuModel> children = _listDataChild.Where(x => x.GroupPosition == groupPosition).ToList();

                for (int i = 0; i < _listDataChild.Count; i++)
                {
                    // Compares references, so it locates the exact object picked by the filter.
                    if (_listDataChild[i] == children[childPosition])
                    {
                        return i;
                    }
                }
                return 0;
            }
            catch (Exception)
            {

            }
            return value;
        }
        public override int GetChildrenCount(int groupPosition)
        {
            int value = 0;
            try
            {
                // A group with no children gives 0; otherwise every child with that GroupPosition
                // is counted.
                ExpandedLeftChildMenuModel child = _listDataChild.Find(x => x.GroupPosition == groupPosition);
                if (child != null)
                {
                   int count = _listDataChild.Where(x => x.GroupPosition == groupPosition).Count();
                    value = count;
                }
                else {
                    value = 0;
                }
            }
            catch (Exception)
            {

            }
            return value;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            convertView = _context.LayoutInflater.Inflate(Resource.Layout.childrow, null);
            try
            {
                // Resolved through GetChildId, so the row shown is the flat-list entry for this
                // group. A failed lookup there gives index 0, which selects the first flat entry.
                int index = (int)GetChildId(groupPosition, childPosition);
                ExpandedLeftChildMenuModel row = _listDataChild[index];

                LinearLayout childLinearLayout = (LinearLayout)convertView.FindViewById(Resource.Id.childLayout);

                TextView text = (TextView)convertView.FindViewById(Resource.Id.pName);
                ImageView icon = (ImageView)convertView.FindViewById(Resource.Id.childImage);
                text.Text = row.Name;
                icon.SetImageResource(row.Image);

                // A hidden child keeps its list position but its layout collapses to nothing.
                if (!row.IsVisible)
                {
                    childLinearLayout.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception)
            {

            }
            return convertView;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return new JavaObjectWrapper<ExpandedLeftMenuModel>() { Obj = _listDataHeader[groupPosition] };
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            try
            {
                ExpandedLeftMenuModel header = _listDataHeader[groupPosition];
                if (!header.IsVisible)
                {
                    // A hidden header is drawn as an empty FrameLayout, so it takes no visible
                    // space but keeps its group position.
                    convertView = new FrameLayout(_context);
                }
                else
                {
                    convertView = _context.LayoutInflater.Inflate(Resource.Layout.groundrow, null);

                    LinearLayout headerLinearLayout = (LinearLayout)convertView.FindViewById(Resource.Id.levelLayout);
                    TextView text = (TextView)convertView.FindViewById(Resource.Id.pName);
                    ImageView iconGround = (ImageView)convertView.FindViewById(Resource.Id.levelImage);
                    
                    text.Text = header.Name;
                    iconGround.SetImageResource(header.Image);
                    
                    if (!header.IsVisible)
                    {
                        headerLinearLayout.Visibility = ViewStates.Gone;
                    }
                }
            }
            catch(Exception)
            {

            }

            return convertView;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }
    }
}
