/*
 * A base activity that holds the side-drawer handlers and student-photo helpers shared by screens
 * with the navigation menu. OnCreate reloads basic data through reusables when
 * CyteRix.cyteRix().userDetailsInfo is null. Most handlers follow one pattern: reset the timer
 * with reusables.TimerReset, act only if the drawer is open, close it, open a screen by its key
 * with reusables.navigate, and clear reusables.isFromGroupCalendar. Handlers that receive only a
 * View use the nav_drawer field; the others take the drawer as a parameter. getImageStudentId and
 * insertPhoto build the student tiles: the first downloads or picks a photo, and the second
 * inflates a clickable tile around it.
 */
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using VelbeTix;
using Java.Interop;

namespace ParentPlus_Android.Activities
{
    /// <summary>
    /// NoActionBar theme, so the layout supplies its own toolbar and drawer.
    /// </summary>
    [Activity(Label = "CommonActivity", Theme = "@style/MyTheme.NoActionBar")]
    public class CommonActivity : AppCompatActivity
    {
        /// <summary>
        /// Holds the last downloaded image bytes. getImageStudentId resets it at the start of each
        /// call.
        /// </summary>
        byte[] bytes;
        /// <summary>
        /// Set to the "AppData" preferences by each method that clears "frompage".
        /// </summary>
        ISharedPreferences preference;
        /// <summary>
        /// Drawer read by the exported handlers that receive only a View.
        /// </summary>
        DrawerLayout nav_drawer;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                // When the cached user details are missing, basic data is reloaded from the saved
                // state and the restart is reported before the screen uses them.
                if (CyteRix.cyteRix().userDetailsInfo == null)
                {
                    reusables.LoadBasicData(savedInstanceState, this);
                    insightApplication.activityRestarted(this);
                }
                // Marks an activity as active in reusables after every create, whether or not data
                // had to be reloaded.
                reusables.IsActivityActive = true;
                
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }

        }



        /// <summary>
        /// Export lets an android:onClick in XML layouts call this method, which needs the public
        /// (View) signature. A tap while the drawer is closed does nothing.
        /// </summary>
        [Java.Interop.Export("openSwitchSchool")]
        public void openSwitchSchool(View v)
        {
            try
            {
                reusables.TimerReset(this);
                if (nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                {
                    nav_drawer.CloseDrawers();
                    reusables.navigate(this, "LoginToActivity");
                    reusables.isFromGroupCalendar = false;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Routing depends on the view's Tag. With the drawer open, "frmMenu" goes to
        /// ClassActivity. Any other tag goes to HomeActivity whether or not the drawer is open.
        /// "frmMenu" with the drawer closed navigates nowhere. A view without a Tag makes ToString
        /// throw, and the exception is logged.
        /// </summary>
        public void OpenShortCutmethod(View v, DrawerLayout nav_drawer)
        {
            try
            {
                string name = string.Empty;
                name = v.Tag.ToString();
                reusables.TimerReset(this);
                if (nav_drawer != null && nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start) && name == "frmMenu")
                {
                    reusables.navigate(this, "ClassActivity");

                }
                else if (name != "frmMenu")
                {
                    reusables.navigate(this, "HomeActivity");
                }

                nav_drawer.CloseDrawers();
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        public void openDashboardMethod(View v, DrawerLayout nav_drawer)
        {
            try
            {
                reusables.TimerReset(this);
                // The null check guards the drawer passed in, so a caller without a drawer gets
                // only the timer reset.
                if (nav_drawer != null && nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                {
                    nav_drawer.CloseDrawers();
                    reusables.navigate(this, "HomeActivity");
                    reusables.isFromGroupCalendar = false;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// With reusables.isFromGroupCalendar set, a view tagged "Calendar" opens CalendarActivity,
        /// an open drawer is closed, and the flag is cleared. Without the flag, the timer is reset
        /// and an open drawer is closed, but no screen is opened.
        /// </summary>
        public void openCalendarMethod(View v, DrawerLayout nav_drawer)
        {
            try
            {
                if (reusables.isFromGroupCalendar)
                {
                    if (v.Tag.ToString().Equals("Calendar"))
                    {
                        reusables.navigate(this, "CalendarActivity");
                    }
                    if (nav_drawer != null && nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                    {
                        nav_drawer.CloseDrawers();
                    }
                    reusables.isFromGroupCalendar = false;
                }
                else
                {
                    reusables.TimerReset(this);
                    if (nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                    {
                        nav_drawer.CloseDrawers();
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Records "PROGRESSREPORTS" in reusables.handlingProgressReportNavigation alongside the
        /// ClassActivity navigation.
        /// </summary>
        [Java.Interop.Export("openProgressReport")]
        public void openProgressReport(View v)
        {
            try
            {
                reusables.TimerReset(this);
                if (nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                {
                    nav_drawer.CloseDrawers();
                    reusables.navigate(this, "ClassActivity");
                    reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                    reusables.isFromGroupCalendar = false;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        public void openGroupsMethod(View v, DrawerLayout nav_drawer)
        {
            try
            {
                reusables.TimerReset(this);
                if (nav_drawer != null && nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                {
                    nav_drawer.CloseDrawers();
                    reusables.navigate(this, "GroupsActivity");
                    reusables.isFromGroupCalendar = false;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// If the drawer is open, Back only closes it. Otherwise a missing or empty "FromGroups"
        /// extra goes to HomeActivity, and any other value finishes this activity to return to the
        /// caller.
        /// </summary>
        public void OnBackPressedMethod(DrawerLayout nav_drawer)
        {
            try
            {
                reusables.TimerReset(this);
                if (nav_drawer != null && nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                {
                    nav_drawer.CloseDrawers();
                }
                else
                {
                    if (string.IsNullOrEmpty(Intent.GetStringExtra("FromGroups")))
                    {
                        reusables.navigate(this, "HomeActivity");
                    }
                    else
                    {
                        Finish();
                        
                    }
                    
                    reusables.isFromGroupCalendar = false;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Collapses submenu5 first and clears "frompage". If the drawer is open, it is closed and
        /// submenu1 is toggled, with reusables.isSubmenu kept equal to the new visibility. Example:
        /// submenu1 Gone becomes Visible and isSubmenu becomes true. reusables.menuPermissions then
        /// runs on this activity.
        /// </summary>
        public void OpenEmailAndMessage(DrawerLayout nav_drawer)
        {
            try
            {
                LinearLayout submenu5 = (LinearLayout)FindViewById(Resource.Id.submenu5);
                submenu5.Visibility = ViewStates.Gone;
                reusables.TimerReset(this);
                preference = Android.App.Application.Context.GetSharedPreferences("AppData", Android.Content.FileCreationMode.Private);
                var editor = preference.Edit();
                editor.PutString("frompage", "");
                // Apply writes to disk in the background, but the in-memory value changes at once
                // for later reads.
                editor.Apply();
                if (nav_drawer != null && nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                {                    
                    nav_drawer.CloseDrawers();
                    LinearLayout submenu1 = (LinearLayout)FindViewById(Resource.Id.submenu1);
                   
                    if (submenu1.Visibility == ViewStates.Gone)
                    {
                        submenu1.Visibility = ViewStates.Visible;
                        reusables.isSubmenu = true;
                    }
                    else
                    {
                        submenu1.Visibility = ViewStates.Gone;
                        reusables.isSubmenu = false;
                    }
                    nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start);
                    // Runs only on the open-drawer path, after the submenu has been toggled.
                    reusables.menuPermissions(this);
                }

            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// OpenEmail, OpenMessage and OpenPortfolio share one shape: clear "frompage" in "AppData",
        /// then, with the drawer open, close it and navigate by the matching key.
        /// </summary>
        [Java.Interop.Export("OpenEmail")]
        public void OpenEmail(View v)
        {
            try
            {
                reusables.TimerReset(this);
                preference = Android.App.Application.Context.GetSharedPreferences("AppData", Android.Content.FileCreationMode.Private);
                var editor = preference.Edit();
                editor.PutString("frompage", "");
                editor.Apply();
                reusables.TimerReset(this);
                if (nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                {
                    nav_drawer.CloseDrawers();
                    reusables.navigate(this, "OpenEmail");
                    reusables.isFromGroupCalendar = false;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        [Java.Interop.Export("OpenMessage")]
        public void OpenMessage(View v)
        {
            try
            {
                reusables.TimerReset(this);
                preference = Android.App.Application.Context.GetSharedPreferences("AppData", Android.Content.FileCreationMode.Private);
                var editor = preference.Edit();
                editor.PutString("frompage", "");
                editor.Apply();
                reusables.TimerReset(this);
                if (nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                {
                    nav_drawer.CloseDrawers();
                    reusables.navigate(this, "OpenMessage");
                    reusables.isFromGroupCalendar = false;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The ePortfolio counterpart of OpenEmailAndMessage. It collapses submenu1 and toggles
        /// submenu5, with reusables.isEportfolioSubmenu kept equal to the new visibility. Then it
        /// reopens the drawer so the changed submenu can be seen.
        /// </summary>
        public void OpenFromMenuExpand(DrawerLayout nav_drawer)
        {
            try
            {
                LinearLayout submenu1 = (LinearLayout)FindViewById(Resource.Id.submenu1);
                submenu1.Visibility = ViewStates.Gone;
                reusables.TimerReset(this);
                if (nav_drawer != null && nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                {
                    nav_drawer.CloseDrawers();
                    LinearLayout submenu5 = (LinearLayout)FindViewById(Resource.Id.submenu5);

                    if (submenu5.Visibility == ViewStates.Gone)
                    {
                        submenu5.Visibility = ViewStates.Visible;
                        reusables.isEportfolioSubmenu = true;
                    }
                    else
                    {
                        submenu5.Visibility = ViewStates.Gone;
                        reusables.isEportfolioSubmenu = false;
                    }
                    nav_drawer.OpenDrawer(Android.Support.V4.View.GravityCompat.Start);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        [Java.Interop.Export("OpenPortfolio")]
        public void OpenPortfolio(View v)
        {
            try
            {
                reusables.TimerReset(this);
                preference = Android.App.Application.Context.GetSharedPreferences("AppData", Android.Content.FileCreationMode.Private);
                var editor = preference.Edit();
                editor.PutString("frompage", "");
                editor.Apply();
                reusables.TimerReset(this);
                if (nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                {
                    nav_drawer.CloseDrawers();
                    reusables.navigate(this, "OpenPortfolio");
                    reusables.isFromGroupCalendar = false;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Online forms only gets a reachability check. Offline, the network alert is shown;
        /// online, this method does nothing after closing the drawer.
        /// </summary>
        [Java.Interop.Export("openOnlineForms")]
        public void openOnlineForms(View v)
        {
            try
            {
                reusables.TimerReset(this);
                if (nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                {
                    nav_drawer.CloseDrawers();
                    if (!Common.isReachable())
                    {
                        reusables.ShowNetworkAlertMessage(this);

                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Closes the drawer and hands logout to reusables.logoutPro. Nothing happens if the drawer
        /// is null or closed.
        /// </summary>
        [Java.Interop.Export("openLogout")]
        public void openLogout(View v, DrawerLayout nav_drawer)
        {
            try
            {
                if (nav_drawer != null && nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                {
                    nav_drawer.CloseDrawers();
                    reusables.logoutPro(this);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens SettingsActivity only from an open drawer passed in by the caller.
        /// </summary>
        [Java.Interop.Export("openSettings")]
        public void openSettings(View v, DrawerLayout nav_drawer)
        {
            try
            {
                if (nav_drawer != null && nav_drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                {
                    nav_drawer.CloseDrawers();
                    reusables.navigate(this, "SettingsActivity");
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Online, the photo is downloaded through StudentsService; offline, the network alert is
        /// shown. If no bytes arrive, a gender-based placeholder is used: "M" gives male_student,
        /// "F" gives female_student, and anything else gives avatar. Example: offline with Gender
        /// "F" returns the female_student bitmap.
        /// </summary>
        public Bitmap getImageStudentId(int studentId, string guid)
        {
            Bitmap bitmap;
            bytes = null;
            if (Common.isReachable())
            {
                StudentsService studentsService = new StudentsService(ServiceTag.StudentImage, this);
                // The bytes field is shared across calls, so it is cleared first and an offline
                // call falls back to the placeholder.
                bytes = studentsService.downloadStudentImageById(studentId, guid);
            }
            else
            {
                reusables.ShowNetworkAlertMessage(this);
            }
            if (bytes != null)
            {
                // BitmapFactory.DecodeByteArray returns null when the bytes are not a decodable
                // image, so the result can be null even with downloaded data.
                bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
            }
            else
            {
                // studentId is expected to be in CyteRix.cyteRix().students; the first match
                // supplies Gender.
                string gender = CyteRix.cyteRix().students.FirstOrDefault(x => x.StudentID == studentId).Gender;
                if (gender == "M")
                {
                    bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.male_student);
                }
                else if (gender == "F")
                {
                    bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.female_student);
                }
                else
                {
                    bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.avatar);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// frm "Menu" inflates the side-menu tile with its width capped at 450 px. Example:
        /// StudImgWidth_ScreenBased 600 gives 450, and 300 stays 300. Any other frm inflates
        /// Student_Profile at the full computed width. The tile shows name, photo and a click
        /// handler.
        /// </summary>
        public View insertPhoto(Bitmap bm, string name, int tag, string frm, DrawerLayout nav_drawer)
        {
            View view = null;
            RelativeLayout.LayoutParams imageProperty;
            if (frm == "Menu")
            {
                view = LayoutInflater.From(Application.Context).Inflate(Resource.Layout.Student_Profile_Sidemenu, null);
                if (reusables.StudImgWidth_ScreenBased > 450)
                {
                    imageProperty = new RelativeLayout.LayoutParams(450, RelativeLayout.LayoutParams.WrapContent);
                }
                else
                {
                    imageProperty = new RelativeLayout.LayoutParams(reusables.StudImgWidth_ScreenBased, RelativeLayout.LayoutParams.WrapContent);
                }
            }
            else
            {
                view = LayoutInflater.From(Application.Context).Inflate(Resource.Layout.Student_Profile, null);
                imageProperty = new RelativeLayout.LayoutParams(reusables.StudImgWidth_ScreenBased, RelativeLayout.LayoutParams.WrapContent);
            }

            RelativeLayout parentLayout = (RelativeLayout)view.FindViewById(Resource.Id.layout2);
            // The width goes on the layout2 container, not on the image view, with the height
            // wrapping the content.
            parentLayout.LayoutParameters = imageProperty;

            TextView studentName = (TextView)view.FindViewById(Resource.Id.studentName);
            // A null name shows as empty text rather than leaving the layout's default text.
            if (name != null)
            {
                studentName.Text = name;
            }
            else
            {
                studentName.Text = "";
            }
            ImageView imgstudent = (ImageView)view.FindViewById(Resource.Id.studentimage);
            // The default mipmap depends on reusables.RegisteredSchool being "MIS". The student
            // bitmap is set as the background, so the mipmap is drawn over the photo.
            if (reusables.RegisteredSchool == "MIS")
            {
                imgstudent.SetImageResource(Resource.Mipmap.MIS_Default_Student);
            }
            else
            {
                imgstudent.SetImageResource(Resource.Mipmap.miCulture_Default_Student);
            }
        
            BitmapDrawable bitmapDrawable = new BitmapDrawable(Resources, bm);
            imgstudent.Background = bitmapDrawable;
            if (reusables.RegisteredSchool == "MIS")
            {
                imgstudent.SetImageResource(Resource.Mipmap.MIS_Default_Student);
            }
            else
            {
                imgstudent.SetImageResource(Resource.Mipmap.miCulture_Default_Student);
            }
            // The tag holds the student id so the tile can be identified later.
            view.Tag = tag;
            // Clicks act only when a drawer was passed in. The handler stores the tag in
            // reusables.lastSeenStu before opening ClassActivity. With a null drawer, tile clicks
            // do nothing.
            view.Click += (sender, e) =>
            {
                try
                {
                    if (nav_drawer != null)
                    {
                        reusables.lastSeenStu = tag;
                        reusables.TimerReset(this);
                        nav_drawer.CloseDrawers();
                        reusables.navigate(this, "ClassActivity");
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                }
            };
            return view;
        }
    }
}
