/*
 * Builds the detail popups and lesson-plan tab switching for ClassActivity. openPopUpWindowDetail
 * fills a full-screen popup from either a class announcement or the loaded homework detail. It
 * lists one row per attachment and at most one link row, and a hidden status text on each row
 * steers what a tap does. The exported openLessonplan* handlers recolor four tab headers, record
 * the tab in currntTab, and start a CourseSevice request for the lessonId that
 * openLessonplanDetail stored. openPopUpWindowLesson reads currntTab to choose what a row tap
 * opens. The shared popupOpened and linkClicked flags keep a second popup or a second tap from
 * starting while one is in progress.
 */
namespace ParentPlus_Android
{
    using VelbeTix;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.OS;
    using Android.Support.V4.App;
    using Android.Support.V4.Content;
    using Android.Support.V4.Widget;
    using Android.Support.V7.App;
    using Android.Text;
    using Android.Text.Style;
    using Android.Views;
    using Android.Webkit;
    using Android.Widget;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    public partial class ClassActivity : ParentPlus_Android.Activities.CommonActivity, iCyteRixervice, Android.Support.Design.Widget.NavigationView.IOnNavigationItemSelectedListener

    {
        /// <summary>
        /// Shows the announcement or homework popup; pos is the tapped row index, but it is used
        /// only in the homework branch, and there the item comes from HomeworkDetailInfo instead.
        /// </summary>
        public void openPopUpWindowDetail(int pos)
        {
            // Declared outside the try so the close-button delegate below can capture it and
            // dismiss this exact window.
            PopupWindow pwindo;
            try
            {
                // Opens only when no popup is flagged as open; a call made while the flag is set
                // just clears it, so the call after that one opens normally.
                if (popupOpened == false)
                {
                    // Cleared so the attachment rows built below accept their first tap.
                    linkClicked = false;
                    popupOpened = true;
                    // Refilled below with the storage name of each attachment row in this popup;
                    // the close handler empties it again.
                    currentFiles = new List<string>();
                    reusables.TimerReset(this);
                    int tag = pos;
                    LayoutInflater layoutInflater
                     = (LayoutInflater)GetSystemService(LayoutInflaterService);
                    RelativeLayout viewLayout = null;
                    SectionHomeworkFilesInfo[] filesInfo = null;
                    NotificationAlertFilesInfo[] alertFilesInfo = null;
                    SectionClassHomeWorkInfo homeworkinfo = null;

                    // The "CLSAlerts" tag picks the announcement layout and data; every other tag
                    // falls through to the homework layout.
                    if (current_tag == "CLSAlerts")
                    {
                        // In the announcement branch the index comes from interpassable_position,
                        // not from pos.
                        tag = interpassable_position;
                        viewLayout = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.popupclassalert, null);
                        popupWindow_layout = viewLayout;
                        // The shared file-reference list is created on first use, in both
                        // branches, before any row records a file state.
                        if (reusables.StorageFilesRef == null)
                        {
                            reusables.StorageFilesRef = new List<reusables.FileRef>();
                        }
                        // A null file array becomes an empty one, so the count below is zero and
                        // the files section is hidden.
                        if (CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements[tag].NotificationFiles != null)
                        {
                            alertFilesInfo = CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements[tag].NotificationFiles;
                        }
                        else
                        {
                            alertFilesInfo = new NotificationAlertFilesInfo[0];
                        }
                        // Announcement files are copied into homework file objects so the single
                        // row builder below handles both sources; only the storage name,
                        // attachment name and storage path carry over. Two alert files give a
                        // two-element array.
                        filesInfo = new SectionHomeworkFilesInfo[alertFilesInfo.Count()];
                        for (int i = 0; i < alertFilesInfo.Count(); i++)
                        {
                            filesInfo[i] = new SectionHomeworkFilesInfo();
                            filesInfo[i].StorageFileName = alertFilesInfo[i].StorageFileName;
                            filesInfo[i].AttachmentFileName = alertFilesInfo[i].AttachmentFileName;
                            filesInfo[i].StorageFilePath = alertFilesInfo[i].StorageFilePath;
                        }
                        // This homework object only carries a link, so its title, description and
                        // due-date fields stay null.
                        homeworkinfo = new SectionClassHomeWorkInfo();
                        // Only the first entry of linksInfo.links is used; with no entries LinkURL
                        // stays null and the link section is hidden further down.
                        if (linksInfo.links.Count() > 0)
                        {
                            homeworkinfo.LinkURL = linksInfo.links[0].LinkURL;
                            homeworkinfo.LinkText = linksInfo.links[0].LinkText;
                        }
                        // Title and description are shown only when both are non-null; if either
                        // is null, both fields are blanked.
                        if (CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements[tag].Title != null && CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements[tag].Description != null)
                        {
                            viewLayout.FindViewById<TextView>(Resource.Id.titleText).Text
                            = CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements[tag].Title;
                            viewLayout.FindViewById<TextView>(Resource.Id.descriptionText).Text
                            = CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements[tag].Description;
                        }
                        else
                        {
                            viewLayout.FindViewById<TextView>(Resource.Id.titleText).Text = "";
                            viewLayout.FindViewById<TextView>(Resource.Id.descriptionText).Text = "";
                        }
                        // The dueDate field here shows linksInfo.from, not a due date from the
                        // announcement.
                        if (linksInfo.from != null)
                        {
                            viewLayout.FindViewById<TextView>(Resource.Id.dueDate).Text = linksInfo.from;
                        }
                        else
                        {
                            viewLayout.FindViewById<TextView>(Resource.Id.dueDate).Text = "";
                        }
                    }
                    else
                    {
                        viewLayout = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.popupclasshomework, null);
                        popupWindow_layout = viewLayout;
                        // When no homework detail is loaded an empty object is used, so the title
                        // is blank and the description and due-date rows are hidden.
                        if (CyteRix.cyteRix().student.HomeworkDetailInfo != null)
                        {
                            homeworkinfo = CyteRix.cyteRix().student.HomeworkDetailInfo;
                        }
                        else
                        {
                            homeworkinfo = new SectionClassHomeWorkInfo();
                        }
                        if (reusables.StorageFilesRef == null)
                        {
                            reusables.StorageFilesRef = new List<reusables.FileRef>();
                        }

                        if (homeworkinfo.Title != null)
                        {
                            viewLayout.FindViewById<TextView>(Resource.Id.titleText).Text
                                = homeworkinfo.Title;
                        }
                        else
                        {
                            viewLayout.FindViewById<TextView>(Resource.Id.titleText).Text = "";
                        }
                        // A null or empty description hides both the text and its dash2 separator,
                        // leaving no empty gap.
                        if (homeworkinfo.Description != null && homeworkinfo.Description.Length > 0)
                        {
                            viewLayout.FindViewById<TextView>(Resource.Id.descriptionText).Text
                                = homeworkinfo.Description;
                        }
                        else
                        {
                            viewLayout.FindViewById<TextView>(Resource.Id.descriptionText).Visibility = ViewStates.Gone;
                            viewLayout.FindViewById<TextView>(Resource.Id.dash2).Visibility = ViewStates.Gone;
                        }
                        // With a value, the invariant culture gives a month/day/year date followed
                        // by a time; with no value, Nullable ToString returns an empty string,
                        // which reaches the else branch.
                        string dueD = homeworkinfo.DueDate.HasValue ? homeworkinfo.DueDate.Value.ToString(CultureInfo.InvariantCulture) : homeworkinfo.DueDate.ToString();

                        if (dueD != null && dueD != "")
                        {
                            // Slashes become dashes and everything from the first space on is
                            // dropped, so a "month/day/year time" string shows as
                            // "month-day-year".
                            dueD = dueD.Replace('/', '-');
                            int index = dueD.IndexOf(' ');
                            if (index >= 0)
                            {
                                dueD = dueD.Substring(0, index);
                            }
                            viewLayout.FindViewById<TextView>(Resource.Id.dueDate).Text = dueD;
                        }
                        else
                        {
                            // With no due date, both the value and its textView7 label are hidden.
                            dueD = "";
                            viewLayout.FindViewById<TextView>(Resource.Id.dueDate).Visibility = ViewStates.Gone;
                            viewLayout.FindViewById<TextView>(Resource.Id.textView7).Visibility = ViewStates.Gone;
                        }
                        if (homeworkinfo.HomeworkFiles != null)
                        {
                            filesInfo = homeworkinfo.HomeworkFiles;
                        }
                        else
                        {
                            filesInfo = new SectionHomeworkFilesInfo[0];
                        }
                    }
                    // Each attachment becomes one row in this container; the section is hidden
                    // when there are none.
                    LinearLayout files_linear = viewLayout.FindViewById<LinearLayout>(Resource.Id.layoutDueFiles);
                    if (filesInfo.Count() > 0)
                    {
                        files_linear.Visibility = ViewStates.Visible;
                        for (int k = 0; k < filesInfo.Count(); k++)
                        {
                            // Recorded before the row is built, so currentFiles holds every
                            // storage name shown in this popup, in row order.
                            currentFiles.Add(filesInfo[k].StorageFileName);
                            RelativeLayout row = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.filerowclass, null);
                            WebView File_view = row.FindViewById<WebView>(Resource.Id.imgviewnull);
                            // The web view starts on a bundled loading page as the file's
                            // placeholder image.
                            File_view.LoadUrl("file:///android_asset/loading_img.html");
                            // The row's Tag and the hidden text views carry the storage name, path
                            // and status. The click handler reads them back from the sender rather
                            // than from the loop variable.
                            row.Tag = filesInfo[k].StorageFileName;
                            row.FindViewById<TextView>(Resource.Id.filename).Text = filesInfo[k].AttachmentFileName;
                            row.FindViewById<TextView>(Resource.Id.HidStorageName).Text = filesInfo[k].StorageFileName;
                            row.FindViewById<TextView>(Resource.Id.HidStoragePath).Text = filesInfo[k].StorageFilePath;
                            // App-specific external files folder; the existence check and the
                            // later delete both build the file path from this same string.
                            Java.IO.File folder_path_link = this.GetExternalFilesDir(null);
                            string path = folder_path_link.AbsolutePath;

                            // Each row gets one of three status strings: "Found" when the file is
                            // on disk, "downloading" when StorageFileStatus reports true,
                            // otherwise "yet to download". The click handler compares against
                            // these exact strings.
                            if (System.IO.File.Exists(path + filesInfo[k].StorageFileName))
                            {
                                reusables.FileRef fileref = new reusables.FileRef();
                                fileref.downloading = false;
                                fileref.found = true;
                                fileref.StorageFileName = filesInfo[k].StorageFileName;
                                // Records the file as found and not downloading in the shared
                                // reference list.
                                updateStorageFileRef(fileref);
                                row.FindViewById<TextView>(Resource.Id.HidStorageStatus).Text = "Found";
                            }
                            else if (StorageFileStatus(filesInfo[k].StorageFileName))
                            {
                                row.FindViewById<TextView>(Resource.Id.HidStorageStatus).Text = "downloading";
                                row.FindViewById<RelativeLayout>(Resource.Id.loadingLayout).Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                // Records the file as neither found nor downloading, matching the
                                // "yet to download" status set on the row.
                                reusables.FileRef fileref = new reusables.FileRef();
                                fileref.downloading = false;
                                fileref.found = false;
                                fileref.StorageFileName = filesInfo[k].StorageFileName;
                                updateStorageFileRef(fileref);
                                row.FindViewById<TextView>(Resource.Id.HidStorageStatus).Text = "yet to download";
                            }
                            // The row icon depends only on the registered-school string, not on
                            // the file.
                            if (reusables.RegisteredSchool == "MIS")
                            {
                                row.FindViewById<ImageView>(Resource.Id.class_icon).SetBackgroundResource(Resource.Drawable.mis);
                            }
                            else
                            {
                                row.FindViewById<ImageView>(Resource.Id.class_icon).SetBackgroundResource(Resource.Drawable.CLSlogo);
                            }
                            // One handler per row; it captures path and this activity, and reads
                            // everything else from the clicked row.
                            row.Click += delegate (object sender, EventArgs e) {
                                try
                                {
                                    reusables.TimerReset(this);
                                    // An open navigation drawer is closed before the tap is acted
                                    // on.
                                    if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                                    {
                                        nav_drawer.CloseDrawers();
                                    }
                                    // Only one tap is handled at a time; each of the three status
                                    // branches below sets the flag back to false.
                                    if (linkClicked == false)
                                    {
                                        linkClicked = true;
                                        RelativeLayout clicklayout = (RelativeLayout)(sender);
                                        string getfile = clicklayout.FindViewById<TextView>(Resource.Id.HidStorageName).Text;
                                        string getPath = clicklayout.FindViewById<TextView>(Resource.Id.HidStoragePath).Text;
                                        // An existing file prompts a choice between opening it and
                                        // downloading it again.
                                        if (clicklayout.FindViewById<TextView>(Resource.Id.HidStorageStatus).Text == "Found")
                                        {
                                            Android.Support.V7.App.AlertDialog.Builder builder1 = new Android.Support.V7.App.AlertDialog.Builder(this);
                                            builder1.SetMessage("There is already a file with the same name in this device.");
                                            builder1.SetCancelable(true);
                                            builder1.SetPositiveButton("Open Existing File", delegate {

                                                // Opens the local copy by its storage name.
                                                openFileNew(getfile);

                                            });
                                            builder1.SetNegativeButton("Download Again", delegate {

                                                // Marks the reference as downloading before the
                                                // local file is deleted and the new request starts.
                                                reusables.FileRef fileref = new reusables.FileRef();
                                                fileref.downloading = true;
                                                fileref.found = false;
                                                fileref.StorageFileName = getfile;
                                                updateStorageFileRef(fileref);
                                                // Deletes the same path that the existence check
                                                // used, so the row can no longer count as "Found"
                                                // until the download finishes.
                                                System.IO.File.Delete(path + getfile);
                                                clicklayout.FindViewById<TextView>(Resource.Id.HidStorageStatus).Text = "downloading";
                                                clicklayout.FindViewById<RelativeLayout>(Resource.Id.loadingLayout).Visibility = ViewStates.Visible;
                                                // The shared section-file info is replaced with an
                                                // empty object before every download request, in
                                                // both download branches.
                                                CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
                                                // Without a network, this branch only hides the
                                                // activity progress bar and shows the network alert.
                                                if (VelbeTix.Common.isReachable())
                                                {
                                                    // The service gets the SchoolFilesDownloadFileNew
                                                    // tag and this activity; the response is handled
                                                    // outside this method.
                                                    SchoolLinksAndFilesService downloadFileForLinksNFiles = new SchoolLinksAndFilesService(ServiceTag.SchoolFilesDownloadFileNew, this);
                                                    downloadFileForLinksNFiles.DownloadFileForLinksNFiles(getfile, getPath);
                                                }
                                                else
                                                {
                                                    progressBar.Visibility = ViewStates.Gone;
                                                    reusables.ShowNetworkAlertMessage(this);
                                                }
                                            });
                                            // Show is skipped while the activity is finishing,
                                            // since a dialog can't attach to a window that is
                                            // closing.
                                            if (!IsFinishing)
                                            {
                                                builder1.Show();
                                            }
                                            // Cleared right after the dialog appears, not after a
                                            // button is chosen, so the guard only covers the tap
                                            // itself.
                                            linkClicked = false;
                                        }
                                        else if (clicklayout.FindViewById<TextView>(Resource.Id.HidStorageStatus).Text == "downloading")
                                        {

                                            // A tap on a row that is already downloading does
                                            // nothing except release the guard.
                                            linkClicked = false;

                                        }
                                        else if (clicklayout.FindViewById<TextView>(Resource.Id.HidStorageStatus).Text == "yet to download")
                                        {
                                            // Same download start as "Download Again", but nothing
                                            // is deleted because no local file exists.
                                            reusables.FileRef fileref = new reusables.FileRef();
                                            fileref.downloading = true;
                                            fileref.found = false;
                                            fileref.StorageFileName = getfile;
                                            updateStorageFileRef(fileref);
                                            clicklayout.FindViewById<TextView>(Resource.Id.HidStorageStatus).Text = "downloading";
                                            clicklayout.FindViewById<RelativeLayout>(Resource.Id.loadingLayout).Visibility = ViewStates.Visible;
                                            CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
                                            if (VelbeTix.Common.isReachable())
                                            {
                                                SchoolLinksAndFilesService downloadFileForLinksNFiles = new SchoolLinksAndFilesService(ServiceTag.SchoolFilesDownloadFileNew, this);
                                                downloadFileForLinksNFiles.DownloadFileForLinksNFiles(getfile, getPath);
                                            }
                                            else
                                            {
                                                // On no network the record, status text and overlay
                                                // are rolled back, so the row is back to "yet to
                                                // download" and a later tap retries.
                                                fileref.downloading = false;
                                                updateStorageFileRef(fileref);
                                                clicklayout.FindViewById<TextView>(Resource.Id.HidStorageStatus).Text = "yet to download";
                                                clicklayout.FindViewById<RelativeLayout>(Resource.Id.loadingLayout).Visibility = ViewStates.Gone;
                                                progressBar.Visibility = ViewStates.Gone;
                                                reusables.ShowNetworkAlertMessage(this);
                                            }
                                            linkClicked = false;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Errors are logged with the class and method name; the popup
                                    // stays open.
                                    reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                                }
                            };
                            // Rows are added in the same order as filesInfo.
                            files_linear.AddView(row);

                        }
                    }
                    else
                    {
                        files_linear.Visibility = ViewStates.Gone;
                    }
                    LinearLayout links_linear = viewLayout.FindViewById<LinearLayout>(Resource.Id.links_linear);
                    // At most one link row is shown, and only when LinkURL is non-null.
                    if (homeworkinfo.LinkURL != null)
                    {
                        links_linear.Visibility = ViewStates.Visible;
                        RelativeLayout row = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.linkrowclass, null);
                        string links_text = "";
                        string links_url = "";

                        links_text = homeworkinfo.LinkText;
                        links_url = homeworkinfo.LinkURL;
                        TextView link_text_view = row.FindViewById<TextView>(Resource.Id.filename);
                        link_text_view.Text = "";
                        // The text is underlined and colored only when both text and URL exist;
                        // otherwise the row is added with empty text and no Tag.
                        if (links_text != null && links_url != null)
                        {
                            var str = new SpannableString(links_text);
                            str.SetSpan(new UnderlineSpan(), 0, str.Length(), 0);
                            link_text_view.TextFormatted = str;
                            // The accentBlue resource is read as a string and parsed into a Color.
                            link_text_view.SetTextColor(Color.ParseColor(Application.Context.GetString(Resource.Color.accentBlue)));
                            // The URL is kept in the row's Tag; this method attaches no click
                            // handler to the link row.
                            row.Tag = links_url;
                        }
                        links_linear.AddView(row);
                    }
                    else
                    {
                        links_linear.Visibility = ViewStates.Gone;
                    }
                    // A full-screen popup; the final true makes it focusable, so it takes input
                    // while shown.
                    pwindo = new PopupWindow(viewLayout, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, true);
                    pwindo.ShowAtLocation(viewLayout, GravityFlags.Center, 0, 0);

                    Button btnClosePopup = viewLayout.FindViewById<Button>(Resource.Id.btn_close_popup);
                    // The close button resets every piece of shared state this method set, clears
                    // LinkedFilerefNumber to -1, and dismisses the window.
                    btnClosePopup.Click += delegate {
                        popupOpened = false;
                        currentFiles = new List<string>();
                        reusables.LinkedFilerefNumber = -1;
                        pwindo.Dismiss();
                        reusables.TimerReset(this);
                    };
                }
                else
                {
                    // This is the path taken when a popup is already flagged open; the flag is
                    // cleared so the next call can open.
                    popupOpened = false;
                }
            }
            catch (Exception ex)
            {
                // After a failure the flag is cleared so the popup can be tried again.
                popupOpened = false;
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }

            }
            // Hides the progress bar after both the normal path and the caught-exception path.
            progressBar.Visibility = ViewStates.Gone;

        }
        /// <summary>
        /// The tapped view's Tag must parse as an int; it indexes the lessons of
        /// reusables.currentUnitId. A non-numeric Tag throws, and the exception is logged.
        /// </summary>
        [Java.Interop.Export("openLessonplanDetail")]
        public void openLessonplanDetail(View v)
        {
            try
            {
                if (VelbeTix.Common.isReachable())
                {
                    int pos = int.Parse(v.Tag.ToString());
                    // Stored in the lessonId field; the tab handlers and the skst branch of
                    // openPopUpWindowLesson request data for this lesson.
                    lessonId = CyteRix.cyteRix().student.unitAndLessonPlanNameInfo[reusables.currentUnitId].Lessons[pos].LessonID;
                    progressBar.Visibility = ViewStates.Visible;
                    // The LessonDetail tag goes with the request; the detail is displayed outside
                    // this method once the response arrives.
                    CourseSevice courseService = new CourseSevice(ServiceTag.LessonDetail, this);
                    courseService.getLessonDetailsByLessonID(lessonId);
                }
                else
                {
                    // The progress bar is only hidden here; it was never shown on this path.
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);

                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Needs no network: it renders the Objective HTML from lessonInfoDetails, which must
        /// already be loaded. openPopUpWindowLesson has no "summary" branch, so row taps do nothing
        /// on this tab.
        /// </summary>
        [Java.Interop.Export("openLessonplanSummary")]
        public void openLessonplanSummary(View v)
        {
            try
            {
                currntTab = "summary";
                lesson_Summary.Visibility = ViewStates.Visible;
                lessondetail_list.Visibility = ViewStates.Gone;
                // The selected tab header gets the "on" background and accentBlue text; the other
                // three get the "off" background and colorAccent3. The same pattern repeats in
                // each tab handler.
                lessonSummary.SetBackgroundResource(Resource.Color.lesson_header_on);
                lessonActivity.SetBackgroundResource(Resource.Color.lesson_header_off);
                lessonDigres.SetBackgroundResource(Resource.Color.lesson_header_off);
                lessonSkst.SetBackgroundResource(Resource.Color.lesson_header_off);
                lessonSum.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.accentBlue)));
                lessonAct.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent3)));
                lessonDig.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent3)));
                lessonSks.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent3)));
                if (CyteRix.cyteRix().student.lessonInfoDetails.Objective != null)
                {
                    // With a null base URL, the HTML is shown as given and relative links have no
                    // base to resolve against.
                    lesson_Summary.LoadDataWithBaseURL(null, CyteRix.cyteRix().student.lessonInfoDetails.Objective, "text/html", "UTF-8", null);
                }
                else
                {
                    // A null objective swaps the web view for the list, using an adapter built
                    // with "NO-INFO".
                    lesson_Summary.Visibility = ViewStates.Gone;
                    lessondetail_list.Visibility = ViewStates.Visible;
                    lessondetail_list.Adapter = new lessonplandetailadapter(this, "NO-INFO");
                }
            }

            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }

        }
        /// <summary>
        /// Selects the activity tab and requests the activities for the stored lessonId; the
        /// progress bar is shown before the network check and hidden again if the device is
        /// offline.
        /// </summary>
        [Java.Interop.Export("openLessonplanActivity")]
        public void openLessonplanActivity(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                currntTab = "activity";

                lessonSummary.SetBackgroundResource(Resource.Color.lesson_header_off);
                lessonActivity.SetBackgroundResource(Resource.Color.lesson_header_on);
                lessonDigres.SetBackgroundResource(Resource.Color.lesson_header_off);
                lessonSkst.SetBackgroundResource(Resource.Color.lesson_header_off);
                lessonSum.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent3)));
                lessonAct.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.accentBlue)));
                lessonDig.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent3)));
                lessonSks.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent3)));
                if (VelbeTix.Common.isReachable())
                {
                    // The LessonActivity tag goes with this request; the activity list is filled
                    // outside this method.
                    CourseSevice courseService = new CourseSevice(ServiceTag.LessonActivity, this);
                    courseService.getAllActivityByLessonID(lessonId);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Selects the digital-resources tab and requests the resources for the stored lessonId
        /// under the LessonDigRes tag.
        /// </summary>
        [Java.Interop.Export("openLessonplanDigresource")]
        public void openLessonplanDigresource(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                currntTab = "digres";
                lessonSummary.SetBackgroundResource(Resource.Color.lesson_header_off);
                lessonActivity.SetBackgroundResource(Resource.Color.lesson_header_off);
                lessonDigres.SetBackgroundResource(Resource.Color.lesson_header_on);
                lessonSkst.SetBackgroundResource(Resource.Color.lesson_header_off);
                lessonSum.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent3)));
                lessonAct.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent3)));
                lessonDig.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.accentBlue)));
                lessonSks.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent3)));
                if (VelbeTix.Common.isReachable())
                {
                    CourseSevice courseService = new CourseSevice(ServiceTag.LessonDigRes, this);
                    courseService.getAllDigitalResourcesByLessonID(lessonId);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Selects the standards tab and requests the standards for the stored lessonId under the
        /// LessonSKST tag.
        /// </summary>
        [Java.Interop.Export("openLessonplanStandskill")]
        public void openLessonplanStandskill(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                currntTab = "skst";
                lessonSummary.SetBackgroundResource(Resource.Color.lesson_header_off);
                lessonActivity.SetBackgroundResource(Resource.Color.lesson_header_off);
                lessonDigres.SetBackgroundResource(Resource.Color.lesson_header_off);
                lessonSkst.SetBackgroundResource(Resource.Color.lesson_header_on);
                lessonSum.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent3)));
                lessonAct.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent3)));
                lessonDig.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent3)));
                lessonSks.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.accentBlue)));
                if (VelbeTix.Common.isReachable())
                {
                    // openPopUpWindowLesson later makes this same call under a different tag when
                    // a standard row is tapped.
                    CourseSevice courseService = new CourseSevice(ServiceTag.LessonSKST, this);
                    courseService.getAllStandardsByLessonID(lessonId);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// Shows the class frame again and hides the lesson detail; lessonId and currntTab keep
        /// their values.
        /// </summary>
        [Java.Interop.Export("CloseLessonDetail")]
        public void CloseLessonDetail(View v)
        {
            FrameLayout a = FindViewById<FrameLayout>(Resource.Id.classActivity);
            a.Visibility = ViewStates.Visible;
            lesson_detail.Visibility = ViewStates.Gone;
        }
        /// <summary>
        /// The row's Tag is the index into the list for the current tab; HWPos and SKPos both keep
        /// it for code that handles the responses.
        /// </summary>
        [Java.Interop.Export("openPopUpWindowLesson")]
        public void openPopUpWindowLesson(View v)
        {
            try
            {
                int pos = int.Parse(v.Tag.ToString());
                HWPos = pos;
                SKPos = pos;
                // Branches on the tab set by the last openLessonplan* handler; "summary" and any
                // other value fall through and do nothing.
                if (currntTab == "activity")
                {
                    if (VelbeTix.Common.isReachable())
                    {
                        progressBar.Visibility = ViewStates.Visible;
                        // Only the exact string "Homework" requests homework detail; every other
                        // activity type requests quiz detail, which also needs the
                        // LessonActivityID.
                        if (CyteRix.cyteRix().student.lessonActivityInfo[pos].ActivityType == "Homework")
                        {
                            CourseSevice courseService = new CourseSevice(ServiceTag.HomeworkDetailInfoLesson, this);
                            courseService.downloadHomeworkDetailViewInformation(CyteRix.cyteRix().student.lessonActivityInfo[pos].ActivityId);
                        }
                        else
                        {
                            CourseSevice courseService = new CourseSevice(ServiceTag.QuizdetailInfo, this);
                            courseService.downloadQuizDetailInformation(CyteRix.cyteRix().student.lessonActivityInfo[pos].ActivityId, CyteRix.cyteRix().student.lessonActivityInfo[pos].LessonActivityID);
                        }


                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                }
                else if (currntTab == "digres")
                {
                    // Resource type 1 opens the links popup and any other type opens the files
                    // popup; neither path checks the network here.
                    if (CyteRix.cyteRix().student.lessonDigitalResourcesInfo[pos].ResourceTypeID == 1)
                    {
                        //LESSONPLAN-LINKS
                        openLinksPopUpWindowLesson(pos);
                    }
                    else
                    {
                        //LESSONPLAN-FILES
                        openFilesPopUpWindowLesson(pos);
                    }
                }
                else if (currntTab == "skst")
                {
                    if (VelbeTix.Common.isReachable())
                    {
                        progressBar.Visibility = ViewStates.Visible;
                        // The standards are requested again under SKSTdetailInfo; the tapped index
                        // is kept only in SKPos.
                        CourseSevice courseService = new CourseSevice(ServiceTag.SKSTdetailInfo, this);
                        courseService.getAllStandardsByLessonID(lessonId);
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shows one standard from lessonStandardsInfo at pos, with the same popupOpened gate as
        /// the detail popup.
        /// </summary>
        public void openSKSTPopUpWindowLesson(int pos)
        {
            PopupWindow pwindo;
            try
            {
                // A call made while a popup is flagged open only clears the flag, the same as in
                // openPopUpWindowDetail.
                if (popupOpened == false)
                {
                    linkClicked = false;
                    popupOpened = true;
                    reusables.TimerReset(this);
                    int tag = pos;
                    LayoutInflater layoutInflater
                     = (LayoutInflater)GetSystemService(LayoutInflaterService);

                    RelativeLayout viewLayout = null;
                    viewLayout = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.popupclassskst, null);
                    popupWindow_layout = viewLayout;
                    TextView SKName = viewLayout.FindViewById<TextView>(Resource.Id.name);
                    TextView Laquocheading = viewLayout.FindViewById<TextView>(Resource.Id.Laquocheading);
                    TextView Laquocheading2 = viewLayout.FindViewById<TextView>(Resource.Id.Laquocheading2);
                    TextView Right = viewLayout.FindViewById<TextView>(Resource.Id.descriptionText);
                    // A null or empty name hides both the name and its Laquocheading label; the
                    // code and description are always set.
                    if (CyteRix.cyteRix().student.lessonStandardsInfo[tag].Name != null && CyteRix.cyteRix().student.lessonStandardsInfo[tag].Name.Length > 0)
                    {
                        SKName.Text = CyteRix.cyteRix().student.lessonStandardsInfo[tag].Name;
                    }
                    else
                    {
                        SKName.Visibility = ViewStates.Gone;
                        Laquocheading.Visibility = ViewStates.Gone;
                    }
                    Laquocheading2.Text = CyteRix.cyteRix().student.lessonStandardsInfo[tag].Code;
                    Right.Text = CyteRix.cyteRix().student.lessonStandardsInfo[tag].Description;
                    pwindo = new PopupWindow(viewLayout, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, true);
                    pwindo.ShowAtLocation(viewLayout, GravityFlags.Center, 0, 0);

                    Button btnClosePopup = viewLayout.FindViewById<Button>(Resource.Id.btn_close_popup);
                    // Closing clears only popupOpened; this popup never touches currentFiles or
                    // the file references.
                    btnClosePopup.Click += delegate {
                        popupOpened = false;
                        pwindo.Dismiss();
                        reusables.TimerReset(this);
                    };
                }
                else
                {
                    popupOpened = false;
                }
            }
            catch (Exception ex)
            {
                // A failure clears the flag and hides the progress bar so the popup can be tried
                // again.
                popupOpened = false;
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }

        }

    }

}
