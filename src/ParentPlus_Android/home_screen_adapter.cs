/*
 * Supplies the rows of an Android list from parallel arrays given to the constructor: heading,
 * optional detail text, color string, count text and image resource, all read at the same
 * position. Rows are inflated once and then recycled, and each call refills every field, so a
 * reused row shows nothing stale. The update method overwrites one count and asks the list to
 * redraw. Errors while building a row are passed to a shared reporting helper instead of being
 * thrown.
 */
namespace ParentPlus_Android
{
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Text;
    using Android.Views;
    using Android.Widget;
    using System;
    using System.Reflection;

    public class home_screen_adapter : BaseAdapter
    {
        /// <summary>
        /// Parallel arrays indexed by row position; each must be at least as long as ind_images,
        /// which sets the row count.
        /// </summary>
        private string[] counts;
        private string[] colors;
        string[] Heads, details;
        int[] ind_images;
        Activity _activity;

        // Constructor
        public home_screen_adapter(Activity context, string[] Colors, string[] count, string[] head, string[] detail, int[] images)
        {
            ind_images = images;
            this._activity = context;
            this.counts = count;
            this.colors = Colors;
            this.Heads = head;
            this.details = detail;
            ind_images = images;
        }

        // Update for count
        public void update_home_screen_adapter(Activity context,int position, string count)
        {
            this._activity = context;
            // Always writes the fifth count, so counts needs at least five entries;
            // NotifyDataSetChanged then makes the list call GetView again.
            counts[4] = count;
            NotifyDataSetChanged();
        }

        // total size of this adapter
        public override int Count
        {
            get { return ind_images.Length; }
        }

        // current item
        public override Java.Lang.Object GetItem(int position)
        {
            // The int position is implicitly converted to a Java object.
            return position;
        }

        // the position serves as the item id
        public override long GetItemId(int position)
        {
            return position;
        }

        // Construct the view for each item
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            try
            {
                // Re-use old rows where possible 
                view = convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.composite_image_clickable, parent, false);

                // Assign the heading to the tag for identifying in the listview
                view.FindViewById<RelativeLayout>(Resource.Id.RL3).Tag = Heads[position];

                TextView txtTitle = view.FindViewById<TextView>(Resource.Id.head_menu_home);
                TextView txtDescription = view.FindViewById<TextView>(Resource.Id.head_meno_home_detailed);
                txtTitle.Text = Heads[position];
                // A null or empty detail hides the description with Gone, which also frees its
                // space.
                if (details[position] != null && !TextUtils.IsEmpty(details[position]))
                {
                    txtDescription.Text = details[position];
                    txtDescription.Visibility = ViewStates.Visible;
                }
                else
                {
                    txtDescription.Visibility = ViewStates.Gone;
                }
                // Mutate keeps recycled rows that share one background drawable from all taking
                // the last color set.
                GradientDrawable g = (GradientDrawable)view.FindViewById<RelativeLayout>(Resource.Id.RL2).Background.Mutate();
                // ParseColor throws on an unrecognized string, which the catch below reports.
                Android.Graphics.Color color = Android.Graphics.Color.ParseColor(colors[position]);
                g.SetColor(color);
                view.FindViewById<TextView>(Resource.Id.Noftifications_home).Text = counts[position];
                view.FindViewById<ImageView>(Resource.Id.imageView8).SetImageResource(ind_images[position]);

            }
            catch (Exception ex)
            {
                // The view is still returned, possibly half-filled, or null if inflation failed.
                MethodBase m = MethodBase.GetCurrentMethod();
                reusables.generalInsight(ex, this.GetType().Name, m.Name);
            }
            return view;
        }
    }
}
