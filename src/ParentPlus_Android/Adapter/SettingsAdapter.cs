/*
 * Binds a list of setting labels into a RecyclerView, with the first item as a header and every
 * later item as a label row. Only the row at position 1 gets a Switch. The switch is created
 * during binding, shows the stored "UsernameKeepMe" flag from the "SharedPreferencesData"
 * preferences file, and writes every toggle back to that same key. Rows are recycled, so each bind
 * adds or removes the tagged switch and a row carries one only while it shows position 1.
 * OnCreateViewHolder and OnBindViewHolder must agree on view types: position 0 gets a
 * HeaderViewHolder and all others get a SettingsViewHolder.
 */
using Android.App;
using Android.Content;
using Android.Preferences;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ParentPlus_Android.Adapter
{
    class SettingsAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Labels shown in order; their count is the item count, and index 0 holds the header text.
        /// </summary>
        List<string> settingsData;
        private const int TYPE_HEADER = 0;
        private const int TYPE_MAIN = 1;
        private const int TYPE_FOOTER = 2;
        /// <summary>
        /// Holds the last switch created in OnBindViewHolder; it is replaced on each bind of
        /// position 1.
        /// </summary>
        Switch switch_settings;
        Activity activity;
        /// <summary>
        /// Tag used to find and remove the switch inside a row's LinearLayout.
        /// </summary>
        private const string SwitchTag = "settingsSwitch";
        public SettingsAdapter(List<string> data,Activity _activity)
        {
            settingsData = data;
            activity = _activity;
          
        }
       
        public override int ItemCount => settingsData.Count;

        /// <summary>
        /// Position 0 maps to the header layout and any other position to the settings row layout;
        /// an empty list binds nothing.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if(position == 0)
            {
                return TYPE_HEADER;
            }
            else
            {
                return TYPE_MAIN;
            }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // Header holders come only from position 0, so this branch sets the title text.
                if(holder is HeaderViewHolder)
                {
                    (holder as HeaderViewHolder).SettingsHeader.Text = settingsData[position];
                }
                else if(position == 1 )
                {
                    SettingsViewHolder ll = holder as SettingsViewHolder;
                    ll.SettingsPropertyName.Text = settingsData[position];
                    // A new Switch is added on every bind of position 1. Any switch left from an
                    // earlier bind is removed first, so Settings_view holds only one.
                    RemoveSwitch(ll.Settings_view);
                    switch_settings = new Switch(activity);
                    switch_settings.Tag = new Java.Lang.String(SwitchTag);
                    ll.Settings_view.AddView(switch_settings);

                   // The flag is read on each bind, so a recycled or rebound row shows the current
                   // stored value; a missing key reads as false.
                   ISharedPreferences prefs = Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private);
                    var boolval = prefs.GetBoolean("UsernameKeepMe", false);
                    if (boolval == true)
                    {
                        switch_settings.Checked = true;
                    }
                    else
                    {
                        switch_settings.Checked = false;
                    }

                    // The handler is attached to the fresh switch only, so each switch has one
                    // handler.
                    switch_settings.CheckedChange += Switch_settings_CheckedChange;
                }
                else
                {
                    (holder as SettingsViewHolder).SettingsPropertyName.Text = settingsData[position];
                    // A recycled holder that last showed position 1 still holds the switch;
                    // removing it keeps the switch on row 1 only.
                    RemoveSwitch((holder as SettingsViewHolder).Settings_view);
                   
                }
            }
            catch (System.Exception csEx)
            {
                // Binding failures are passed to reusables.generalInsight with the class and
                // method names instead of being thrown, so the row may be left partly bound.
                reusables.generalInsight(csEx, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        private static void RemoveSwitch(LinearLayout view)
        {
            // FindViewWithTag compares tags with equals, so a new Java string with the same text
            // matches the tag set when the switch was added.
            View old = view.FindViewWithTag(new Java.Lang.String(SwitchTag));
            if (old != null)
            {
                view.RemoveView(old);
            }
        }

        /// <summary>
        /// Writes the new checked state to the same key that OnBindViewHolder reads; Commit writes
        /// it synchronously.
        /// </summary>
        private void Switch_settings_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                ISharedPreferences prefs = Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private);
                var editor = prefs.Edit();
                editor.PutBoolean("UsernameKeepMe", e.IsChecked);
                editor.Commit();

            }
            catch (System.Exception csEx)
            {
                reusables.generalInsight(csEx, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// viewType comes from GetItemViewType; any value other than TYPE_HEADER inflates the
        /// settings row layout.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if(viewType == TYPE_HEADER)
            {
                View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.settingsHeader, parent, false);
                return new HeaderViewHolder(view);
            }
            else 
            {
                View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.settingsData, parent, false);
                return new SettingsViewHolder(view);
            }
        }
    }
    /// <summary>
    /// Holds the TextView that shows the header title.
    /// </summary>
    public class HeaderViewHolder : RecyclerView.ViewHolder
    {
        public TextView SettingsHeader { get; private set; }
        public HeaderViewHolder(View view) : base(view)
        {
            SettingsHeader = view.FindViewById<TextView>(Resource.Id.settingsHeader);
        }


    }
    /// <summary>
    /// Holds the label and the LinearLayout that the adapter adds its switch to or removes it from.
    /// </summary>
    public class SettingsViewHolder : RecyclerView.ViewHolder
    {
        public TextView SettingsPropertyName { get; set; }
        public LinearLayout Settings_view { get; set; }
        public SettingsViewHolder(View itemview) : base(itemview)
        {
            SettingsPropertyName = itemview.FindViewById<TextView>(Resource.Id.settingsPropertyName);
            Settings_view = itemview.FindViewById<LinearLayout>(Resource.Id.settings_view);
        }
    }
}
