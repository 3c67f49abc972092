/*
 * Shows one email's details and its attachment list, and lets the user download and open those
 * attachments. OnCreateView wires the views and, when the network is reachable, starts a detail
 * request for emailId; downloadComplete receives the result by service tag and either shows a "No
 * E-Mail Found." alert or calls Databinding. Databinding builds one row per attachment, and the
 * row's status text ("Found", "downloading", "yet to download") decides what a tap does. Download
 * state is kept per storage file name in the shared reusables.StorageFilesRef list, so it outlives
 * this fragment instance. Finished download bytes are written under the app's external files
 * directory and then opened through openFile.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text.Method;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System;
using System.IO;
using System.Linq;
using VelbeTix;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Android.Support.V4.Content;
using Android.Content.PM;

/// <summary>
/// Subscription Detail for Email Inbox and Email Sent
/// </summary>

namespace ParentPlus_Android
{
    using static reusables;

    /// <summary>
    /// Fragment that shows one email and its attachments, and is the callback target handed to the
    /// services it creates.
    /// </summary>
    public class EmailDetailFragment : Android.Support.V4.App.Fragment, VelbeTix.iCyteRixervice
    {

        #region Declaration
        /// <summary>
        /// Id of the email to load, set by the two-argument constructor or restored from Arguments
        /// in OnCreate.
        /// </summary>
        private int emailId;
        private string fromPage;
        /// <summary>
        /// Header text views filled by Databinding once the email details have arrived.
        /// </summary>
        private TextView email_Subject, emai_Date, email_Month, email_To, email_Time, email_Fromemail;
        private WebView email_Content;
        /// <summary>
        /// Root of the inflated layout, kept so attachment rows can be found later with
        /// FindViewWithTag(StorageFileName).
        /// </summary>
        private View popupWindow_layout;
        private ToggleButton attachImg;
        private LinearLayout filelayout, progressBar;
        /// <summary>
        /// Storage file names of the current email's attachments; openFile only opens a name that
        /// is contained in one of these entries.
        /// </summary>
        private List<String> currentFiles;
        #endregion

        #region Constructor
        public EmailDetailFragment()
        {
        }

        /// <summary>
        /// The values are also put in the Arguments bundle, because Android keeps a fragment's
        /// arguments when it recreates the fragment with the empty constructor, and OnCreate reads
        /// them back from there.
        /// </summary>
        public EmailDetailFragment(int _emailId, string _fromPage)
        {
            emailId = _emailId;
            fromPage = _fromPage;
            Bundle args = new Bundle();
            args.PutInt("emailId", _emailId);
            args.PutString("fromPage", _fromPage);
            Arguments = args;
        }
        #endregion


        #region CreateView

        /// <summary>
        /// xml interlinking
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.email_detail_xml, container, false);
            try
            {
                email_Subject = (TextView)view.FindViewById(Resource.Id.Subject);
                emai_Date = (TextView)view.FindViewById(Resource.Id.Date);
                email_Month = (TextView)view.FindViewById(Resource.Id.Month);
                email_To = (TextView)view.FindViewById(Resource.Id.To);
                email_Time = (TextView)view.FindViewById(Resource.Id.Time);
                email_Fromemail = (TextView)view.FindViewById(Resource.Id.FromEmail);
                email_Content = (WebView)view.FindViewById(Resource.Id.wbeContent);
                attachImg = (ToggleButton)view.FindViewById(Resource.Id.attachImg);
                progressBar = (LinearLayout)view.FindViewById(Resource.Id.progressBar);
                popupWindow_layout = view;
                filelayout = view.FindViewById<LinearLayout>(Resource.Id.filelay_out);

                // Clears the shared teacher and admin recipient lists each time this view is
                // created, so entries left from earlier screens do not carry over.
                if (CyteRix.cyteRix().EmailRecipientsTeacherList.Count != 0)
                {
                    CyteRix.cyteRix().EmailRecipientsTeacherList.Clear();
                }
                if (CyteRix.cyteRix().EmailRecipientsAdminList.Count != 0)
                {
                    CyteRix.cyteRix().EmailRecipientsAdminList.Clear();
                }

                
                // Without a network, the spinner is hidden and an alert is shown instead of a
                // request, so the header stays empty until the view is created again.
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    // ServiceTag.EmailDetail is the tag that downloadComplete checks to send the
                    // result to Databinding.
                    CommunicationService mon = new CommunicationService(ServiceTag.EmailDetail, this);
                    mon.downloadEmailDetails(emailId);
                } else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    ShowNetworkAlertMessage(this.Activity);
                }

                // The attachment list starts hidden; the toggle shows it and swaps the icon, and
                // each tap also calls TimerReset.
                filelayout.Visibility = ViewStates.Gone;
                attachImg.Click += delegate
                {
                    TimerReset(this.Activity);
                    if (attachImg.Checked)
                    {
                        filelayout.Visibility = ViewStates.Visible;
                        attachImg.SetBackgroundResource(Resource.Drawable.attachDown);
                    }
                    else
                    {
                        filelayout.Visibility = ViewStates.Gone;
                        attachImg.SetBackgroundResource(Resource.Drawable.attach);
                    }
                };
                
            }
            catch (Exception ex)
            {
                generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
            return view;
        }
        #endregion

        #region Databinding
        /// <summary>
        /// Method for Database Binding 
        /// and get the Selected Email Details and set to the UI Views 
        /// </summary>
        public void Databinding()
        {
            try
            {
                // Runs after the detail request succeeds and reads every value from
                // CyteRix.cyteRix().EmailsInfo.
                progressBar.Visibility = ViewStates.Gone;
                // A new DateTimeFormatInfo uses invariant month names, so month 3 gives "March"
                // and the label shows "MAR".
                DateTimeFormatInfo dtformat = new DateTimeFormatInfo();

                email_Subject.Text = CyteRix.cyteRix().EmailsInfo.Subject;
                // The day number and the date string come from PostedOn without conversion, while
                // the time part is converted from UTC to the device zone in timeConverter.
                emai_Date.Text = CyteRix.cyteRix().EmailsInfo.PostedOn.Day.ToString(CultureInfo.InvariantCulture);
                int monthValue = CyteRix.cyteRix().EmailsInfo.PostedOn.Month;
                string Month = dtformat.GetMonthName(monthValue);
                email_Month.Text = Month.Substring(0, 3).ToUpper();
                email_To.Text = "To: " + CyteRix.cyteRix().EmailsInfo.ToEmailAddress;
                email_Fromemail.Text = "From: " + CyteRix.cyteRix().EmailsInfo.FromEmailAddress;
                // The message body is loaded as HTML with no base URL.
                email_Content.LoadDataWithBaseURL(null, CyteRix.cyteRix().EmailsInfo.MessageBody, "text/html", "UTF-8", null);
                string time = timeConverter(CyteRix.cyteRix().EmailsInfo.PostedOn);
                string date = dateConverter(CyteRix.cyteRix().EmailsInfo.PostedOn);

                email_Time.Text = date + "  " + time;


                // A fresh list on each binding, so the open check in openFile only matches this
                // email's attachments.
                currentFiles = new List<string>();
                LayoutInflater inflated = (LayoutInflater)Activity.GetSystemService(Context.LayoutInflaterService);

                if (CyteRix.cyteRix().EmailsInfo.Attachments.Count() > 0)
                {
                    attachImg.Visibility = ViewStates.Visible;

                    for (int i = 0; i < CyteRix.cyteRix().EmailsInfo.Attachments.Count(); i++)
                    {
                        currentFiles.Add(CyteRix.cyteRix().EmailsInfo.Attachments[i].StorageFileName);
                        // Each row stores the storage name in its Tag and in hidden text views,
                        // and the click handler reads the name and path from those views.
                        RelativeLayout layout = (RelativeLayout)inflated.Inflate(Resource.Layout.document_offline_working_item, null);
                        layout.FindViewById<WebView>(Resource.Id.fileicon).LoadUrl("file:///android_asset/loading_img.html");
                        layout.Tag = CyteRix.cyteRix().EmailsInfo.Attachments[i].StorageFileName;
                        layout.FindViewById<TextView>(Resource.Id.email_file_name).Text = CyteRix.cyteRix().EmailsInfo.Attachments[i].AttachmentFileName;
                        layout.FindViewById<TextView>(Resource.Id.email_orgfile_name).Text = CyteRix.cyteRix().EmailsInfo.Attachments[i].StorageFileName;
                        layout.FindViewById<TextView>(Resource.Id.email_storagefile_path).Text = CyteRix.cyteRix().EmailsInfo.Attachments[i].StorageFilePath;

                        // The storage file name is appended directly to the external files path,
                        // so it must start with a path separator to point inside that folder.
                        if (System.IO.File.Exists(this.Activity.GetExternalFilesDir(null).AbsolutePath + CyteRix.cyteRix().EmailsInfo.Attachments[i].StorageFileName))
                        {
                            //file exists
                            FileRef StorageRef = new FileRef();
                            StorageRef.downloading = false;
                            StorageRef.found = true;
                            StorageRef.StorageFileName = CyteRix.cyteRix().EmailsInfo.Attachments[i].StorageFileName;
                            updateStorageFileRef(StorageRef);
                            layout.FindViewById<TextView>(Resource.Id.fileStatus).Text = "Found";
                            layout.FindViewById<ImageView>(Resource.Id.fileDownImg).SetBackgroundResource(Resource.Drawable.downloaded);
                        }
                        else
                        {
                            // No file on disk, but a shared record marked downloading means a
                            // download started earlier is still running, so the row shows progress
                            // instead of offering a new download.
                            if (StorageFileStatus(CyteRix.cyteRix().EmailsInfo.Attachments[i].StorageFileName))
                            {
                                //file is being downloaded
                                //file exist is false and hence in download stage
                                layout.FindViewById<TextView>(Resource.Id.fileStatus).Text = "downloading";
                                layout.FindViewById<RelativeLayout>(Resource.Id.pro_rel_lay).Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                // A record is written so the shared list has an entry with
                                // downloading false and found false for this file.
                                FileRef StorageRef = new FileRef();
                                StorageRef.downloading = false;
                                StorageRef.found = false;
                                StorageRef.StorageFileName = CyteRix.cyteRix().EmailsInfo.Attachments[i].StorageFileName;
                                updateStorageFileRef(StorageRef);
                                layout.FindViewById<TextView>(Resource.Id.fileStatus).Text = "yet to download";
                                // The only difference between the two branches is which download
                                // icon drawable is used.
                                if (reusables.RegisteredSchool == "MIS")
                                {
                                    layout.FindViewById<ImageView>(Resource.Id.fileDownImg).SetBackgroundResource(Resource.Drawable.downloadicon);
                                }
                                else
                                {
                                    layout.FindViewById<ImageView>(Resource.Id.fileDownImg).SetBackgroundResource(Resource.Drawable.dwnloadicon);
                                }
                            }
                        }


                        layout.Click += delegate (object send, EventArgs e)
                        {
                            TimerReset(this.Activity);
                            RelativeLayout layoutButton = (RelativeLayout)send;
                            string docfilename = layoutButton.FindViewById<TextView>(Resource.Id.email_orgfile_name).Text;
                            string docfiledir = layoutButton.FindViewById<TextView>(Resource.Id.email_storagefile_path).Text;
                            // The row's status text is its state: "Found" opens the file,
                            // "downloading" ignores the tap, "yet to download" starts a download,
                            // and any other text does nothing.
                            if (layoutButton.FindViewById<TextView>(Resource.Id.fileStatus).Text == "Found")
                            {
                                openFile(docfilename);
                                return;
                            }

                            if (layoutButton.FindViewById<TextView>(Resource.Id.fileStatus).Text == "downloading")
                            {
                                //no need to restart download
                                return;
                            }

                            if (layoutButton.FindViewById<TextView>(Resource.Id.fileStatus).Text == "yet to download")
                            {
                                // The file is marked downloading in the shared list before the
                                // request is sent, so a rebuilt view shows it in progress.
                                FileRef StorageRef = new FileRef();
                                StorageRef.downloading = true;
                                StorageRef.found = false;
                                StorageRef.StorageFileName = docfilename;
                                updateStorageFileRef(StorageRef);
                                layoutButton.FindViewById<TextView>(Resource.Id.fileStatus).Text = "downloading";
                                layoutButton.FindViewById<RelativeLayout>(Resource.Id.pro_rel_lay).Visibility = ViewStates.Visible;
                                //start download here

                                CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
                                if (Common.isReachable())
                                {
                                    // The EmailFilesDownloadFile tag sends the result to the
                                    // branch of downloadComplete that saves the bytes.
                                    SchoolLinksAndFilesService mon = new SchoolLinksAndFilesService(ServiceTag.EmailFilesDownloadFile, this);
                                    mon.DownloadFileForEmailAttachment(docfilename, docfiledir);
                                }
                                else
                                {
                                    // When there is no network, the row returns to "yet to download"
                                    // so the user can tap again.
                                    StorageRef.downloading = false;
                                    updateStorageFileRef(StorageRef);
                                    layoutButton.FindViewById<TextView>(Resource.Id.fileStatus).Text = "yet to download";
                                    layoutButton.FindViewById<RelativeLayout>(Resource.Id.pro_rel_lay).Visibility = ViewStates.Gone;
                                    progressBar.Visibility = ViewStates.Gone;
                                    ShowNetworkAlertMessage(this.Activity);
                                }
                            }



                         };

                        filelayout.AddView(layout);
                    }
                }
                else
                {
                    attachImg.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region UpdateStorageFileRef
        /// <summary>
        /// Stores one record per storage file name in the shared list: matching records are removed
        /// first, then the new one is added, so the last call wins.
        /// </summary>
        public void updateStorageFileRef(FileRef data)
        {
            try
            {
                // The shared list is created on first use, so callers never need to check it for
                // null.
                if(reusables.StorageFilesRef == null)
                {
                    reusables.StorageFilesRef = new List<FileRef>();
                }
                reusables.StorageFilesRef.RemoveAll(r => r.StorageFileName == data.StorageFileName);
                reusables.StorageFilesRef.Add(data);
            }
            catch (Exception ex)
            {
                generalInsight(ex,this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns true only when the shared list has a record for this exact name with downloading
        /// set; a missing or finished record gives false.
        /// </summary>
        public bool StorageFileStatus(string filename)
        {
            if (reusables.StorageFilesRef == null)
            {
                reusables.StorageFilesRef = new List<FileRef>();
            }
            if (reusables.StorageFilesRef.Find(r => r.StorageFileName == filename && r.downloading == true) == null)
            {
                return false;
            }
            return true;
        }
        #endregion
        #region openFile
        public void openFile(string filename)
        {
            try
            {
                string baseFolder = this.Activity.GetExternalFilesDir(null).AbsolutePath;
                // Opens only when some entry in currentFiles contains the name as a substring and
                // the resolved path stays inside the external files folder; otherwise nothing
                // opens and only the spinner is hidden.
                if (currentFiles != null && currentFiles.FirstOrDefault(stringToCheck => stringToCheck.Contains(filename)) != null && IsInsideFolder(baseFolder, baseFolder + filename))
                {

                    // Marks the row as downloaded first, so a row that was showing progress
                    // switches to "Found" when its file is opened.
                    if (popupWindow_layout != null)
                    {
                        View storedView = popupWindow_layout.FindViewWithTag(filename);
                        storedView.FindViewById<TextView>(Resource.Id.fileStatus).Text = "Found";
                        storedView.FindViewById<RelativeLayout>(Resource.Id.pro_rel_lay).Visibility = ViewStates.Gone;
                        storedView.FindViewById<ImageView>(Resource.Id.fileDownImg).SetBackgroundResource(Resource.Drawable.downloaded);
                    }



                    Android.Net.Uri contentUri;
                    var file = new Java.IO.File(this.Activity.GetExternalFilesDir(null).AbsolutePath + filename);


                    Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
                    String mime = "application/*";
                    String ext = filename.Substring(filename.LastIndexOf(".") + 1).ToLower();
                    switch (ext)
                    {
                        case "zip":
                            mime = "application/zip";
                            break;
                        case "gif":
                        case "jpg":
                        case "jpeg":
                        case "png":
                            mime = "image/*";
                            break;
                        case "txt":
                        case "rtf":
                        case "cfg":
                        case "csv":
                        case "conf":
                        case "rc":
                                mime = "text/plain";
                            break;
                        case "htm":
                        case "html":
                            mime = "text/html";
                            break;
                        case "pdf":
                            mime = "application/pdf";
                            break;
                        default:
                            mime = "application/*";
                            break;
                    }
                    // Below API 24 a plain file URI is used; from API 24 on, handing a file URI to
                    // another app throws, so a FileProvider content URI under the authority
                    // packageName + ".fileprovider" is used instead.
                    if((int)Build.VERSION.SdkInt < 24)
                    {
                        contentUri = Android.Net.Uri.FromFile(file);
                    }
                    else
                    {
                        contentUri = FileProvider.GetUriForFile(
                            this.Activity, 
                            this.Activity.PackageName + ".fileprovider", file);
                    }
                    intent.SetDataAndType(contentUri, mime);
                    // The read grant lets the viewing app open the content URI, and NoHistory
                    // keeps that activity out of the back stack.
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    intent.AddFlags(ActivityFlags.NoHistory);
                    StartActivity(intent);
                }

                // The spinner is hidden whether or not a file was opened.
                progressBar.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                generalInsight(ex,this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
            
        }
        #endregion

        #region TimeConverter Method
        /// <summary>
        /// Converting the Utc to user Device TimeZone.
        /// </summary>
        /// <param name="dateVal">date time</param>
        /// <returns></returns>
        public string timeConverter(DateTime dateVal)
        {
            // Treats the value as UTC and formats it in the device zone as 24-hour "HH:mm:ss"; for
            // example, 14:05:00 UTC on a device at UTC+2 gives "16:05:00". ConvertTimeFromUtc
            // throws when the value's Kind is Local.
            return TimeZoneInfo.ConvertTimeFromUtc(dateVal, TimeZoneInfo.Local).ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        }
        #endregion

        #region Date convertion
        public string dateConverter(DateTime dateVal)
        {
            // Formats the date with no zone conversion as month-day-year with dashes, using the
            // invariant culture.
            return dateVal.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
        }
        #endregion

        #region download Interface
        /// <summary>
        /// Interface of Rest Complete
        /// </summary>
        /// <param name="tag">Type of Response</param>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                TimerReset(this.Activity);
                // The tag says which request finished: the email detail request from OnCreateView
                // or an attachment download from a row tap.
                if (tag == ServiceTag.EmailDetail)
                {
                    // A null EmailsInfo means no email came back; the alert cannot be dismissed
                    // without pressing OK, and OK navigates to HomeActivity.
                    if (CyteRix.cyteRix().EmailsInfo == null)
                    {
                        //Showing the Alert Message 
                        AlertDialog.Builder ab = new AlertDialog.Builder(this.Activity);
                        ab.SetTitle("Alert");
                        ab.SetMessage("No E-Mail Found.");
                        ab.SetCancelable(false);
                        ab.SetPositiveButton("OK", (a, c) =>
                        {
                            reusables.navigate(this.Activity, "HomeActivity", null, 0);

                        });
                        // The dialog is shown only while the activity is not finishing, since
                        // showing a dialog on an activity that is going away can fail.
                        if (!this.Activity.IsFinishing)
                        {
                            ab.Show();
                        }
                        messageAndEmailBackpress = false;

                    }
                    else
                    {
                        //Message Content if Exists
                        Databinding();
                    }
                }
                else if(tag ==ServiceTag.EmailFilesDownloadFile)
                {
                    try
                    {
                        // The file name comes from SectionFileInfo and the content from
                        // SchoolFileInBytes, both read from the shared CyteRix instance.
                        var download = CyteRix.cyteRix().student.SectionFileInfo;
                        var file = CyteRix.cyteRix().student.SchoolFileInBytes;
                        var directoryfilepath = this.Activity.GetExternalFilesDir(null);
                        string directory = directoryfilepath.AbsolutePath + download.StorageFileName;
                        // Empty content, or a target path that resolves outside the external files
                        // folder, puts the row and the shared record back to "yet to download" and
                        // shows an error naming the file.
                        if (file.Length == 0 || !IsInsideFolder(directoryfilepath.AbsolutePath, directory))
                        {
                            View storedView = popupWindow_layout.FindViewWithTag(download.StorageFileName);
                            storedView.FindViewById<TextView>(Resource.Id.fileStatus).Text = "yet to download";
                            storedView.FindViewById<RelativeLayout>(Resource.Id.pro_rel_lay).Visibility = ViewStates.Gone;
                            FileRef StorageRef = new FileRef();
                            StorageRef.downloading = false;
                            StorageRef.found = false;
                            StorageRef.StorageFileName = download.StorageFileName;
                            updateStorageFileRef(StorageRef);
                            socketError(download.StorageFileName + "- Encountered error while downloading.Please try downloading again.");
                            return;
                        }
                        else
                        {
                            // The record is marked found before the bytes are written, and the row
                            // is updated to "Found" only after WriteAllBytes returns.
                            FileRef StorageRef = new FileRef();
                            StorageRef.downloading = false;
                            StorageRef.found = true;
                            StorageRef.StorageFileName = download.StorageFileName;
                            updateStorageFileRef(StorageRef);
                            System.IO.File.WriteAllBytes(directory, file);

                            if (popupWindow_layout != null)
                            {
                                View storedView = popupWindow_layout.FindViewWithTag(download.StorageFileName);
                                storedView.FindViewById<TextView>(Resource.Id.fileStatus).Text = "Found";
                                storedView.FindViewById<RelativeLayout>(Resource.Id.pro_rel_lay).Visibility = ViewStates.Gone;
                                storedView.FindViewById<ImageView>(Resource.Id.fileDownImg).SetBackgroundResource(Resource.Drawable.downloaded);
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        // A failure while saving shows the full exception text in an error dialog
                        // and also passes it to generalInsight.
                        reusables.ShowErrorMessage(this.Activity, "Error", ex.ToString());
                        generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
            }
            catch (Exception ex)
            {
                generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Error Method
        /// <summary>
        /// Showing Alert Message to User 
        /// when the rest was failure response..
        /// </summary>
        public void error()
        {
            // Shows the generic fetch-failure alert and hides the spinner.
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this.Activity, "Alert", "Encountered fault while fetching data. Please try again.");

        }
        /// <summary>
        /// Same as the parameterless socketError, but with a caller-supplied message, such as the
        /// download failure text above.
        /// </summary>
        public void socketError(string msg)
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this.Activity, "Alert", msg);
        }
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this.Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }
        #endregion

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Restores emailId and fromPage from the arguments bundle, which also covers a
            // fragment recreated through the empty constructor.
            if (Arguments != null)
            {
                emailId = Arguments.GetInt("emailId");
                fromPage = Arguments.GetString("fromPage");
            }
        }

        /// <summary>
        /// Returns true when the resolved path starts with the resolved base folder plus a trailing
        /// separator.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            // The trailing separator stops sibling folders from matching: with base "/data/files",
            // "/data/files2/x" does not match "/data/files/". Without a leading separator the name
            // is simply joined on, as in "/data/filesx.pdf", and does not match either.
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath resolves "." and ".." segments before the compare, and Ordinal means the
            // match is exact and case-sensitive.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }
    }
}
