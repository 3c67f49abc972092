/*
 * Builds and runs the lesson popups, the homework actions and the bottom tab menu for the class
 * screen, using the student data held by the CyteRix singleton and shared helpers on reusables.
 * The three lesson popups (quiz, link, file) share one guard, popupOpened: a call made while it is
 * true only clears it. The popup close buttons and the catch blocks also clear it. The link and
 * file popups also share linkClicked and popupWindow_layout with the click handlers they attach.
 * InnitialsetUp fills tab slots in permission order through SetUpmenu: slots one to three reuse
 * fixed radio buttons, and later slots are inflated rows. The remaining handlers are bound by name
 * through Java.Interop.Export so layouts can call them, and they send homework requests through
 * CourseSevice or toggle the student gallery.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Net.Http;
using System;
using System.Collections.Generic;
using System.Web;
using VelbeTix;
using Android.Webkit;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Android.Graphics;
using Android.Net;
using Java.Net;
using Java.IO;
using Android.Text;
using SupportActionBarDrawerToggle = Android.Support.V7.App.ActionBarDrawerToggle;
using Android.Support.V4.Widget;
using Android.Runtime;
using Android.Text.Style;
using ParentPlus_Android.Activities;
using Android.Support.V4.View;

namespace ParentPlus_Android
{
    public partial class ClassActivity : CommonActivity, iCyteRixervice, Android.Support.Design.Widget.NavigationView.IOnNavigationItemSelectedListener
    {

        /// <summary>
        /// Fills the quiz popup from student.LessonQuizMasterInfo and shows it full screen. Each
        /// label and value pair is hidden when its value is missing. Any exception clears
        /// popupOpened, is reported through generalInsight, and hides the progress bar, so a failed
        /// open does not block the next one.
        /// </summary>
        public void openQuizPopUpWindowLesson()
        {
            try
            {
                // When a popup is already flagged open, the else branch only clears the flag, so
                // the next call opens a popup again.
                if (popupOpened == false)
                {
                    // The link and file popups also clear linkClicked when they open, so a click
                    // consumed in an earlier popup does not block this one.
                    linkClicked = false;
                    popupOpened = true;
                    reusables.TimerReset(this);
                    LayoutInflater layoutInflater = (LayoutInflater)this.GetSystemService(LayoutInflaterService);
                    RelativeLayout layout = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.popup_lessonquiz, null);
                    // Kept on the activity so handlers outside this method can reach views of the
                    // popup now on screen, as the file click handler does with the progress view.
                    popupWindow_layout = layout;
                    TextView title = layout.FindViewById<TextView>(Resource.Id.nameTxt);
                    TextView hline = layout.FindViewById<TextView>(Resource.Id.textView7);
                    TextView unit = layout.FindViewById<TextView>(Resource.Id.cname);
                    TextView lesson = layout.FindViewById<TextView>(Resource.Id.subname);
                    TextView des = layout.FindViewById<TextView>(Resource.Id.description);
                    TextView lesson_t = layout.FindViewById<TextView>(Resource.Id.textView3);
                    TextView due = layout.FindViewById<TextView>(Resource.Id.duedate);
                    TextView due_Lb = layout.FindViewById<TextView>(Resource.Id.textView4);
                    TextView dur = layout.FindViewById<TextView>(Resource.Id.duration);
                    TextView dur_t = layout.FindViewById<TextView>(Resource.Id.it);

                    // A null or empty quiz name hides both the title and its separator line
                    // instead of showing a blank heading.
                    if (CyteRix.cyteRix().student.LessonQuizMasterInfo.Name != null && CyteRix.cyteRix().student.LessonQuizMasterInfo.Name.Length > 0)
                    {
                        title.Text = CyteRix.cyteRix().student.LessonQuizMasterInfo.Name;
                    }
                    else
                    {
                        title.Visibility = ViewStates.Gone;
                        hline.Visibility = ViewStates.Gone;
                    }

                    // The due date is shown as its text up to the first space, with slashes turned
                    // into dashes: text of the form "a/b/c time" becomes "a-b-c".
                    if (CyteRix.cyteRix().student.LessonQuizMasterInfo.DueDate.ToString() != null)
                    {
                        if (CyteRix.cyteRix().student.LessonQuizMasterInfo.DueDate.ToString().Length > 0)
                        {
                            string d = CyteRix.cyteRix().student.LessonQuizMasterInfo.DueDate.ToString();
                            d = d.Replace('/', '-');
                            // When the text has no space, IndexOf returns -1 and Substring throws.
                            // The catch block then clears popupOpened and the popup is not shown.
                            int ind = d.IndexOf(' ');
                            d = d.Substring(0, ind);
                            due.Text = d;
                        }
                        else
                        {
                            due.Visibility = ViewStates.Gone;
                            due_Lb.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        due.Visibility = ViewStates.Gone;
                        due_Lb.Visibility = ViewStates.Gone;
                    }

                    // An empty description hides the description and its heading label together.
                    if (CyteRix.cyteRix().student.LessonQuizMasterInfo.Description != null && CyteRix.cyteRix().student.LessonQuizMasterInfo.Description.Length > 0)
                    {
                        des.Text = CyteRix.cyteRix().student.LessonQuizMasterInfo.Description;
                    }
                    else
                    {
                        des.Visibility = ViewStates.Gone;
                        lesson_t.Visibility = ViewStates.Gone;
                    }
                    
                    // A duration with text is shown with " minutes" appended, so a value of 30
                    // reads "30 minutes". Empty text shows "NOT TIMED".
                    if (CyteRix.cyteRix().student.LessonQuizMasterInfo.Duration.ToString() != null)
                    {
                        if (CyteRix.cyteRix().student.LessonQuizMasterInfo.Duration.ToString().Length > 0)
                        {
                            dur.Text = CyteRix.cyteRix().student.LessonQuizMasterInfo.Duration.ToString() + " minutes";
                        }
                        else
                        {
                            dur.Text = "NOT TIMED";
                        }
                    }
                    else
                    {
                        dur.Text = "NOT TIMED";
                    }
                    // The unit name is looked up in unitAndLessonPlanNameInfo using
                    // reusables.currentUnitId, so that id must already be set for the lesson being
                    // viewed.
                    unit.Text = CyteRix.cyteRix().student.unitAndLessonPlanNameInfo[reusables.currentUnitId].UnitName;
                    lesson.Text = CyteRix.cyteRix().student.LessonInfo.LessonName;

                    // The popup is created focusable and as large as its parent. It is anchored to
                    // its own inflated layout with no offset.
                    PopupWindow pwindo = new PopupWindow(layout, Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent, true);
                    pwindo.ShowAtLocation(layout, GravityFlags.Center, 0, 0);
                    Button close = layout.FindViewById<Button>(Resource.Id.clsbtn);
                    // Closing clears popupOpened so the next call to any of the three lesson
                    // popups can open.
                    close.Click += (send, e) => { popupOpened = false; pwindo.Dismiss(); reusables.TimerReset(this);  };

                }
                else
                {
                    // Reached when popupOpened was already true. No popup is built; the flag is
                    // cleared so the next call proceeds.
                    popupOpened = false;
                }
            }
            catch (Exception ex)
            {
                // Clearing the flag here keeps a failed open from locking out later popups.
                popupOpened = false;
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Shows the lesson resource at index pos of lessonDigitalResourcesInfo as a link. It uses
        /// the same popup_attachlinks layout as the file popup, but hides the attachment icon and
        /// shows an underlined "Click Here" instead of a file name.
        /// </summary>
        public void openLinksPopUpWindowLesson(int pos)
        {
            try
            {
                if (popupOpened == false)
                {
                    linkClicked = false;
                    popupOpened = true;
                    // -1 means no linked file is tied to the open popup. The file popup sets a
                    // real resource id here when its download is shown as running.
                    reusables.LinkedFilerefNumber = -1;
                    reusables.TimerReset(this);
                    int index = pos;
                    LayoutInflater layoutInflater = (LayoutInflater)this.GetSystemService(LayoutInflaterService);
                    RelativeLayout layout = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.popup_attachlinks, null);
                    popupWindow_layout = layout;
                    var data = CyteRix.cyteRix().student.lessonDigitalResourcesInfo[index];
                    TextView title = layout.FindViewById<TextView>(Resource.Id.TitleTextView);
                    title.Text = data.ResourceDescription;
                    TextView link = layout.FindViewById<TextView>(Resource.Id.DetailTextView);
                    RelativeLayout linkLayout = layout.FindViewById<RelativeLayout>(Resource.Id.tableRow3);
                    ImageView atlinkImg = linkLayout.FindViewById<ImageView>(Resource.Id.imageView21);
                    atlinkImg.Visibility = ViewStates.Gone;
                    TextView linkTitle = layout.FindViewById<TextView>(Resource.Id.textView1);
                    linkTitle.Text = "Link : ";
                    // The underline span covers the whole "Click Here" text, from 0 to its length.
                    var spannable = new SpannableString("Click Here");
                    spannable.SetSpan(new Android.Text.Style.UnderlineSpan(), 0, spannable.Length(), 0);
                    link.TextFormatted = spannable;
                    // The colour text is read from a colour resource with GetString and then
                    // parsed by Color.ParseColor.
                    link.SetTextColor(Color.ParseColor(GetString(Resource.Color.peardeck_background)));
                    // The tap closes the navigation drawer if it is open, then opens
                    // ResourceMetadata as a URI with an ActionView intent. Only the first tap
                    // after the popup opens gets through, because this handler sets linkClicked
                    // and never clears it.
                    link.Click += (send, e) => {
                        reusables.TimerReset(this);

                        if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                        {
                            nav_drawer.CloseDrawers();
                        }

                        if (linkClicked == false)
                        {
                            linkClicked = true;
                            // A null ResourceMetadata starts nothing, but linkClicked stays true,
                            // so later taps in this popup do nothing either.
                            if (data.ResourceMetadata != null)
                            {
                                Intent launchBrowser = new Intent(Intent.ActionView, Android.Net.Uri.Parse(data.ResourceMetadata));
                                StartActivity(launchBrowser);
                            }
                        }
                    };
                    // Same full-screen, focusable popup as the quiz popup. Closing it clears
                    // popupOpened.
                    PopupWindow pwindo = new PopupWindow(layout, Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent, true);
                    pwindo.ShowAtLocation(layout, GravityFlags.Center, 0, 0);
                    Button close = layout.FindViewById<Button>(Resource.Id.clsbtn);
                    close.Click += (send, e) => { popupOpened = false; pwindo.Dismiss(); reusables.TimerReset(this); };

                }
                else
                {
                    popupOpened = false;
                }
            }
            catch (Exception ex)
            {
                popupOpened = false;
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Shows the lesson resource at index pos as a downloadable file.
        /// reusables.LinkedFileStatus records per-resource download state by ID, and it decides
        /// whether the progress view starts visible and what a tap on the file row does. The tapped
        /// resource is handed to downloadComplete with ServiceTag.DownloadFilePathLesson.
        /// </summary>
        public void openFilesPopUpWindowLesson(int pos)
        {
            try
            {
                if (popupOpened == false)
                {
                    linkClicked = false;
                    popupOpened = true;
                    reusables.LinkedFilerefNumber = -1;
                    reusables.TimerReset(this);
                    int index = pos;
                    LayoutInflater layoutInflater = (LayoutInflater)this.GetSystemService(LayoutInflaterService);
                    RelativeLayout layout = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.popup_attachlinks, null);
                    popupWindow_layout = layout;
                    WebView loader = layout.FindViewById<WebView>(Resource.Id.webview);
                    // Loads a local asset page into the web view inside the layout. The progress
                    // view that holds it is hidden until a download is marked as running.
                    loader.LoadUrl("file:///android_asset/loading_img.html");
                    var data = CyteRix.cyteRix().student.lessonDigitalResourcesInfo[index];
                    TextView title = layout.FindViewById<TextView>(Resource.Id.TitleTextView);
                    title.Text = data.ResourceDescription;
                    TextView file = layout.FindViewById<TextView>(Resource.Id.DetailTextView);
                    RelativeLayout fileLayout = layout.FindViewById<RelativeLayout>(Resource.Id.tableRow3);
                    ImageView atfileImg = fileLayout.FindViewById<ImageView>(Resource.Id.imageView21);
                    atfileImg.Visibility = ViewStates.Visible;

                    // The file icon depends on the registered school: "MIS" gets the cloud icon,
                    // any other value the download icon.
                    if (reusables.RegisteredSchool == "MIS")
                        atfileImg.SetImageResource(Resource.Drawable.icn_cloud);
                    else
                        atfileImg.SetImageResource(Resource.Drawable.icn_download);

                    TextView fileTitle = layout.FindViewById<TextView>(Resource.Id.textView1);
                    fileTitle.Text = "File : ";

                    file.Text = data.ResourceName;
                    // The file name gets a fixed grey colour. The link popup instead uses the
                    // colour resource and an underline.
                    file.SetTextColor(Color.ParseColor("#6C6C6C"));

                    // When this resource already has an entry marked as downloading, the popup
                    // opens with the progress view visible and records the resource id in
                    // LinkedFilerefNumber.
                    if (reusables.LinkedFileStatus != null && reusables.LinkedFileStatus.Find(r => r.ID == data.LessonResourceID && r.downloading == true) != null)
                    {
                        layout.FindViewById<RelativeLayout>(Resource.Id.progress).Visibility = ViewStates.Visible;
                        reusables.LinkedFilerefNumber = data.LessonResourceID;
                    }
                    // The tap handler is guarded by linkClicked, which it clears at the end, so
                    // the row can be tapped again. A resource with no status entry is handed to
                    // downloadComplete as is. An entry not downloading is rebuilt from its stored
                    // file name and path first. An entry still downloading changes nothing except
                    // hiding the progress bar.
                    fileLayout.Click += (send, e) =>
                    {
                        reusables.TimerReset(this);

                        if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                        {
                            nav_drawer.CloseDrawers();
                        }


                        if (linkClicked == false)
                        {
                            linkClicked = true;
                            // The progress bar is shown before the lookup. Only the branch for an
                            // existing entry hides it again here.
                            progressBar.Visibility = ViewStates.Visible;
                            reusables.LinkedFilesRef status = null;
                            if (reusables.LinkedFileStatus != null)
                            {
                                // Find returns the first entry with this resource id, or null when
                                // there is none.
                                status = reusables.LinkedFileStatus.Find(r => r.ID == data.LessonResourceID);
                            }

                            if (status == null)
                            {
                                // The lessonDigitalResourcesFileInfo field is how the chosen
                                // resource reaches downloadComplete, so it is set before the call.
                                CyteRix.cyteRix().student.lessonDigitalResourcesFileInfo = data;
                                layout.FindViewById<RelativeLayout>(Resource.Id.progress).Visibility = ViewStates.Visible;
                                reusables.LinkedFilerefNumber = data.LessonResourceID;
                                downloadComplete(ServiceTag.DownloadFilePathLesson);
                            }
                            else
                            {
                                if (status.downloading == false)
                                {
                                    // A fresh DigitalResourcesInfo is built from the stored entry,
                                    // so the stored file name and path replace the ones from the
                                    // resource list.
                                    CyteRix.cyteRix().student.lessonDigitalResourcesFileInfo = new DigitalResourcesInfo();
                                    CyteRix.cyteRix().student.lessonDigitalResourcesFileInfo.LessonResourceID = status.ID;
                                    CyteRix.cyteRix().student.lessonDigitalResourcesFileInfo.ResourceName = status.StorageFileName;
                                    CyteRix.cyteRix().student.lessonDigitalResourcesFileInfo.ResourceMetadata = status.StorageFilePath;
                                    reusables.LinkedFilerefNumber = status.ID;
                                    // This goes through popupWindow_layout, the popup most
                                    // recently opened, rather than the layout captured by this
                                    // handler.
                                    popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.progress).Visibility = ViewStates.Visible;
                                    downloadComplete(ServiceTag.DownloadFilePathLesson);
                                }
                                progressBar.Visibility = ViewStates.Gone;
                            }

                            // Clearing the flag after the handoff lets the same file row be tapped
                            // again while the popup stays open.
                            linkClicked = false;
                        }
                    };
                    PopupWindow pwindo = new PopupWindow(layout, Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent, true);
                    pwindo.ShowAtLocation(layout, GravityFlags.Center, 0, 0);
                    Button close = layout.FindViewById<Button>(Resource.Id.clsbtn);
                    // Besides clearing popupOpened, closing resets LinkedFilerefNumber to -1, so
                    // no file stays tied to a popup that is gone.
                    close.Click += (send, e) => { popupOpened = false; reusables.LinkedFilerefNumber = -1; pwindo.Dismiss(); reusables.TimerReset(this); };
                }
                else
                {
                    popupOpened = false;
                }
            }
            catch (Exception ex)
            {
                popupOpened = false;
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
        }



        /// <summary>
        /// Called by name from a layout. The view's Tag must hold the row position as decimal text,
        /// which indexes stdntHWDetailsInformation. The position is saved in HWPos. A homework
        /// detail request is then sent for that row's SectionHomeWorkId, tagged HomeworkDetailInfo
        /// with this activity passed in.
        /// </summary>
        [Java.Interop.Export("openPopUpWindow")]
        public void openPopUpWindow(View v)
        {
            // With no network, the progress bar is hidden and the shared network alert is shown
            // instead of sending the request.
            if (VelbeTix.Common.isReachable())
            {
                 // There is no try block here, so a Tag that is not a number makes Int32.Parse
                 // throw out of the handler.
                 int pos = Int32.Parse(v.Tag.ToString());
                progressBar.Visibility = ViewStates.Visible;
                HWPos = pos;
                CourseSevice c = new CourseSevice(ServiceTag.HomeworkDetailInfo, this);
                c.downloadHomeworkDetailViewInformation(CyteRix.cyteRix().student.stdntHWDetailsInformation[pos].SectionHomeWorkId);
            }
            else
            {
                progressBar.Visibility = ViewStates.Gone;
                reusables.ShowNetworkAlertMessage(this);
            }
        }

        /// <summary>
        /// Divides by the screen density and truncates toward zero: 300 px at density 2.0 gives
        /// 150, and 301 px also gives 150.
        /// </summary>
        private int ConvertPixelsToDp(float pixelValue)
        {
            var dp = (int)((pixelValue) / Resources.DisplayMetrics.Density);
            return dp;
        }

        /// <summary>
        /// Acts only while the navigation drawer is open. It puts the header into its expanded
        /// state: student gallery shown, student name on a single line, and the notification block
        /// 500 px wide, below linearLayout1 and aligned right. resizeImageselect sets the same
        /// state.
        /// </summary>
        public void GestureLeft()
        {
            try
            {
                LinearLayout notiLayout = FindViewById<LinearLayout>(Resource.Id.notificationIcon);
                if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                {
                    myGallery.Visibility = ViewStates.Visible;
                    stuname.SetSingleLine(true);
                    RelativeLayout.LayoutParams param = new RelativeLayout.LayoutParams(500, (int)ViewGroup.LayoutParams.WrapContent); ;

                    param.AddRule(LayoutRules.Below, Resource.Id.linearLayout1);
                    param.AddRule(LayoutRules.AlignParentRight);
                    notiLayout.LayoutParameters = param;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The gesture detector is created lazily. The first touch only creates it (and the
        /// listener if needed), and later touches are fed to it. The event always goes on to the
        /// base dispatch, so normal touch handling is not blocked by gesture detection.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            try
            {
                if (_gestureDetector != null)
                {
                    _gestureDetector.OnTouchEvent(ev);
                }
                else
                {
                    if (_gestureListener != null)
                    {
                        _gestureDetector = new
                                                 Android.Views.GestureDetector(this, _gestureListener);
                    }
                    else
                    {
                        _gestureListener = new GestureListener();
                        _gestureDetector = new
                                                  Android.Views.GestureDetector(this, _gestureListener);
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return base.DispatchTouchEvent(ev);
        }

        /// <summary>
        /// Builds the tab bar from permissions. i is the next free slot and starts at 1, and each
        /// granted tab takes one slot through SetUpmenu. The ll container is emptied first, so a
        /// repeat call does not add duplicate overflow rows.
        /// </summary>
        private void InnitialsetUp()
        {
            try
            {
                ViewGroup foo = FindViewById<LinearLayout>(Resource.Id.ll);
                foo.RemoveAllViews();
                int i = 1;

                // Without the year transition, the full tab list is checked in a fixed order. With
                // it, only Demographics is offered, and it also switches the second left-menu
                // entry on or off.
                if (VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled == false)
                {
                    // TABSTUSCORES gates both this Progress tab and the Performance tab below, so
                    // this one permission fills two slots.
                    if (checkPermissions("TABSTUSCORES"))
                    {
                        if (reusables.RegisteredSchool == "MIS")
                        {
                            SetUpmenu(i, "Progress", "MainProgress", Resource.Drawable.icn_performance);
                        }
                        else {
                            SetUpmenu(i, "Progress", "MainProgress", Resource.Drawable.tab_parentdash);
                        }
                        i++;
                    }

                    if (checkPermissions("TABSTUCLASSES"))
                    {
                        if (reusables.RegisteredSchool == "MIS")
                        {
                            SetUpmenu(i, "Classes", "Clas", Resource.Drawable.icn_grades);
                        }
                        else {
                            SetUpmenu(i, "Classes", "Clas", Resource.Drawable.tab_clas);
                        }
                        i++;
                    }

                    if (checkPermissions("TABSTUSCHEDULE"))
                    {
                        if (reusables.RegisteredSchool == "MIS")
                        {
                            SetUpmenu(i, "Schedule", "Schedule", Resource.Drawable.icn_schedule);
                        }
                        else {
                            SetUpmenu(i, "Schedule", "Schedule", Resource.Drawable.tab_schedule);
                        }
                        i++;
                    }

                    if (checkPermissions("TABSTUSCORES"))
                    {
                        // From slot 4 onward, tabs use the plain tab_ drawables whatever the
                        // school. Slots 1 to 3 use icn_ drawables for "MIS" and tab_ drawables
                        // with a "1" suffix otherwise.
                        if (i > 3)
                        {
                            SetUpmenu(i, "Performance", "Performance", Resource.Drawable.tab_performance);
                            // The button id is found by name through reflection on the generated
                            // Resource.Id class. An overflow Performance tab is recorded as btn4
                            // rather than its own slot number.
                            score_btn_ref = (int)typeof(Resource.Id).GetField("btn" + (4).ToString()).GetValue(null);
                        }
                        else
                        {
                            if (reusables.RegisteredSchool == "MIS")
                            {
                                SetUpmenu(i, "Performance", "Performance", Resource.Drawable.icn_scores);
                            }
                            else {
                                SetUpmenu(i, "Performance", "Performance", Resource.Drawable.tab_performance1);
                            }
                            score_btn_ref = (int)typeof(Resource.Id).GetField("btn" + (i).ToString()).GetValue(null);
                        }
                        
                        i++;
                    }

                    if (checkPermissions("TABSTUATTENDANCE"))
                    {
                        // Attendance also needs daily or period attendance enabled for parent
                        // login; otherwise it takes no slot and i is not advanced.
                        if (checkInnerPermissions("SHOW_DAILY_ATTENDANCE", "PARENT_LOGIN") || checkInnerPermissions("SHOW_PERIOD_ATTENDANCE", "PARENT_LOGIN"))
                        {
                            if (i > 3)
                            {
                                SetUpmenu(i, "Attendance", "Attendance", Resource.Drawable.tab_attendance);
                            }
                            else
                            {
                                if (reusables.RegisteredSchool == "MIS")
                                {
                                    SetUpmenu(i, "Attendance", "Attendance", Resource.Drawable.icn_attendance);
                                }
                                else {
                                    SetUpmenu(i, "Attendance", "Attendance", Resource.Drawable.tab_attendance1);
                                }
                            }
                            
                            i++;
                        }
                    }

                    if (checkPermissions("TABSTUDEMOGRAPHICS"))
                    {
                        if (i > 3)
                        {
                            SetUpmenu(i, "Demographics", "demo", Resource.Drawable.tab_demo);
                            // As with Performance, a Demographics tab in the overflow records btn4
                            // in demobtn_ref.
                            demobtn_ref = (int)typeof(Resource.Id).GetField("btn" + (4).ToString()).GetValue(null);
                        }
                        else
                        {
                            if (reusables.RegisteredSchool == "MIS")
                            {
                                SetUpmenu(i, "Demographics", "demo", Resource.Drawable.icn_profile_sm);
                            }
                            else {
                                SetUpmenu(i, "Demographics", "demo", Resource.Drawable.tab_demo1);
                            }
                        }
                        
                        i++;
                    }

                    if (checkPermissions("TABSTUGRADES"))
                    {
                        if (i > 3)
                        {
                            SetUpmenu(i, "Report Card", "Repcard", Resource.Drawable.tab_repcard);
                        }
                        else
                        {
                            if (reusables.RegisteredSchool == "MIS")
                            {
                                SetUpmenu(i, "Report Card", "Repcard", Resource.Drawable.icn_report_card);
                            }
                            else
                            {
                                SetUpmenu(i, "Report Card", "Repcard", Resource.Drawable.tab_repcard1);
                            }
                        }

                        
                        i++;
                    }

                    if (checkPermissions("TABSTUDISCIPLINE"))
                    {
                        if (i > 3)
                        {
                            SetUpmenu(i, "Discipline", "dis", Resource.Drawable.tab_disipline);
                        }
                        else
                        {
                            if (reusables.RegisteredSchool == "MIS")
                            {
                                SetUpmenu(i, "Discipline", "dis", Resource.Drawable.icn_discipline);
                            }
                            else {
                                SetUpmenu(i, "Discipline", "dis", Resource.Drawable.tab_disipline1);
                            }
                        }
                        
                        i++;
                    }

                    if (checkPermissions("TABSTULESSONPLAN"))
                    {
                        if (i > 3)
                        {
                            SetUpmenu(i, "Lesson Plans", "Lesson", Resource.Drawable.tab_lsnplan);
                        }
                        else
                        {
                            if (reusables.RegisteredSchool == "MIS")
                            {
                                SetUpmenu(i, "Lesson Plans", "Lesson", Resource.Drawable.icn_lessonplan);
                            }
                            else {
                                SetUpmenu(i, "Lesson Plans", "Lesson", Resource.Drawable.tab_lsnplan1);
                            }
                        }
                       
                        i++;
                    }

                    if (checkPermissions("TABSTUREPORTS"))
                    {
                        if (i > 3)
                        {
                            SetUpmenu(i, "Progress Reports", "PR", Resource.Drawable.tab_progressreport);
                        }
                        else
                        {
                            if (reusables.RegisteredSchool == "MIS")
                            {
                                SetUpmenu(i, "Progress Reports", "PR", Resource.Drawable.icn_progress_score);
                            }
                            else {
                                SetUpmenu(i, "Progress Reports", "PR", Resource.Drawable.tab_progressreport1);
                            }
                        }

                        i++;
                    }

                    // In this branch imageView8 is always made visible, whatever tabs were added.
                    ImageView btnL = FindViewById<ImageView>(Resource.Id.imageView8);

                    btnL.Visibility = ViewStates.Visible;
                }            
                else
                {
                    if (checkPermissions("TABSTUDEMOGRAPHICS"))
                    {
                        if (i > 3)
                        {
                            SetUpmenu(i, "Demographics", "demo", Resource.Drawable.tab_demo);
                            demobtn_ref = (int)typeof(Resource.Id).GetField("btn" + (4).ToString()).GetValue(null);
                        }
                        else
                        {
                            if (reusables.RegisteredSchool == "MIS")
                            {
                                SetUpmenu(i, "Demographics", "demo", Resource.Drawable.icn_profile_sm);
                            }
                            else {
                                SetUpmenu(i, "Demographics", "demo", Resource.Drawable.tab_demo1);
                            }
                        }

                        i++;

                        ImageView btnB = FindViewById<ImageView>(Resource.Id.imageView8);
                        
                        // leftMenuList[1] must exist, since it is indexed directly. Its visibility
                        // follows the Demographics permission.
                        reusables.leftMenuList[1].IsVisible = true;

                        btnB.Visibility = ViewStates.Visible;
                    }
                    else {
                        ImageView btnB = FindViewById<ImageView>(Resource.Id.imageView8);

                        reusables.leftMenuList[1].IsVisible = false;

                        btnB.Visibility = ViewStates.Gone;
                    }
                }
                // All four buttons are made visible first, so a repeat call with fewer tabs starts
                // from a known state.
                for (int k = 1; k < 5; k++)
                {
                    int resId = (int)typeof(Resource.Id).GetField("btn" + (k).ToString()).GetValue(null);
                    RadioButton btn = FindViewById<RadioButton>(resId);
                    btn.Visibility = ViewStates.Visible;
                }


                // Hides slot buttons from btn4 down to the first unused slot. With two tabs, i is
                // 3, so btn4 and btn3 are hidden. When i is 5 or more, the loop does not run and
                // all four stay visible.
                for (int k = 4; k >= i; k--)
                {
                    int resId = (int)typeof(Resource.Id).GetField("btn" + (k).ToString()).GetValue(null);
                    RadioButton btn = FindViewById<RadioButton>(resId);
                    btn.Visibility = ViewStates.Gone;
                }

                // i still 1 means no tab was granted: the screen shows the parent name and hides
                // the student reference. The list gets a general_adapter_1 built with
                // "NO-PERMISSION".
                if (i == 1)
                {
                    tabPref(3);
                    tabName.Text = reusables.parentname;
                    sturefView.Visibility = ViewStates.Gone;
                    List<string> lax = new List<string>() { "details", "test" };
                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-PERMISSION", lax);
                    progressBar.Visibility = ViewStates.Gone;
                }

            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Places one tab at slot refNum. Slots below 4 relabel and retag the fixed radio button
        /// btnN and set its top drawable. Slot 1 is also checked and passed to tabchange, so the
        /// first tab is selected during setup. Slots 4 and up add an inflated tabitem row to ll.
        /// </summary>
        private void SetUpmenu(int refNum, string text, string tag, int selector_img)
        {
            try
            {
                if (refNum >= 4)
                {
                    // Sets the checked pair btn5 and btn7 for each overflow tab. btn7 is chosen
                    // when the navigation flag is "PROGRESSREPORTS" or
                    // HomeActivity.attendenceNavigation is set, and btn5 otherwise.
                    if (reusables.handlingProgressReportNavigation == "PROGRESSREPORTS" || HomeActivity.attendenceNavigation)
                    {
                        FindViewById<RadioButton>(Resource.Id.btn5).Checked = false;
                        FindViewById<RadioButton>(Resource.Id.btn7).Checked = true;
                    }
                    else
                    {
                        FindViewById<RadioButton>(Resource.Id.btn5).Checked = true;
                        FindViewById<RadioButton>(Resource.Id.btn7).Checked = false;
                    }
                }

                if (refNum < 4)
                {
                    int resId = (int)typeof(Resource.Id).GetField("btn" + (refNum).ToString()).GetValue(null);
                    RadioButton btn = FindViewById<RadioButton>(resId);
                    btn.Text = text;
                    btn.Tag = tag;
                    // A fixed-button Demographics tab stores its own button id, overriding nothing
                    // in InnitialsetUp, which sets demobtn_ref only for overflow slots.
                    if (tag == "demo")
                        demobtn_ref = resId;
                    btn.SetCompoundDrawablesWithIntrinsicBounds(0, selector_img, 0, 0);
                    if (refNum == 1)
                    {
                        first_btn_ref = resId;
                        btn.Checked = true;
                        tabchange(btn);
                    }
                }

                if (refNum >= 4)
                {
                    LinearLayout foo = FindViewById<LinearLayout>(Resource.Id.ll);
                    View repeatedLayout;
                    // Each overflow row is inflated from the application context with no parent.
                    // It carries the same tag string a fixed button would, and tabchange receives
                    // the row view itself.
                    repeatedLayout = LayoutInflater.From(Application.Context).Inflate(Resource.Layout.tabitem, null);
                    ((ImageView)repeatedLayout.FindViewById(Resource.Id.imageView1)).SetImageResource(selector_img);
                    ((TextView)repeatedLayout.FindViewById(Resource.Id.title)).Text = text;
                    repeatedLayout.Tag = tag;
                    // A tap closes the drawer if it is open, switches tabs through tabchange with
                    // this row, and resets the timer.
                    repeatedLayout.Click += (a, c) =>
                    {
                        if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                        {
                            nav_drawer.CloseDrawers();
                        }
                        tabchange(repeatedLayout);
                        reusables.TimerReset(this);
                    };

                    foo.AddView(repeatedLayout);  
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Called by name from a ToggleButton whose Tag is the row position. The toggle state is
        /// written to the local IsArchived before the save request is sent. The local record
        /// therefore shows the new state even if the request fails.
        /// </summary>
        [Java.Interop.Export("ChangeHWStatus")]
        public void ChangeHWStatus(View v)
        {
            try
            {
                if (VelbeTix.Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    // The cast throws InvalidCastException for any view that is not a
                    // ToggleButton. The catch logs it, and the progress bar stays visible.
                    ToggleButton chk = (ToggleButton)v;
                    int pos = Int32.Parse(v.Tag.ToString());
                    int ID = CyteRix.cyteRix().student.stdntHWDetailsInformation[pos].SectionHomeWorkId;
                    CyteRix.cyteRix().student.stdntHWDetailsInformation[pos].IsArchived = chk.Checked;
                    CourseSevice c = new CourseSevice(ServiceTag.SaveHomeWork, this);
                    c.saveHomeworkDetailsInformation(ID, chk.Checked);
                }
                else {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Toggles the header between expanded and collapsed, and only when there is more than one
        /// student. Expanded shows the gallery, a single-line name and a 500 px notification block.
        /// Collapsed hides the gallery, allows a multi-line name and lets the notification block
        /// wrap its content.
        /// </summary>
        [Java.Interop.Export("resizeImageselect")]
        public void resizeImageselect(View v)
        {
            try
            {
                LinearLayout notiLayout = FindViewById<LinearLayout>(Resource.Id.notificationIcon);

                StudentInfo[] students = CyteRix.cyteRix().getStudents();

                // A null student array is treated as empty, so the toggle below is skipped.
                if (students == null)
                {
                    students = new StudentInfo[]{};
                }
                if (students.Length > 1 && (CyteRix.cyteRix().getStudents().Length > 1))
                {
                    if (myGallery.Visibility == ViewStates.Gone)
                    {
                        myGallery.Visibility = ViewStates.Visible;
                        stuname.SetSingleLine(true);
                        RelativeLayout.LayoutParams param = new RelativeLayout.LayoutParams(500, (int)ViewGroup.LayoutParams.WrapContent); ;

                        param.AddRule(LayoutRules.Below, Resource.Id.linearLayout1);
                        param.AddRule(LayoutRules.AlignParentRight);
                        notiLayout.LayoutParameters = param;
                    }
                    else
                    {
                        myGallery.Visibility = ViewStates.Gone;
                        stuname.SetSingleLine(false);
                        RelativeLayout.LayoutParams param = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                        param.AddRule(LayoutRules.Below, Resource.Id.linearLayout1);
                        param.AddRule(LayoutRules.AlignParentRight);
                        notiLayout.LayoutParameters = param;
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        [Java.Interop.Export("OpenFromMenu")]
        public void OpenFromMenu(View v)
        {
            // Scrolls scView to the fixed point (5, 1500) before OpenFromMenuExpand is called with
            // the navigation drawer.
            scView.ScrollTo(5, 1500);
            OpenFromMenuExpand(nav_drawer);
        }
    }
}
