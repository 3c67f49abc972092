/*
 * Shows one calendar event from cyteRix().calendarEventInfos as a detail screen with its title,
 * dates, location, summary, an optional link and a list of attached files. OnCreate fills every
 * view once through loadEventDetail. Tapping a file row goes to openFilesPopUpWindow, which either
 * reopens a copy already stored on the device or starts a download through downloadAndDisplay. The
 * finished request comes back through downloadComplete, which writes the bytes held in
 * cyteRix().student to the path built by storagePath and passes that path to openFile to launch a
 * viewer. The layoutLoad and filename fields carry the tapped row's spinner and target path from
 * the tap to these later steps.
 */
using System;
using System.IO;
using System.Timers;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using VelbeTix;
using VelbeTix.DataAccessLayer;
using Java.IO;
using static ParentPlus_Android.reusables;
using static VelbeTix.CyteRix;
using System.Reflection;

namespace ParentPlus_Android
{
    /// <summary>
    /// Declaring orientation and screen size as handled configuration changes means the activity is
    /// not recreated for them, so OnCreate and loadEventDetail do not run again and the file rows
    /// are not rebuilt.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar",ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class EventDetailActivity_Groups : Activity, iCyteRixervice
    {
        /// <summary>
        /// Loading overlay of the most recently tapped file row; it stays null until
        /// openFilesPopUpWindow runs, and downloadAndDisplay dereferences it, so a download must
        /// start from a row tap.
        /// </summary>
        RelativeLayout layoutLoad = null;
        /// <summary>
        /// Full path of the last tapped attachment; the dialog buttons read this field when
        /// pressed, so a later tap on another row changes which path they use.
        /// </summary>
        string filename;
        /// <summary>
        /// Everything shown comes from cyteRix().calendarEventInfos, which must be set before
        /// this activity starts.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Android requires window features to be requested before content is set, so this must
            // come before SetContentView.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.EventDetailsActivity_Layout_Groups);
            IsActivityActive = true;
            // The views looked up in loadEventDetail exist only after SetContentView, hence this
            // order.
            loadEventDetail();

            //Done button
            FindViewById<Button>(Resource.Id.done_btn).Click += new EventHandler(done);
            TimerReset(this);
        }
        /// <summary>
        /// Opens LinkURL with a view intent and lets the system choose the app; it is attached only
        /// when the event has link text.
        /// </summary>
        private void openLinkOnBrowser(object sender, EventArgs args)
        {
            var uri = Android.Net.Uri.Parse(cyteRix().calendarEventInfos.CalendarLink.LinkURL);
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
            TimerReset(this);
        }


        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Item id 1 is the value OnOptionsItemSelected checks for to show the logout prompt.
            menu.Add(0, 1, 1, "Logout");
            return true;
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == 1)
            {
                try
                {
                    AlertDialog.Builder builder = new AlertDialog.Builder(this);
                    builder.SetTitle("Logout");
                    builder.SetMessage("Are you sure you want to log out?");
                    // Not cancelable, so the prompt closes only through Cancel or OK.
                    builder.SetCancelable(false);
                    builder.SetNegativeButton("Cancel", (send, e) =>
                    {
                    });

                    builder.SetPositiveButton("OK", (send, e) =>
                    {
                        navigate(this, "LoginActivity");
                    });

                    // Showing a dialog for an activity that is finishing can fail because its
                    // window is going away, so the prompt is skipped in that case.
                    if (!IsFinishing)
                    {
                        builder.Show();
                    }
                }
                catch (Exception e)
                {
                    generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
                }

                // Returning true marks the logout item as handled; any other item goes to the base
                // implementation.
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
        private void done(object sender, EventArgs args)
        {
            Finish();
        }

        /// <summary>
        /// Fills every view from calendarEventInfos. The outer catch logs a failure in the plain
        /// fields and stops the remaining steps. The link and file sections have their own catch
        /// blocks that blank their header text, so a null CalendarLink or MultipleCalendarFile
        /// hides just that section.
        /// </summary>
        private void loadEventDetail()
        {
            try
            {
                //Assign Title
                FindViewById<TextView>(Resource.Id.calendar_event_title).Text = cyteRix().calendarEventInfos.EventTitle;


                TextView startDate = FindViewById<TextView>(Resource.Id.calendar_from_date);
                // The invariant culture and custom pattern give a two-digit month, day, four-digit
                // year, then 12-hour time with AM or PM; the branch below may replace this text.
                startDate.Text = cyteRix().calendarEventInfos.FromDate.ToString("MM-dd-yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);

                TextView endDate = FindViewById<TextView>(Resource.Id.calendar_to_date);
                endDate.Text = cyteRix().calendarEventInfos.ToDate.ToString("MM-dd-yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);

                TextView allDay = FindViewById<TextView>(Resource.Id.all_day_event_txt);
                // All-day events show only the date part of each bound; other events keep the full
                // date and time.
                if (cyteRix().calendarEventInfos.AllDayEvent)
                {
                    allDay.Text = "Yes";
                    string str = cyteRix().calendarEventInfos.FromDate.ToString("MM-dd-yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
                    if (str != null)
                    {
                        str = str.Replace("/", "-");
                        // The pattern always yields 22 characters: 10 for the date, a space, 8 for
                        // the time, a space and 2 for AM or PM. IndexOf finds the first space at
                        // 10, so Remove(10) keeps the date alone.
                        if (str.Length > 10)
                            str = str.Remove(str.IndexOf(" "));
                        startDate.Text = str;
                    }
                    str = cyteRix().calendarEventInfos.ToDate.ToString("MM-dd-yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
                    if (str != null)
                    {
                        str = str.Replace("/", "-");
                        if (str.Length > 10)
                            str = str.Remove(str.IndexOf(" "));
                        endDate.Text = str;
                    }
                }
                else
                {
                    allDay.Text = "No";
                    string str1 = cyteRix().calendarEventInfos.FromDate.ToString("MM-dd-yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
                    if (str1 != null)
                    {
                        str1 = str1.Replace("/", "-");
                        startDate.Text = str1;
                    }
                    str1 = cyteRix().calendarEventInfos.ToDate.ToString("MM-dd-yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
                    if (str1 != null)
                    {
                        str1 = str1.Replace("/", "-");
                        endDate.Text = str1;
                    }

                }

                TextView desText = FindViewById<TextView>(Resource.Id.calendar_event_des);
                FindViewById<TextView>(Resource.Id.calendar_location).Text = cyteRix().calendarEventInfos.Location;
                //Assign Description
                desText.Text = cyteRix().calendarEventInfos.EventSummary;

                try
                {
                    //Link
                    TextView linkText = FindViewById<TextView>(Resource.Id.calendar_link);
                    // A null CalendarLink makes this line throw, and the catch blanks the same
                    // label as a null LinkText does.
                    if (cyteRix().calendarEventInfos.CalendarLink.LinkText != null)
                    {
                        SpannableString content = new SpannableString(cyteRix().calendarEventInfos.CalendarLink.LinkText);
                        // Underlines the whole text, from index 0 to its length, so it reads as a
                        // link.
                        content.SetSpan(new UnderlineSpan(), 0, content.Length(), 0);
                        linkText.TextFormatted = content;
                        // The browser handler is attached only when there is link text to show.
                        linkText.Click += new EventHandler(openLinkOnBrowser);
                    }
                    else //To remove Link text
                        FindViewById<TextView>(Resource.Id.link).Text = "";
                }
                catch
                {
                    FindViewById<TextView>(Resource.Id.link).Text = "";
                }

                try
                {
                    //Files
                    if (cyteRix().calendarEventInfos.MultipleCalendarFile.Length > 0)
                    {
                        // Rows are appended here; downloadComplete later walks this container's
                        // children to hide every row's spinner.
                        LinearLayout layoutList = FindViewById<LinearLayout>(Resource.Id.calendar_prirorioFile_list);

                        for (int i = 0; i < cyteRix().calendarEventInfos.MultipleCalendarFile.Length; i++)
                        {
                            LayoutInflater inflater = (LayoutInflater)GetSystemService(LayoutInflaterService);
                            View filerowlayout = inflater.Inflate(Resource.Layout.CalendarPrirorioFileRow, null);

                            filerowlayout.FindViewById<TextView>(Resource.Id.calendar_prirorioFile_txt).Text = cyteRix().calendarEventInfos.MultipleCalendarFile[i].AttachmentFileName;

                            // The row index is stored in Tag and parsed back in the click handler;
                            // it is the index into MultipleCalendarFile that openFilesPopUpWindow
                            // reads.
                            filerowlayout.Tag = i;
                            filerowlayout.Click += delegate (object sender, EventArgs e)
                            {
                                // The sender is the tapped row, passed on so openFilesPopUpWindow
                                // finds that row's own loading overlay.
                                View submenu = (View)sender;
                                openFilesPopUpWindow(int.Parse(filerowlayout.Tag.ToString()), submenu);
                                TimerReset(this);
                            };

                            //Finally, add the row to the parent layout
                            layoutList.AddView(filerowlayout);
                        }
                    }
                    else    //To remove extra PrirorioFile text
                        FindViewById<TextView>(Resource.Id.calendar_prirorioFile).Text = "";
                }
                catch
                {
                    // A null MultipleCalendarFile throws on Length and ends here, giving the same
                    // blanked header as an empty array.
                    FindViewById<TextView>(Resource.Id.calendar_prirorioFile).Text = "";
                }
            }
            catch (Exception e)
            {
                generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
            TimerReset(this);
        }
        /// <summary>
        /// Decides between reopening a stored copy and downloading. position must index
        /// MultipleCalendarFile and rowLayout must contain a load overlay; an out-of-range index or
        /// a name rejected by storagePath throws and is only logged by the catch.
        /// </summary>
        public void openFilesPopUpWindow(int position, View rowLayout)
        {
            try
            {
                var data = cyteRix().calendarEventInfos.MultipleCalendarFile[position];
                // The tapped row's spinner is kept in a field, so downloadAndDisplay can show it;
                // downloadComplete hides the spinners of every row.
                layoutLoad = rowLayout.FindViewById<RelativeLayout>(Resource.Id.load);
                // Starts the loading animation in the overlay's WebView; the overlay itself stays
                // hidden until downloadAndDisplay makes it visible.
                layoutLoad.FindViewById<Android.Webkit.WebView>(Resource.Id.loader_img).LoadUrl("file:///android_asset/loading_img.html");
                // The app's external files directory is the base both for this existence check and
                // for the write in downloadComplete, so both resolve the same path for a file.
                Java.IO.File file = this.GetExternalFilesDir(null);
                var filePath = file.AbsolutePath;
                filename = storagePath(filePath, data.StorageFileName);

                // A visible overlay means this row's download is still running, so further taps do
                // nothing until downloadComplete hides it.
                if (layoutLoad.Visibility != ViewStates.Visible)
                {
                    if (System.IO.File.Exists(filename))
                    {
                        AlertDialog.Builder builder = new AlertDialog.Builder(this);
                        builder.SetMessage("There is already a file with the same name in this device.");
                        builder.SetCancelable(true);
                        builder.SetPositiveButton("Open Existing File", (a, c) =>
                        {
                            openFile(filename);
                        });

                        builder.SetNegativeButton("Download Again", (a, c) =>
                        {
                            // The stored copy is deleted before the new request starts, so if that
                            // download fails no copy remains.
                            builder.Create().Dismiss();
                            System.IO.File.Delete(filename);
                            downloadAndDisplay(data);
                        });

                        if (!IsFinishing)
                        {
                            builder.Show();
                        }
                    }
                    else
                    {
                        downloadAndDisplay(data);
                    }
                }
            }
            catch (Exception e)
            {
                generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Starts the download of one attachment when the device is reachable; otherwise it only
        /// shows the network alert and leaves the spinner hidden.
        /// </summary>
        public void downloadAndDisplay(CalendarEventFilesInfo data)
        {
            try
            {
                // Replaces the shared SectionFileInfo before the request; downloadComplete reads
                // this object afterwards to decide whether to save a file.
                cyteRix().student.SectionFileInfo = new SectionClassFileInfo();

                if (Common.isReachable())
                {
                    // The overlay stays visible until downloadComplete hides the overlays of all
                    // rows.
                    layoutLoad.Visibility = ViewStates.Visible;
                    SchoolLinksAndFilesService schoolLinkService = new SchoolLinksAndFilesService
                        (ServiceTag.CalendarDownloadFile, this);
                    schoolLinkService.DownloadFilesForCalendar(data.StorageFileName, data.StorageFilePath);
                }
                else
                {
                    ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception e)
            {
                generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Builds the local path by appending storageFileName directly to baseDir, with no
        /// separator inserted. The name is split on both '/' and '\\' and rejected with
        /// ArgumentException if any piece is exactly '..': for example 'a/../b' fails while 'a..b'
        /// passes. A null name skips the check, and the concatenation then yields baseDir alone.
        /// </summary>
        private static string storagePath(string baseDir, string storageFileName)
        {
            if (storageFileName != null)
            {
                foreach (string segment in storageFileName.Split('/', '\\'))
                {
                    if (segment == "..")
                    {
                        throw new ArgumentException("Invalid file name: " + storageFileName);
                    }
                }
            }
            return baseDir + storageFileName;
        }

        /// <summary>
        /// Launches an external viewer for the file at path, choosing a MIME type from its
        /// extension; any failure, including no app able to open it, is only logged.
        /// </summary>
        public void openFile(string path)
        {
            try
            {
                // Create URI
                Java.IO.File file = new Java.IO.File(path);
                Android.Net.Uri uri;

                Intent intent = new Intent(Intent.ActionView);

                // Check what kind of file you are trying to open, by comparing the url with extensions.
                string extension = "application/*";
                switch (path.Substring(path.LastIndexOf(".") + 1).ToLower())
                {
                    // ZIP Archive
                    case "zip":
                        extension = "application/zip";
                        break;
                    // Image - GIF 
                    case "gif":
                        extension = "image/*";
                        break;
                    // Image - JPG 
                    case "jpg":
                    case "jpeg":
                        extension = "image/*";
                        break;
                    // Image - PNG 
                    case "png":
                        extension = "image/*";
                        break;
                    // Text file
                    case "txt":
                    case "rtf":
                    case "cfg":
                    case "csv":
                    case "conf":
                    case "rc":
                        extension = "text/plain";
                        break;
                    // HTML file 
                    case "htm":
                    case "html":
                        extension = "text/html";
                        break;
                    // PDF file
                    case "pdf":
                        extension = "application/pdf";
                        break;
                    default:
                        extension = "application/*";
                        break;
                }

                //Parse URI, Android N(7.0) apis are more secure to access the files
                if ((int)Build.VERSION.SdkInt < 24)
                {
                    uri = Android.Net.Uri.FromFile(file);
                }
                else
                {
                    uri = FileProvider.GetUriForFile(this, PackageName + ".fileprovider", file);
                }

                //Open URI with defined extension application 
                intent.SetDataAndType(uri, extension);
                // These flags let the receiving app read and write through the content URI without
                // holding storage permissions of its own.
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                this.StartActivity(intent);
            }
            catch (Exception e)
            {
                generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Receives the tag of a finished request. A Login tag goes to checkforfourparameters; any
        /// other tag is treated as a file download from this screen.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                TimerReset(this);
                if (tag == ServiceTag.Login)
                {
                    BaseActivity.checkforfourparameters(this);
                }
                else
                {
                    LinearLayout rowList = FindViewById<LinearLayout>(Resource.Id.calendar_prirorioFile_list);
                    // Only one layoutLoad is tracked and the tag does not say which row finished,
                    // so the spinner of every row is hidden; the null check covers a missing list.
                    for (int i = 0; rowList != null && i < rowList.ChildCount; i++)
                    {
                        RelativeLayout rowLoad = rowList.GetChildAt(i).FindViewById<RelativeLayout>(Resource.Id.load);
                        if (rowLoad != null)
                        {
                            rowLoad.Visibility = ViewStates.Gone;
                        }
                    }
                    SectionClassFileInfo sectionFiles = cyteRix().student.SectionFileInfo;
                    bool found = false;
                    // Created on first use so the Find below never runs on null.
                    if (LinkedFileStatus == null)
                    {
                        LinkedFileStatus = new List<LinkedFilesRef>();
                    }
                    if (sectionFiles != null)
                    {
                        //Check if this file is already downloading
                        LinkedFilesRef match = LinkedFileStatus.Find((r) =>
                        {
                            return r.downloading == true && r.ID == sectionFiles.ID;
                        });
                        if (match == null)
                        {
                            found = true;
                        }
                    }
                    if (found)
                    {
                        byte[] bytes = cyteRix().student.SchoolFileInBytes;
                        // Empty bytes mean nothing is written or opened and no message is shown; a
                        // null array throws and is only logged.
                        if (bytes.Length == 0)
                        {
                            FileRef r = new FileRef();
                            r.downloading = false;
                            r.found = false;
                            r.StorageFileName = sectionFiles.StorageFileName;
                        }
                        else
                        {
                            // Same path rule as openFilesPopUpWindow, so the next tap on this row
                            // finds the file and offers to open it; WriteAllBytes replaces any
                            // existing file.
                            string path = storagePath(this.GetExternalFilesDir(null).AbsolutePath, sectionFiles.StorageFileName);
                            FileRef r = new FileRef();
                            r.downloading = false;
                            r.found = true;
                            r.StorageFileName = sectionFiles.StorageFileName;
                            System.IO.File.WriteAllBytes(path, bytes);

                            //Open the file 
                            openFile(path);
                        }
                    }
                    else
                    {
                        socketError();
                    }
                }
            }
            catch (Exception e)
            {
                generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// error and socketError show the same alert text.
        /// </summary>
        public void error()
        {
            ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }
        public void socketError()
        {
            ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }

        /// <summary>
        /// Each lifecycle override calls the base method first and then reports the change to
        /// insightApplication.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
            insightApplication.activityRestarted(this);
        }

        protected override void OnResume()
        {
            base.OnResume();
            insightApplication.activityResumed();
        }

        protected override void OnPause()
        {
            base.OnPause();
            insightApplication.activityPaused();
        }
    }
}
