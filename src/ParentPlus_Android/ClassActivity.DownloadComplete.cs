/*
 * Routes each finished service call for the class screen to UI work chosen by its ServiceTag. The
 * downloaded data is read from the shared object returned by CyteRix.cyteRix() and from static
 * fields on reusables. Many branches start the next service under a new tag, so one user action
 * can pass through several branches in turn, such as ReportCardGrades, then GradeLvlId_Reports,
 * then StudentSections, then withDrawnSections. When the data is already cached, a branch calls
 * downloadComplete directly instead. File branches choose between reopening a local copy and
 * fetching bytes, track requests in reusables.LinkedFileStatus, and write bytes to paths built by
 * FilesDirPath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Support.Design.Widget;
using VelbeTix;
using Android.Views.InputMethods;
using System.Reflection;
using Newtonsoft.Json;
using System.Net.Http;
using Android.Support.V7.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Java.IO;
using Android.Webkit;
using Android.Provider;
using ParentPlus_Android.Activities;
using Java.Util;
using ParentPlus_Android.Extensions;
using Android.Support.V4.View;
using Android.Util;
using Android.Support.V7.Widget;
using Android.Support.V4.App;
using ParentPlus_Android.Classes;
using Android.Text;
using System.Globalization;

namespace ParentPlus_Android
{
    public partial class ClassActivity : Activities.CommonActivity, iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
    {
        /// <summary>
        /// Each completed request lands here, and its tag selects exactly one branch of the if/else
        /// chain; a tag that matches no branch only gets the timer reset. Several branches create a
        /// service with a different tag and this activity, and a few call this method again
        /// directly. Together these form multi-step flows. For example, QuizdetailInfo leads to
        /// Quizname, which leads to Lessonname, which finally opens the quiz popup. A maintainer
        /// changing one branch should check which other branch produces or consumes its tag.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                // Runs before the tag is examined, so it happens for every tag, including tags
                // with no branch and branches that later throw.
                reusables.TimerReset(this);
                // After restrictions load, the screen needs marking periods and the grade level.
                // If markingReportCards is still null, the marking periods are requested first
                // under AllMarkingPeriods, whose branch calls markingPeriodSplit. Otherwise the
                // grade-level request goes out under studentGradeID, whose branch sets
                // reusables.gradevalidated and then calls InnitialsetUp.
                if (tag == ServiceTag.RestrictionPermission)
                {
                    if (Common.isReachable())
                    {
                        if (CyteRix.cyteRix().student.markingReportCards == null)
                        {
                            // The flag is set before the request is made, so it is already true
                            // when the AllMarkingPeriods result comes back.
                            ib_MP_nullFill = true;
                            CourseSevice courseService = new CourseSevice(ServiceTag.AllMarkingPeriods, this);
                            courseService.downloadAllMarkingPeriods();
                        }
                        else
                        {
                            StudentsService studentInfo = new StudentsService(ServiceTag.studentGradeID, this);
                            studentInfo.downloadGradeLevelIdByStudentId();
                        }

                    }
                    else
                    {
                        // Offline, no request is made, so no later callback will arrive to hide
                        // the spinner; it is hidden here and the network alert is shown instead.
                        this.progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }

                }
                else if (tag == ServiceTag.NotificationAlertDetailInfo)
                {
                    try
                    {
                        // NotificationAlert is true only when the detail array is non-null and has
                        // at least one entry. Otherwise the else branch just hides the spinner and
                        // no popup opens.
                        bool NotificationAlert = false;
                        if (CyteRix.cyteRix().student.NotificationAlertDetailInfo != null && CyteRix.cyteRix().student.NotificationAlertDetailInfo.Count() != 0)
                        {
                            NotificationAlert = true;
                        }
                        if (NotificationAlert)
                        {
                            // Only entries whose LinkText is neither null nor empty are kept as
                            // links. For entries A with LinkText "x", B with "" and C with null,
                            // only A is kept.
                            var detailInfo = CyteRix.cyteRix().student.NotificationAlertDetailInfo.Where(r => r.LinkText != null && r.LinkText != "").ToArray();
                            reusables.LinksInfo _linksInfo = new reusables.LinksInfo();
                            _linksInfo.ID = RowID;
                            _linksInfo.links = detailInfo;
                            // The query selects the Description of every entry whose Title is
                            // exactly "From". It is deferred, so it is evaluated when ElementAt(0)
                            // reads the first match, which becomes the from text.
                            var drtails = from r in CyteRix.cyteRix().student.NotificationAlertDetailInfo where r.Title == "From" select r.Description;
                            if (drtails != null)
                            {
                                _linksInfo.from = drtails.ElementAt(0);
                            }
                            // LinksInformation is a shared static list, created on first use. Each
                            // completed NotificationAlertDetailInfo call appends one entry
                            // carrying the current RowID, while the linksInfo field holds the
                            // entry built in this call.
                            if (reusables.LinksInformation == null)
                            {
                                reusables.LinksInformation = new List<reusables.LinksInfo>();
                            }
                            linksInfo = _linksInfo;
                            reusables.LinksInformation.Add(_linksInfo);
                            // Runs only after linksInfo and LinksInformation are set. The progress
                            // bar is not hidden on this path, unlike the empty case below.
                            openPopUpWindowDetail(0);
                        }
                        else {
                            this.progressBar.Visibility = ViewStates.Gone;
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == ServiceTag.ClassLinksInfo)
                {
                    try
                    {
                        bool check = false;

                        // A non-empty ClassLinksInfo binds the "CLSLinks" adapter, passing a
                        // one-item list holding an empty string. The mode string, not that list,
                        // is what separates this from the no-data case.
                        if (CyteRix.cyteRix().student.ClassLinksInfo != null && CyteRix.cyteRix().student.ClassLinksInfo.Count() != 0)
                        {
                            check = true;
                        }
                        if (check)
                        {

                            FilesDatalist.Adapter = new general_adapter_1(this, 0, "CLSLinks", new List<string> { "" });

                        }
                        else
                        {
                            // No-data rows use the same two-element list found throughout this
                            // method: the localized noInfo text followed by the literal "test",
                            // with mode "NO-INFO".
                            List<string> noinfo = new List<string>() { this.GetString(Resource.String.noInfo), "test" };
                            FilesDatalist.Adapter = new general_adapter_1(this, 0, "NO-INFO", noinfo);
                        }

                        // Hidden after either adapter is assigned, so the spinner goes away
                        // whether or not links exist.
                        this.progressBar.Visibility = ViewStates.Gone;

                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }

                else if (tag == ServiceTag.ClassLinksFilesInfo)
                {
                    try
                    {
                        bool check = false;

                        // Mirrors the links branch above, using mode "ClassFiles" for a non-empty
                        // file list and the shared no-data list otherwise.
                        if (CyteRix.cyteRix().student.ClassLinksFilesInfo != null && CyteRix.cyteRix().student.ClassLinksFilesInfo.Count() != 0)
                        {
                            check = true;
                        }
                        if (check)
                        {

                            FilesDatalist.Adapter = new general_adapter_1(this, 0, "ClassFiles", new List<string> { "" });

                        }
                        else
                        {
                            List<string> noinfo = new List<string>() { this.GetString(Resource.String.noInfo), "test" };
                            FilesDatalist.Adapter = new general_adapter_1(this, 0, "NO-INFO", noinfo);
                        }

                        this.progressBar.Visibility = ViewStates.Gone;

                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }

                else if (tag == ServiceTag.DownloadFilePath)
                {
                    try
                    {
                        // The user picked a class file described by SectionFileInfo. This branch
                        // does one of three things: it reports the file as not found, offers to
                        // reopen a copy already on the device, or starts a fresh download tagged
                        // SchoolFilesDownloadFile.
                        var data = CyteRix.cyteRix().student.SectionFileInfo;

                        bool check = false;

                        reusables.LinkedFilesRef item = null;
                        // LinkedFileStatus is shared static state created on first use. It holds
                        // LinkedFilesRef entries matched by StorageFileName, with downloading
                        // marking a request in flight.
                        if (reusables.LinkedFileStatus == null)
                        {
                            reusables.LinkedFileStatus = new List<reusables.LinkedFilesRef>();
                        }

                        if (data != null)
                        {
                            // check becomes true only when SectionFileInfo exists and no entry
                            // with the same StorageFileName is marked downloading. Two cases end
                            // in the final else branch, which shows "File not found": a null
                            // SectionFileInfo, and a file whose download is still marked as
                            // running.
                            item = reusables.LinkedFileStatus.Find(r => r.downloading && r.StorageFileName == data.StorageFileName);
                            if (item == null)
                            {
                                check = true;
                            }
                        }

                        if (check)
                        {
                            // A new entry is registered without setting downloading, before the
                            // existence test. The reopen path leaves it as is, while both download
                            // paths replace it with a copy marked downloading.
                            item = new reusables.LinkedFilesRef();
                            item.ID = data.ID;
                            item.StorageFileName = data.StorageFileName;
                            item.StorageFilePath = data.StorageFilePath;
                            reusables.LinkedFileStatus.Add(item);

                            progressBar.Visibility = ViewStates.Gone;

                            // The local path is the external files directory with StorageFileName
                            // appended directly, with no separator added. This matches the path
                            // FilesDirPath builds when the downloaded bytes are saved.
                            string destinationPath = this.GetExternalFilesDir(null).AbsolutePath;
                            string filename = destinationPath + data.StorageFileName;
                            
                            // When a file with that name exists, a dialog lets the user choose.
                            // The positive button opens the existing copy; the negative one
                            // deletes it and downloads again. The dialog is cancelable, so
                            // dismissing it does neither.
                            if (System.IO.File.Exists(filename))
                            {
                                Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(this);
                                alert.SetMessage("There is already a file with the same name in this device.");
                                alert.SetCancelable(true);
                                alert.SetPositiveButton("Open Existing File",
                                                          delegate (object sender, DialogClickEventArgs e)
                                                          {
                                                              // Hides the progress bar inside popupWindow_layout,
                                                              // not the activity's progressBar, then passes the
                                                              // full local path to openFile.
                                                              popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.progressBar).Visibility = ViewStates.Gone;
                                                              openFile(filename);
                                                              linkClicked = false;
                                                          });
                                alert.SetNegativeButton("Download Again", delegate (object sender, DialogClickEventArgs e)
                                {
                                    // All entries with this name are removed and item is re-added
                                    // with downloading set. This leaves a single in-flight entry,
                                    // so a second tap during the download is caught by the Find
                                    // above.
                                    reusables.LinkedFileStatus.RemoveAll(r => r.StorageFileName == data.StorageFileName);
                                    item.downloading = true;
                                    reusables.LinkedFileStatus.Add(item);
                                    // The local copy is removed through DeleteFile, called on the
                                    // directory path string, before new bytes are requested.
                                    this.GetExternalFilesDir(null).AbsolutePath.DeleteFile(data.StorageFileName);
                                    linkClicked = false;
                                    if (Common.isReachable())
                                    {
                                        // The request is tagged SchoolFilesDownloadFile, so its
                                        // bytes are handled by that branch further down, which
                                        // writes and opens them.
                                        SchoolLinksAndFilesService fileInfo = new SchoolLinksAndFilesService(ServiceTag.SchoolFilesDownloadFile, this);
                                        fileInfo.DownloadFileForLinksNFiles(data.StorageFileName, data.StorageFilePath);

                                    }
                                    else
                                    {
                                        progressBar.Visibility = ViewStates.Gone;
                                        reusables.ShowNetworkAlertMessage(this);
                                    }
                                });

                                // Show returns immediately. The lines after it run before the user
                                // picks a button, so the popup spinner and linkClicked are reset
                                // while the dialog is still open.
                                alert.Show();

                                popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.progressBar).Visibility = ViewStates.Gone;
                                linkClicked = false;
                            }
                            else
                            {
                                // No local copy exists, so the file is marked as downloading the
                                // same way the dialog's negative button does it, and then fetched.
                                reusables.LinkedFileStatus.RemoveAll(r => r.StorageFileName == data.StorageFileName);
                                item.downloading = true;
                                reusables.LinkedFileStatus.Add(item);

                                linkClicked = false;
                                if (Common.isReachable())
                                {
                                    SchoolLinksAndFilesService fileInfo = new SchoolLinksAndFilesService(ServiceTag.SchoolFilesDownloadFile, this);
                                    fileInfo.DownloadFileForLinksNFiles(data.StorageFileName, data.StorageFilePath);

                                }
                                else
                                {
                                    progressBar.Visibility = ViewStates.Gone;
                                    reusables.ShowNetworkAlertMessage(this);
                                }
                            }
                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            linkClicked = false;
                            Toast.MakeText(this, "File not found", ToastLength.Short).Show();
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }

                }

                else if (tag == ServiceTag.DownloadFilePathLesson)
                {
                    try
                    {

                        // Follows the DownloadFilePath flow for a lesson resource. ResourceName
                        // takes the role of StorageFileName, ResourceMetadata the role of the
                        // path, and the download is tagged FilesDownloadLesson.
                        var data = CyteRix.cyteRix().student.lessonDigitalResourcesFileInfo;
                        var check = false;

                        reusables.LinkedFilesRef item = null;
                        if (reusables.LinkedFileStatus == null)
                        {
                            reusables.LinkedFileStatus = new List<reusables.LinkedFilesRef>();
                        }

                        if (data != null)
                        {
                            item = reusables.LinkedFileStatus.Find(r => r.downloading && r.StorageFileName == data.ResourceName);
                            if (item == null)
                            {
                                check = true;
                            }
                        }

                        if (check)
                        {
                            item = new reusables.LinkedFilesRef();
                            item.ID = data.LessonResourceID;
                            item.StorageFileName = data.ResourceName;
                            // ResourceMetadata is stored twice on the entry, as StorageFilePath
                            // and as StorageResourceMetaData.
                            item.StorageFilePath = data.ResourceMetadata;
                            item.StorageResourceMetaData = data.ResourceMetadata;
                            reusables.LinkedFileStatus.Add(item);

                            progressBar.Visibility = ViewStates.Gone;

                            string destinationPath = this.GetExternalFilesDir(null).AbsolutePath;
                            string filename = destinationPath + data.ResourceName;
                            
                            if (System.IO.File.Exists(filename))
                            {
                                Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(this);
                                alert.SetMessage("There is already a file with the same name in this device.");
                                alert.SetCancelable(true);
                                alert.SetPositiveButton("Open Existing File",
                                                          delegate (object sender, DialogClickEventArgs e)
                                                          {
                                                              popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.progressBar).Visibility = ViewStates.Gone;

                                                              // Opening is wrapped here, so a failure shows a
                                                              // short toast instead of propagating out of the
                                                              // click handler. linkClicked is reset either way.
                                                              try
                                                              {
                                                                  openFile(filename);
                                                              }
                                                              catch (Exception innerex)
                                                              {
                                                                  Android.Widget.Toast.MakeText(this, "There is a problem in opening the file", ToastLength.Short).Show();
                                                              }
                                                              linkClicked = false;
                                                          });

                                alert.SetNegativeButton("Download Again", delegate (object sender, DialogClickEventArgs e)
                                {
                                    reusables.LinkedFileStatus.RemoveAll(r => r.StorageFileName == data.ResourceName);
                                    item.downloading = true;
                                    reusables.LinkedFileStatus.Add(item);
                                    // The delete is given ResourcePath. The new request uses
                                    // ResourceName as the file argument, ResourceDirectory as the
                                    // sub-path and the tracked name as the local name.
                                    string FileExtension = data.ResourceName;
                                    this.GetExternalFilesDir(null).AbsolutePath.DeleteFile(data.ResourcePath);
                                    linkClicked = false;

                                    string ftpsubpath = data.ResourceDirectory;
                                    if (Common.isReachable())
                                    {
                                        SchoolLinksAndFilesService fileInfo = new SchoolLinksAndFilesService(ServiceTag.FilesDownloadLesson, this);
                                        fileInfo.DownloadFileForFilesLesson(FileExtension, ftpsubpath, item.StorageFileName);

                                    }
                                    else
                                    {
                                        progressBar.Visibility = ViewStates.Gone;
                                        reusables.ShowNetworkAlertMessage(this);
                                    }
                                });

                                alert.Show();

                                popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.progressBar).Visibility = ViewStates.Gone;
                                linkClicked = false;
                            }
                            else
                            {
                                reusables.LinkedFileStatus.RemoveAll(r => r.StorageFileName == data.ResourceName);
                                item.downloading = true;
                                reusables.LinkedFileStatus.Add(item);

                                linkClicked = false;

                                // ResourceMetadata is split on '/', taking index 0 as the
                                // directory and index 1 as the file name. For
                                // "unit3/worksheet.pdf" this gives directory "unit3" and file
                                // "worksheet.pdf"; any parts after a second '/' are not used.
                                string[] strFTPPath = data.ResourceMetadata.Split('/');
                                string FTPfileName = strFTPPath[1];
                                string ftpPathDirectory = strFTPPath[0];
                                if (Common.isReachable())
                                {
                                    SchoolLinksAndFilesService fileInfo = new SchoolLinksAndFilesService(ServiceTag.FilesDownloadLesson, this);
                                    fileInfo.DownloadFileForFilesLesson(FTPfileName, ftpPathDirectory, item.StorageFileName);
                                }
                                else
                                {
                                    progressBar.Visibility = ViewStates.Gone;
                                    reusables.ShowNetworkAlertMessage(this);
                                }
                            }
                        }
                        else
                        {
                            // Reached when lessonDigitalResourcesFileInfo is null or that resource
                            // is already marked as downloading.
                            progressBar.Visibility = ViewStates.Gone;
                            linkClicked = false;
                            Android.Widget.Toast.MakeText(this, "File not found", ToastLength.Short).Show();
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }


                else if (tag == ServiceTag.SchoolFilesDownloadFileNew)
                {
                    try
                    {
                        // The bytes for SectionFileInfo arrive in SchoolFileInBytes. A null or
                        // zero-length array is treated as a failed download.
                        var DetailInfo = CyteRix.cyteRix().student.SectionFileInfo;
                        var AssignmentInbytes = CyteRix.cyteRix().student.SchoolFileInBytes;
                        linkClicked = false;
                        if (AssignmentInbytes == null || AssignmentInbytes.Length == 0)
                        {

                            RelativeLayout GetFileLayOut;
                            // The file's row in popupWindow_layout is found by its view tag, which
                            // must equal StorageFileName. Its status text and row spinner are
                            // reset so the file can be requested again.
                            GetFileLayOut = popupWindow_layout.FindViewWithTag(DetailInfo.StorageFileName) as RelativeLayout;
                            GetFileLayOut.FindViewById<TextView>(Resource.Id.processingFilestatus).Text = "yet to download";
                            GetFileLayOut.FindViewById<RelativeLayout>(Resource.Id.progressBar).Visibility = ViewStates.Gone;
                            reusables.FileRef fileInfo = new reusables.FileRef();
                            fileInfo.downloading = false;
                            fileInfo.found = false;
                            fileInfo.StorageFileName = DetailInfo.StorageFileName;
                            // updateStorageFileRef receives a FileRef for this name with found and
                            // downloading both false. socketError is then called with an error
                            // text built from the file name.
                            this.updateStorageFileRef(fileInfo);
                            string SchoolFileOnError = DetailInfo.StorageFileName + "- Encountered error while downloading.Please try downloading again.";
                            socketError(SchoolFileOnError);

                        }
                        else
                        {

                            // On success the path comes from FilesDirPath, which throws
                            // IOException if the name resolves outside the external files
                            // directory; the catch below shows that through ShowErrorMessage. The
                            // FileRef is marked found before the bytes are written. openFileNew is
                            // given only the file name, not the full path.
                            var path = FilesDirPath(this.GetExternalFilesDir(null).AbsolutePath, DetailInfo.StorageFileName);
                            reusables.FileRef fileInfo = new reusables.FileRef();
                            fileInfo.downloading = false;
                            fileInfo.found = true;
                            fileInfo.StorageFileName = DetailInfo.StorageFileName;
                            this.updateStorageFileRef(fileInfo);
                            System.IO.File.WriteAllBytes(path, AssignmentInbytes);

                            openFileNew(DetailInfo.StorageFileName);
                        }

                    }
                    catch (Exception ex)
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        reusables.ShowErrorMessage(this, "Error", ex.ToString());
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }

                }
                else if (tag == ServiceTag.SchoolFilesDownloadFile)
                {
                    try
                    {
                        // This branch receives the result of the DownloadFilePath requests above.
                        // On failure and on success alike, the file's LinkedFileStatus entries are
                        // replaced by one with downloading false, so DownloadFilePath will accept
                        // the same file again.
                        var DetailInfo = CyteRix.cyteRix().student.SectionFileInfo;
                        var AssignmentInbytes = CyteRix.cyteRix().student.SchoolFileInBytes;
                        linkClicked = false;
                        
                        if (AssignmentInbytes == null || AssignmentInbytes.Length == 0)
                        {

                            reusables.LinkedFileStatus.RemoveAll(r => r.StorageFileName == DetailInfo.StorageFileName);
                            reusables.LinkedFilesRef item = new reusables.LinkedFilesRef();
                            item.ID = DetailInfo.ID;
                            item.StorageFileName = DetailInfo.StorageFileName;
                            item.StorageFilePath = DetailInfo.StorageFilePath;
                            item.downloading = false;
                            reusables.LinkedFileStatus.Add(item);
                            // On failure only the popup spinner is hidden and socketError gets the
                            // message; no file is written.
                            popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.progressBar).Visibility = ViewStates.Gone;

                            string SchoolFileOnError = DetailInfo.StorageFileName + "- Encountered error while downloading.Please try downloading again.";
                            socketError(SchoolFileOnError);
                        }
                        else
                        {
                            var path = FilesDirPath(this.GetExternalFilesDir(null).AbsolutePath, DetailInfo.StorageFileName);
                            reusables.LinkedFileStatus.RemoveAll(r => r.StorageFileName == DetailInfo.StorageFileName);
                            reusables.LinkedFilesRef item = new reusables.LinkedFilesRef();
                            item.ID = DetailInfo.ID;
                            item.StorageFileName = DetailInfo.StorageFileName;
                            item.StorageFilePath = DetailInfo.StorageFilePath;
                            item.downloading = false;
                            reusables.LinkedFileStatus.Add(item);
                            // The bytes are written after the status update, replacing any file
                            // already at that path, and openFile receives the full path.
                            System.IO.File.WriteAllBytes(path, AssignmentInbytes);
                            openFile(path);
                        }

                    }
                    catch (Exception ex)
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        reusables.ShowErrorMessage(this, "Error", ex.ToString());

                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }

                }
                else if (tag == ServiceTag.FilesDownloadLesson)
                {
                    try
                    {
                        // This branch receives the result of the lesson requests above. The entry
                        // is rebuilt with downloading false, and updateStorageFileRef is told the
                        // file is found, before the bytes are written to the location FilesDirPath
                        // returns.
                        var DetailInfo = CyteRix.cyteRix().student.lessonDigitalResourcesFileInfo;
                        var AssignmentInbytes = CyteRix.cyteRix().student.SchoolFileInBytes;
                        linkClicked = false;


                        var path = FilesDirPath(this.GetExternalFilesDir(null).AbsolutePath, DetailInfo.ResourceName);

                        reusables.LinkedFilesRef item = new reusables.LinkedFilesRef();
                        item.ID = DetailInfo.LessonResourceID;
                        item.StorageFileName = DetailInfo.ResourceName;
                        item.StorageFilePath = DetailInfo.ResourceMetadata;
                        item.downloading = false;
                        var existingfile = new reusables.FileRef();
                        existingfile.downloading = false;
                        existingfile.found = true;
                        existingfile.StorageFileName = item.StorageFileName;
                        this.updateStorageFileRef(existingfile);
                        // RemoveAll is called on reusables.LinkedFileStatus directly, so the list
                        // must already exist here. The DownloadFilePathLesson branch creates it
                        // before any lesson request is sent.
                        reusables.LinkedFileStatus.RemoveAll(r => r.StorageFileName == DetailInfo.ResourceName);
                        reusables.LinkedFileStatus.Add(item);

                        System.IO.File.WriteAllBytes(path, AssignmentInbytes);
                        // The extension is the text after the last '.', lower-cased.
                        // "/files/notes.RTF" gives "rtf" and goes to the web view, while
                        // "/files/notes.pdf" goes to openFile. A path with no '.' yields the whole
                        // path, which does not match.
                        if (path.Substring(path.LastIndexOf(".") + 1).ToLower().Equals("rtf"))
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            RelativeLayout re_layout = (RelativeLayout)((LayoutInflater)this.GetSystemService(Android.Content.Context.LayoutInflaterService)).Inflate(Resource.Layout.progress_bar_dlg, null);
                            popupWindow_layout = re_layout;
                            var webViewDetail = re_layout.FindViewById<WebView>(Resource.Id.smdWebView);
                            webViewDetail.Settings.JavaScriptEnabled = true;
                            webViewDetail.Settings.AllowFileAccess = true;
                            webViewDetail.LoadUrl("file://" + path);
                            new PopupWindow(re_layout, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, true).ShowAtLocation(re_layout, GravityFlags.Center, 0, 0);
                        }
                        else {
                            openFile(path);
                        }

                    }
                    catch (Exception ex)
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        reusables.ShowErrorMessage(this, "Error", ex.ToString());

                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }

                else if (tag == ServiceTag.HomeworkDetailInfo)
                {
                    try
                    {
                        // The fetched detail replaces the entry at HWPos in
                        // stdntHWDetailsInformation before the popup opens at that index. A null
                        // detail leaves the existing entry to be shown unchanged.
                        if (CyteRix.cyteRix().student.HomeworkDetailInfo != null)
                        {
                            CyteRix.cyteRix().student.stdntHWDetailsInformation[HWPos] = CyteRix.cyteRix().student.HomeworkDetailInfo;
                        }
                        openPopUpWindowDetail(HWPos);
                        progressBar.Visibility = ViewStates.Gone;
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }

                else if (tag == ServiceTag.HomeworkDetailInfoLesson) {
                    try
                    {
                        // The lesson variant opens the popup at HWPos without copying any detail
                        // first.
                        openPopUpWindowDetail(HWPos);
                        progressBar.Visibility = ViewStates.Gone;
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }

                else if (tag == ServiceTag.QuizdetailInfo)
                {

                    try
                    {
                        // First step of the quiz chain: with quiz details present, the quiz name
                        // is requested under Quizname using the QuizID. If LessonQuizDetailInfo is
                        // null, nothing follows and the progress bar is left as it is.
                        if (CyteRix.cyteRix().student.LessonQuizDetailInfo != null)
                        {
                            if (Common.isReachable())
                            {
                                CourseSevice courseService = new CourseSevice(ServiceTag.Quizname, this);
                                courseService.getQuizName(CyteRix.cyteRix().student.LessonQuizDetailInfo.QuizID);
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
                else if (tag == ServiceTag.Quizname)
                {
                    try
                    {
                        // Second step: the lesson name is requested under Lessonname using
                        // LessonQuizMasterInfo.LessonID.
                        if (Common.isReachable())
                        {
                            CourseSevice courseService = new CourseSevice(ServiceTag.Lessonname, this);
                            courseService.getLessonName(CyteRix.cyteRix().student.LessonQuizMasterInfo.LessonID);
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
                else if (tag == ServiceTag.Lessonname)
                {
                    // Final step of the quiz chain: once the lesson name result arrives, the
                    // spinner is hidden and the quiz popup opens.
                    progressBar.Visibility = ViewStates.Gone;
                    openQuizPopUpWindowLesson();
                }
                else if (tag == ServiceTag.SKSTdetailInfo)
                {
                    // Opens the SKST popup at SKPos, then hides the spinner.
                    openSKSTPopUpWindowLesson(SKPos);
                    progressBar.Visibility = ViewStates.Gone;
                }


                else if (tag == ServiceTag.ClassesLinksFolderInfo)
                {
                    // Both folder tags are handled by populateFolders, so links folders and all
                    // folders are rendered by the same routine.
                    populateFolders();
                }
                else if (tag == ServiceTag.ClassesAllFolderInfo)
                {
                    populateFolders();
                }
                else if (tag == ServiceTag.studentGradeID)
                {
                    // Sets reusables.gradevalidated. The result is "pass" only when portalSpecInfo
                    // has a GRADE_LEVEL entry in the SCORES_TAB subgroup whose value lists the
                    // student's grade-level id. A missing list or a missing entry gives "fail".
                    if (CyteRix.cyteRix().portalSpecInfo != null)
                    {

                        PortalSpecificationInfo[] portalInfo = CyteRix.cyteRix().portalSpecInfo.Where(r => r.SpecificationDescription == "GRADE_LEVEL" && r.SpecificationSubGroup == "SCORES_TAB").ToArray();
                        if (portalInfo.Count() > 0)
                        {
                            // Wrapping both sides in commas turns Contains into an exact
                            // list-member test. The value "9,10,11" becomes ",9,10,11,", and grade
                            // 1 becomes ",1,", which is not found. A plain Contains("1") on
                            // "9,10,11" would match inside "10".
                            string str = "," + portalInfo[0].SpecificationValue + ",";
                            string grade = "," + CyteRix.cyteRix().student.studentGrdLvlID.ToString() + ",";
                            if (!str.Contains(grade))
                            {
                                reusables.gradevalidated = "fail";
                            }
                            else
                            {
                                reusables.gradevalidated = "pass";
                            }
                        }
                        else
                        {
                            reusables.gradevalidated = "fail";
                        }
                    }
                    else
                    {
                        reusables.gradevalidated = "fail";
                    }
                    // Called on each path through this branch after gradevalidated has been set to
                    // "pass" or "fail".
                    InnitialsetUp();
                }
                else if (tag == ServiceTag.rotations)
                {
                    try
                    {


                        bool ifnoinfo = true;


                        // When rotation info exists, the first RotationNumber becomes the current
                        // rotation, and a spinner of rotation headings replaces the list. When
                        // none exists, the schedule for rotation 1 is fetched directly.
                        if (CyteRix.cyteRix().ScheduleRotationinfo != null && CyteRix.cyteRix().ScheduleRotationinfo.Count() > 0)
                        {
                            ifnoinfo = false;
                            reusables.schedule_rotation = CyteRix.cyteRix().ScheduleRotationinfo[0].RotationNumber;


                            datalist.Visibility = ViewStates.Gone;
                            scoresSpinner.Visibility = ViewStates.Visible;
                            sectionBlock.Visibility = ViewStates.Gone;
                            courseIds.Visibility = ViewStates.Gone;
                            rotationBlock.Visibility = ViewStates.Visible;

                            // Spinner items follow ScheduleRotationinfo order, so a selected
                            // position indexes straight back into that array.
                            rotationspinner = scoresSpinner.FindViewById<Spinner>(Resource.Id.scoreSpinner);
                            var listrotations = CyteRix.cyteRix().ScheduleRotationinfo.Select(p => p.Heading).ToList();
                            var rotationadapter = new ArrayAdapter<string>(this, Resource.Layout.spinnerTextStyle_black, listrotations);
                            rotationadapter.SetDropDownViewResource(Resource.Layout.spinnerTextStyle_black);
                            rotationspinner.Adapter = rotationadapter;
                            // Selecting position pos stores
                            // ScheduleRotationinfo[pos].RotationNumber and requests that
                            // rotation's schedule under the schedules tag.
                            rotationspinner.ItemSelected += (object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e) =>
                            {
                                progressBar.Visibility = ViewStates.Visible;
                                Spinner spinner = (Spinner)sender;
                                int pos = spinner.SelectedItemPosition;
                                reusables.schedule_rotation = CyteRix.cyteRix().ScheduleRotationinfo[pos].RotationNumber;
                                if (Common.isReachable())
                                {
                                    CourseSevice courseattendance = new CourseSevice(ServiceTag.schedules, this);
                                    courseattendance.downloadStudentSchedule(reusables.schedule_rotation);

                                }
                                else
                                {
                                    progressBar.Visibility = ViewStates.Gone;
                                    reusables.ShowNetworkAlertMessage(this);
                                }
                            };
                            ScrollSections.SetSelection(0);

                        }
                        if (ifnoinfo)
                        {
                            if (Common.isReachable())
                            {
                                CourseSevice courseattendance = new CourseSevice(ServiceTag.schedules, this);
                                //Calling 1 by default as i want to show by default value as one
                                courseattendance.downloadStudentSchedule(1);
                            }
                            else
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(this);
                            }

                        }

                    }
                    catch (System.Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }

                }
                else if (tag == ServiceTag.RecentScores)
                {
                    try
                    {
                        // ifnoinfo starts true and is cleared when studentDBInfo or its
                        // StudentRecentScore is null. A false value selects the no-data adapter;
                        // true selects the "recentscores" adapter.
                        bool ifnoinfo = true;
                        if (CyteRix.cyteRix().student.studentDBInfo == null)
                        {
                            ifnoinfo = false;
                        }
                        else if (CyteRix.cyteRix().student.studentDBInfo.StudentRecentScore == null)
                        {
                            ifnoinfo = false;
                        }
                        if (!ifnoinfo)
                        {
                            List<string> noinfo = new List<string>() { this.GetString(Resource.String.noInfo), "test" };
                            datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", noinfo);
                        }
                        else
                        {

                            datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "recentscores", DisplineDetail);
                        }
                        progressBar.Visibility = ViewStates.Gone;


                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == ServiceTag.StudentProgressMarkingPeriod)
                {
                    try
                    {

                        // Uses the same flag pattern, treating a null or empty markingPeriods
                        // array as no data.
                        bool ifnoinfo = true;
                        if (CyteRix.cyteRix().student.markingPeriods == null)
                        {
                            ifnoinfo = false;
                        }
                        else if (CyteRix.cyteRix().student.markingPeriods.Length == 0)
                        {
                            ifnoinfo = false;
                        }
                        if (!ifnoinfo)
                        {
                            List<string> noinfo = new List<string>() { this.GetString(Resource.String.noInfo), "test" };
                            datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", noinfo);
                        }
                        else
                        {
                            // listswap(4) and MpscrollBtns(0) run before the "progress" adapter is
                            // set; the same pair comes before several score and report-card
                            // adapters below.
                            listswap(4);
                            MpscrollBtns(0);
                            datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "progress", DisplineDetail);
                        }
                        progressBar.Visibility = ViewStates.Gone;

                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == ServiceTag.SaveHomeWork)
                {
                    progressBar.Visibility = ViewStates.Gone;

                }
                else if (tag == ServiceTag.QuizInfo)
                {
                    try
                    {
                        // QuizInfo and StudentHWInfo pass a fixed list of an empty string and
                        // "test"; the adapter mode decides which rows appear.
                        List<string> noinfo = new List<string>() { "", "test" };
                        datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "CLSQuizzes", noinfo);


                        progressBar.Visibility = ViewStates.Gone;


                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }
                }
                else if (tag == ServiceTag.StudentHWInfo)
                {
                    try
                    {
                        List<string> noinfo = new List<string>() { "", "test" };
                        datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "CLSHW", noinfo);


                        progressBar.Visibility = ViewStates.Gone;
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }

                }
                else if (tag == ServiceTag.Classes)
                {
                    try
                    {
                        List<string> noinfo = new List<string>() { "", "test" };
                        // The adapter mode comes from current_tag, so whichever class tab last set
                        // that field decides the rows.
                        datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, current_tag, noinfo);
                        progressBar.Visibility = ViewStates.Gone;
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == ServiceTag.GradeLvlId_scores || tag == ServiceTag.GradeLvlId_Reports)
                {

                    try
                    {
                        // spec defaults to GRADES_TAB and switches to SCORES_TAB for the scores
                        // tag. With no matching specification the wrapped string is ",,", which
                        // never contains ",id,", so the tab falls to the no-data view.
                        string spec = "GRADES_TAB";
                        if (tag == ServiceTag.GradeLvlId_scores)
                        {
                            spec = "SCORES_TAB";
                        }
                        PortalSpecificationInfo[] portalInfo = CyteRix.cyteRix().portalSpecInfo.Where(r => r.SpecificationDescription == "GRADE_LEVEL" && r.SpecificationSubGroup == spec).ToArray();
                        string str = "," + (portalInfo.Length > 0 ? portalInfo[0].SpecificationValue : "") + ",";


                        string grade = "," + CyteRix.cyteRix().student.studentGrdLvlID.ToString() + ",";
                        if (!str.Contains(grade))
                        {

                            tabPref(3);
                            List<string> noinfo = new List<string>() { this.GetString(Resource.String.noInfo), "test" };
                            datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", noinfo);
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            // When the grade is allowed, sections are fetched under
                            // StudentSections if not cached. If they are cached, the
                            // StudentSections branch is entered directly by recursion and no
                            // request is made.
                            if (CyteRix.cyteRix().student.sections == null)
                            {
                                if (Common.isReachable())
                                {
                                    CourseSevice courseService = new CourseSevice(ServiceTag.StudentSections, this);
                                    courseService.downloadStudentSections();
                                }
                                else
                                {
                                    progressBar.Visibility = ViewStates.Gone;
                                    reusables.ShowNetworkAlertMessage(this);
                                }
                            }
                            else
                            {
                                downloadComplete(ServiceTag.StudentSections);
                            }

                        }

                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == ServiceTag.schedules)
                {
                    try
                    {
                        // The day buttons are rebuilt from headingInfo. RemoveAllViews runs first,
                        // so repeated results do not stack duplicate buttons in the RadioGroup.
                        listswap(3);

                        sectionBlock.Visibility = ViewStates.Gone;
                        RadioGroup toggleButtonGroup = (RadioGroup)FindViewById(Resource.Id.schd_radiogp);
                        HorizontalScrollView rbHori = FindViewById<HorizontalScrollView>(Resource.Id.rb_hori);
                        rbHori.SetBackgroundResource(Resource.Drawable.ic_settings_attendance);
                        rbHori.SetPadding(5, 5, 5, 5);
                        scheduleLayout.SetPadding(15, 10, 10, 15);
                        toggleButtonGroup.RemoveAllViews();

                        #region Weekdays Names
                        if (CyteRix.cyteRix().student.headingInfo != null && CyteRix.cyteRix().student.headingInfo.Count() > 0)
                        {
                            var dataS = CyteRix.cyteRix().student.headingInfo;

                            bool date_status = false;
                            int i = 0;
                            // Button width divides the screen width in pixels, minus 50, evenly
                            // across the day headings. A 1080-pixel screen with 7 headings gives
                            // 1030 / 7 = 147.14, which Convert.ToInt32 rounds to 147.
                            DisplayMetrics displayMetrics = this.Resources.DisplayMetrics;
                            int width = displayMetrics.WidthPixels;
                            int screenWidthInDP = ConvertPixelsToDp(displayMetrics.WidthPixels);
                            float widthInDp_sc = width - 50;
                            float width_item = 0;
                            width_item = widthInDp_sc / (dataS.Count());
                            foreach (var item in dataS)
                            {
                                var RowBtn = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.scrollview_horizontal_list, null);
                                RadioButton rb = (RadioButton)RowBtn.FindViewById(Resource.Id.schd_btn);
                                Android.Widget.RadioGroup.LayoutParams layoutParams = new Android.Widget.RadioGroup.LayoutParams(Convert.ToInt32(width_item), Android.Widget.RadioGroup.LayoutParams.MatchParent);
                                rb.LayoutParameters = layoutParams;
                                if (item.DayHeading.Trim().Length > 0)
                                {
                                    rb.Text = item.DayHeading;
                                }
                                else
                                {
                                    //if empty the name of the day, then put 3 dots in its place.
                                    rb.Text = "...";
                                }
                                rb.Tag = item.DayNumber; //id = day no. say day1 =1, day2=2 etc.
                                // Ids 1000, 1001 and so on give each button in the group its own
                                // id.
                                rb.Id = 1000 + i;
                                // Tapping a day closes the drawer if it is open, scrolls the
                                // strip, and rebuilds scd_list for the DayNumber stored in the
                                // button's Tag.
                                rb.Click += (sender, e) =>
                                {
                                    progressBar.Visibility = ViewStates.Visible;
                                    reusables.TimerReset(this);
                                    if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                                    {
                                        nav_drawer.CloseDrawers();
                                    }
                                    RadioButton sw = (RadioButton)sender;
                                    // The scroll target centres the tapped button. With Left 600,
                                    // Width 150 and screen_widthinDP 360, scr = 600 - 180 + 75 =
                                    // 495.
                                    int scr = ((sw.Left) - (screen_widthinDP / 2)) + (sw.Width / 2);
                                    rbHori.ScrollTo(scr, 0);
                                    int day = (int)sw.Tag; //=id above, day no frm servr.

                                    sw.Checked = true;
                                    listswap(3);
                                    scd_list.Adapter = new general_adapter_1(this, day, "schedule", DisplineDetail);
                                    progressBar.Visibility = ViewStates.Gone;

                                };
                                // DayOfWeek gives Sunday as 0, Monday as 1, and so on. A heading
                                // whose DayNumber equals today's value is checked and its schedule
                                // loaded; on a Sunday the first heading is used instead.
                                if (dataS[i].DayNumber == (int)DateTime.Now.DayOfWeek || (i == 0 && DateTime.Now.DayOfWeek == DayOfWeek.Sunday))
                                {
                                    rb.Checked = true;//check the button with current day number, & show the schedule with day nu.
                                    scd_list.Adapter = new general_adapter_1(this, dataS[i].DayNumber, "schedule", DisplineDetail);
                                    date_status = true;
                                }
                                else if (i == 0)
                                {// check  the radio btn.
                                    // Otherwise the first button starts checked. If no heading
                                    // matched today, the fallback below loads the first heading's
                                    // schedule.
                                    rb.Checked = true;
                                }
                                toggleButtonGroup.AddView(rb, i);

                                i++;
                            };
                            if (!date_status)
                            {
                                scd_list.Adapter = new general_adapter_1(this, dataS[0].DayNumber, "schedule", DisplineDetail);
                            }
                        }
                        else
                        {
                            List<string> noinfo = new List<string>() { this.GetString(Resource.String.noInfo), "test" };
                            scd_list.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", noinfo);
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        #endregion
                        progressBar.Visibility = ViewStates.Gone;

                    }
                    catch (Exception ex)
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }

                }
                else if (tag == ServiceTag.Permissions)
                {
                    // Switches to the permission tab by passing the tg_permission radio button
                    // from the activity layout to tabchange.
                    RadioButton tg_permission = FindViewById<RadioButton>(Resource.Id.tg_permission);
                    tabchange(tg_permission);

                    progressBar.Visibility = ViewStates.Gone;

                }
                else if (tag == ServiceTag.PeriodAttendance)
                {

                    try
                    {

                        // In the class period-attendance tab (current_tag "CLSPATT"), the adapter
                        // gets the selected section id and its DDcourse entry. In any other tab it
                        // is built with -1 and "ATTperiod". A null periodAttendance leaves the
                        // list adapter unchanged.
                        listswap(2);
                        Exp_list.Visibility = ViewStates.Visible;
                        if (CyteRix.cyteRix().student.periodAttendance == null)
                        { }
                        else {
                            if (current_tag == "CLSPATT")
                            {
                                Exp_list.SetAdapter(new ExpendListAdapter(this, section_list[sectionPos], "periodATT", DDcourse[sectionPos]));
                            }
                            else
                            {
                                Exp_list.SetAdapter(new ExpendListAdapter(this, -1, "ATTperiod"));
                            }
                        }
                        progressBar.Visibility = ViewStates.Gone;

                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }

                }
                else if (tag == ServiceTag.Demogrphics)
                {

                    try
                    {
                        tabName.Text = "Demographics";
                        // The nac_radiogp scroller and the "demographics" adapter appear only when
                        // StudentDemographics is loaded. The list handed to the adapter is the
                        // no-data pair, while the mode string selects demographics rows.
                        if (CyteRix.cyteRix().student.StudentDemographics != null)
                        {
                            listswap(1);
                            RadioGroup scroller = (RadioGroup)FindViewById(Resource.Id.nac_radiogp);
                            scroller.Visibility = ViewStates.Visible;
                            List<string> nodemo = new List<string>() { this.GetString(Resource.String.noInfo), "test" };
                            datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "demographics", nodemo);
                        }
                        progressBar.Visibility = ViewStates.Gone;
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }

                }
                else if (tag == ServiceTag.StudentAttendance)
                {

                    try
                    {
                        if (CyteRix.cyteRix().student.attendance != null)
                        {
                            listswap(2);

                            // Daily attendance is grouped by AttendanceDescription into the shared
                            // reusables.dailyattendance, each group holding its name, records and
                            // count. Three "Absent" records and one "Tardy" record give two
                            // groups, with counts 3 and 1.
                            reusables.dailyattendance = (from test in CyteRix.cyteRix().student.attendance.AttendanceList
                                                         group test by test.AttendanceDescription
                                                         into grp
                                                         select new reusables.dailyATTSplit
                                                         {
                                                             AttendanceName = grp.Key,
                                                             AttendanceList = grp.ToList(),
                                                             AttendanceCount = grp.Count()
                                                         }
                                                             ).ToList();

                            Exp_list.SetAdapter(new ExpendListAdapter(this, reusables.lastSeenStu, "dailyATT"));
                        }

                        progressBar.Visibility = ViewStates.Gone;
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }
                }
                else if (tag == ServiceTag.Disciplines)
                {

                    try
                    {
                        listswap(1);
                        // Binds the list with DisplineDetail as it currently stands; that field is
                        // rebuilt by the DisciplineDetail branch.
                        datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "discipline", DisplineDetail);
                        progressBar.Visibility = ViewStates.Gone;
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }
                }
                else if (tag == ServiceTag.DisciplineDetail)
                {
                    try
                    {
                        // Flattens dicsiplineDetainInfo into DisplineDetail as header strings,
                        // each followed by its items, in this order: Action, Infractions,
                        // Teachers, Place, Comments, Served, Follow-up Date. Empty sections add
                        // nothing. Two actions and one teacher give "Action", two
                        // date-and-description rows, "Teachers" and one name.
                        if (CyteRix.cyteRix().student.dicsiplineDetainInfo != null)
                        {

                            listswap(1);
                            datalist.Adapter = null;
                            DisplineDetail = new List<string>();
                            var data = CyteRix.cyteRix().student.dicsiplineDetainInfo;
                            if (data.Actions != null && data.Actions.Length != 0)
                            {
                                var Actions = data.Actions;
                                DisplineDetail.Add("Action");
                                foreach (var actiondata in Actions)
                                {
                                    string dateadded = "";
                                    // Action dates use the default DateTime string with '/'
                                    // replaced by '-'. An action without a date adds a row made of
                                    // a leading space and its description.
                                    System.Nullable<System.DateTime> value = actiondata.Date;
                                    if (value.HasValue)
                                    {
                                        value = actiondata.Date;
                                        dateadded = value.ToString();
                                        dateadded = dateadded.Replace("/", "-");
                                    }
                                    DisplineDetail.Add(dateadded + " " + actiondata.Description);
                                }
                            }

                            if (data.Infractions != null && data.Infractions.Length != 0)
                            {
                                var Infractions = data.Infractions;
                                DisplineDetail.Add("Infractions");
                                foreach (var Infractionsdata in Infractions)
                                {
                                    DisplineDetail.Add(Infractionsdata);
                                }
                            }

                            if (data.Teacher != null && data.Teacher.Length != 0)
                            {
                                var Teacher = data.Teacher;
                                DisplineDetail.Add("Teachers");
                                foreach (var Teacherdata in Teacher)
                                {
                                    DisplineDetail.Add(Teacherdata);
                                }
                            }

                            if (data.Place != null && data.Place.Length != 0)
                            {
                                var Place = data.Place;
                                DisplineDetail.Add("Place");
                                foreach (var Placedata in Place)
                                {
                                    DisplineDetail.Add(Placedata);
                                }
                            }

                            // Comments is a single string, so it adds one row under its header
                            // rather than one row per item.
                            if (data.Comments != null && data.Comments.Length > 0)
                            {
                                var Comments = data.Comments;
                                DisplineDetail.Add("Comments");
                                DisplineDetail.Add(Comments);
                            }

                            if (data.Served != null && data.Served.Length != 0)
                            {
                                DisplineDetail.Add("Served");
                                foreach (var Serveddata in data.Served)
                                {
                                    string dateadded = "";
                                    System.Nullable<System.DateTime> value = Serveddata.Date;
                                    if (value.HasValue)
                                    {
                                        value = Serveddata.Date;
                                        dateadded = value.ToString();
                                        dateadded = dateadded.Replace("/", "-");
                                    }
                                    DisplineDetail.Add(dateadded + " " + Serveddata.Description);
                                }
                            }

                            // The follow-up date is added only when FollowUpDateSpecified is set,
                            // its string form passes the Contains test, and the year part is not
                            // "1900". The invariant "M/d/yyyy" format guarantees that splitting on
                            // '/' puts the year at index 2, whatever the device culture.
                            if (CyteRix.cyteRix().student.dicsiplineDetainInfo.FollowUpDateSpecified)
                            {
                                if (CyteRix.cyteRix().student.dicsiplineDetainInfo.FollowUpDate.ToString().Length != 0 && !CyteRix.cyteRix().student.dicsiplineDetainInfo.FollowUpDate.ToString().Contains("01/01/1900"))
                                {
                                    System.Nullable<System.DateTime> dt = CyteRix.cyteRix().student.dicsiplineDetainInfo.FollowUpDate;
                                    string date = dt.GetValueOrDefault().ToString("M/d/yyyy", CultureInfo.InvariantCulture);
                                    var fulday = date.Split('/');
                                    if (fulday[2] != "1900")
                                    {
                                        DisplineDetail.Add("Follow-up Date");
                                        DisplineDetail.Add(dt.ToString());
                                    }
                                }
                            }

                            // The adapter is cleared and rebuilt with disp_detail_index, so the
                            // list is redrawn from the new DisplineDetail.
                            datalist.Adapter = null;
                            datalist.Adapter = new general_adapter_1(this, disp_detail_index, "disciplinedetail", DisplineDetail);
                        }
                        progressBar.Visibility = ViewStates.Gone;
                    }
                    catch (System.Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                        // socketError is called after logging, so a failure in this branch also
                        // goes through that error path.
                        socketError();

                    }

                }
                else if (tag == ServiceTag.StudentSections)
                {
                    try
                    {

                        // With the withdrawn-course permissions on, withdrawn courses are fetched
                        // or, if cached, handled at once by the withDrawnSections branch.
                        // Otherwise the regular sections alone decide between populateSections and
                        // the no-data view.
                        if (checkInnerPermissions("SHOW_WITHDRWAN_COURSE_TO_PARENTS_AND_STUDENTS", "SHOW_WITHDRWAN_COURSE"))
                        {
                            var withdrawnSections = CyteRix.cyteRix().student.withdrawnCourses;
                            if (withdrawnSections == null)
                            {
                                if (Common.isReachable())
                                {
                                    CourseSevice withdrawn_services = new CourseSevice(ServiceTag.withDrawnSections, this);
                                    withdrawn_services.downloadWithdrawnCourses();
                                }
                                else
                                {
                                    progressBar.Visibility = ViewStates.Gone;
                                    reusables.ShowNetworkAlertMessage(this);
                                }
                            }
                            else {
                                downloadComplete(ServiceTag.withDrawnSections);
                            }
                        }
                        else
                        {
                            int cot = 0;
                            if (CyteRix.cyteRix().student.sections != null)
                            {
                                cot = CyteRix.cyteRix().student.sections.Length;
                            }
                            if (cot == 0)
                            {
                                tabPref(3);
                                List<string> noinfo = new List<string>() { this.GetString(Resource.String.noInfo), "test" };
                                datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", noinfo);
                                progressBar.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                // Any withdrawn-course list cached earlier is cleared on the
                                // shared student before populateSections runs without the
                                // permission.
                                CyteRix.cyteRix().student.withdrawnCourses = null;
                                populateSections();

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }
                }
                else if (tag == ServiceTag.withDrawnSections)
                {
                    try
                    {
                        // Either a non-empty sections array or a non-empty withdrawnCourses array
                        // is enough to populate. Only when both are null or empty does the no-data
                        // view appear.
                        bool check = false;
                        if (CyteRix.cyteRix().student.sections != null)
                        {
                            if (CyteRix.cyteRix().student.sections.Length != 0)
                            {
                                check = true;
                            }
                        }

                        if (CyteRix.cyteRix().student.withdrawnCourses != null)
                        {
                            if (CyteRix.cyteRix().student.withdrawnCourses.Length != 0)
                            {
                                check = true;
                            }
                        }

                        if (check)
                        {
                            populateSections();

                        }
                        else
                        {
                            tabPref(3);
                            List<string> noinfo = new List<string>() { this.GetString(Resource.String.noInfo), "test" };
                            datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", noinfo);
                            progressBar.Visibility = ViewStates.Gone;
                        }

                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }
                }
                else if (tag == ServiceTag.StudentSectionsForLesson && sectionServiceCall)
                {
                    // Runs only while sectionServiceCall is true. With the flag false, no later
                    // condition matches this tag, so the result is ignored.
                    populateSectionsLesson();
                }
                else if (tag == ServiceTag.UnitAndLessonPlanName && unitServiceCall)
                {
                    // Guarded by unitServiceCall in the same way. A non-empty unit and lesson plan
                    // list scrolls the unit buttons to reusables.currentUnitId. An empty one hides
                    // the other lists and shows "No data to display." with both scroll arrows
                    // invisible.
                    try
                    {
                        progressBar.Visibility = ViewStates.Gone;

                        if (CyteRix.cyteRix().student.unitAndLessonPlanNameInfo.Length != 0)
                        {
                            LUnitsscrollBtns(reusables.currentUnitId);
                        }
                        else
                        {
                            Exp_list.Visibility = ViewStates.Gone;
                            Exp_ProgressReport.Visibility = ViewStates.Gone;
                            listwithheading.Visibility = ViewStates.Visible;
                            scd_list.Visibility = ViewStates.Gone;

                            fileslayout.Visibility = ViewStates.Gone;
                            View hide_snippet = listwithheading.FindViewById(Resource.Id.swipe_layout);
                            listwithheading.FindViewById(Resource.Id.blankviewbefore).Visibility = ViewStates.Visible;
                            hide_snippet.Visibility = ViewStates.Gone;
                            currentLUnitsHeadtext.Text = "No data to display.";
                            listwithheading.FindViewById<ImageView>(Resource.Id.leftscroll).Visibility = ViewStates.Invisible;
                            listwithheading.FindViewById<ImageView>(Resource.Id.rightscroll).Visibility = ViewStates.Invisible;
                            datalist.Adapter = new lessonplandetailadapter(this, "NO-INFO");

                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }

                }
                else if (tag == ServiceTag.LessonDetail)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    PopulateLessonPlanDetail();
                }
                else if (tag == ServiceTag.LessonActivity)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    lesson_Summary.Visibility = ViewStates.Gone;
                    lessondetail_list.Visibility = ViewStates.Visible;
                    // LessonActivity, LessonDigRes and LessonSKST each hide the summary, show
                    // lessondetail_list, and choose the matching lessonplandetailadapter mode, or
                    // "NO-INFO" for an empty array. LessonActivity has no try of its own, so an
                    // exception there is handled by the outer catch.
                    if (CyteRix.cyteRix().student.lessonActivityInfo.Length != 0)
                    {
                        lessondetail_list.Adapter = new lessonplandetailadapter(this, "LessonActivity");
                    }
                    else
                    {
                        lessondetail_list.Adapter = new lessonplandetailadapter(this, "NO-INFO");
                    }

                }
                else if (tag == ServiceTag.LessonDigRes)
                {
                    try
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        lesson_Summary.Visibility = ViewStates.Gone;
                        lessondetail_list.Visibility = ViewStates.Visible;

                        if (CyteRix.cyteRix().student.lessonDigitalResourcesInfo.Length != 0)
                        {
                            lessondetail_list.Adapter = new lessonplandetailadapter(this, "LessonDigRes");
                        }
                        else
                        {
                            lessondetail_list.Adapter = new lessonplandetailadapter(this, "NO-INFO");
                        }

                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }
                }
                else if (tag == ServiceTag.LessonSKST)
                {
                    try
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        lesson_Summary.Visibility = ViewStates.Gone;
                        lessondetail_list.Visibility = ViewStates.Visible;

                        if (CyteRix.cyteRix().student.lessonStandardsInfo.Length != 0)
                        {
                            lessondetail_list.Adapter = new lessonplandetailadapter(this, "LessonSKST");
                        }
                        else
                        {
                            lessondetail_list.Adapter = new lessonplandetailadapter(this, "NO-INFO");
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }
                }
                else if (tag == ServiceTag.StudentProgress)
                {

                    try
                    {
                        // Acts only when current_tag is "scoreProgress". For any other tag nothing
                        // changes, not even the progress bar.
                        if (current_tag == "scoreProgress")
                        {
                            if (CyteRix.cyteRix().student.markingPeriods == null || CyteRix.cyteRix().student.markingPeriods.Length == 0)
                            {
                                List<string> noinfo = new List<string>() { this.GetString(Resource.String.noInfo), "test" };
                                datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", noinfo);
                            }
                            else
                            {
                                var MyList = CyteRix.cyteRix().student.studentProgressSummary.ToList();
                                // Moves the summary for the current year's marking period to the
                                // front; markingPeriods[CurrentYearMpId] supplies the id. If it
                                // sits at index 2 of [a, b, c, d], the list becomes [c, a, b, d].
                                // Index 0 needs no move, and -1 (not found) leaves the order
                                // unchanged. The reordered array is stored back on the shared
                                // student.
                                int position = MyList.FindIndex(r => r.MarkingPeriodId == CyteRix.cyteRix().student.markingPeriods[reusables.CurrentYearMpId].MarkingPeriodId);

                                if (position > 0)//if its in the middle, move to front,
                                {
                                    StudentProgress item = MyList.ElementAt(position);
                                    MyList.RemoveAt(position);
                                    MyList.Insert(0, item);
                                    CyteRix.cyteRix().student.studentProgressSummary = MyList.ToArray();
                                }
                                datalist.Adapter = new general_adapter_1(this, 0, "scoreProgress");
                            }

                            progressBar.Visibility = ViewStates.Gone;
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }
                }
                else if (tag == ServiceTag.AllMarkingPeriods)
                {
                    // Every AllMarkingPeriods result, including those requested by the
                    // RestrictionPermission and StudentGPA branches, goes to markingPeriodSplit.
                    markingPeriodSplit();
                }

                else if (tag == ServiceTag.ScoreCategoryAverage)
                {
                    try
                    {
                        if (CyteRix.cyteRix().student.markingPeriods == null || CyteRix.cyteRix().student.markingPeriods.Length == 0)
                        {
                            List<string> noinfo = new List<string> { this.GetString(Resource.String.noInfo), "test" };
                            datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", noinfo);
                        }
                        else
                        {
                            // Only the CatAvg tab filters ScoresCategoryAverageInfo down to
                            // reusables.currentMPId, storing the result in
                            // ScoresCategoryAverageInfoMPbase before binding.
                            if (current_tag == "CatAvg")
                            {
                                listswap(4);
                                ScoresCategoryAverageInfo[] infoofthecurrentmp = CyteRix.cyteRix().student.ScoresCategoryAverageInfo;//the data of all the mps.
                                CyteRix.cyteRix().student.ScoresCategoryAverageInfoMPbase = CatInfoOnMarkingPeriodId(infoofthecurrentmp, reusables.currentMPId);
                                datalist.Adapter = new general_adapter_1(this, 0, "CatAvg");

                            }
                        }

                        progressBar.Visibility = ViewStates.Gone;
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }
                }
                else if (tag == ServiceTag.LiveNarratives)
                {
                    listswap(4);
                    datalist.Adapter = new general_adapter_1(this, 0, "LiveNarratives");
                    progressBar.Visibility = ViewStates.Gone;

                }
                else if (tag == ServiceTag.Scores)
                {
                    try
                    {
                        if (CyteRix.cyteRix().student.markingPeriods == null || CyteRix.cyteRix().student.markingPeriods.Length == 0)
                        {
                            List<string> noinfo = new List<string> { this.GetString(Resource.String.noInfo), "test" };
                            datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", noinfo);
                        }
                        else
                        {
                            // Binds only for the SectionScores and CLSScores tabs.
                            // scoreProgressHandling and frmProgress are cleared, and the scores
                            // are filtered to reusables.currentMPId, before the adapter is set.
                            if (current_tag == "SectionScores" || current_tag == "CLSScores")
                            {
                                scoreProgressHandling = false;
                                frmProgress = false;
                                listswap(4);
                                MpscrollBtns(0);
                                frmProgress = false;
                                ScoresInfoOnMarkingPeriodId(CyteRix.cyteRix().student.studentScoresInfo.Scores, reusables.currentMPId);
                                datalist.Adapter = new general_adapter_1(this, 0, "SectionScores");

                            }

                        }
                        progressBar.Visibility = ViewStates.Gone;

                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }


                }
                else if (tag == ServiceTag.ReportCardGrades)
                {
                    try
                    {
                        // -1 marks that no report-card marking period exists, and it sends the tab
                        // to the no-data view just like an empty grade list. Otherwise the
                        // MarkingPeriodId of markingReportCards[0] decides which grades go into
                        // studentGrades.
                        int mpid = -1;
                        if (CyteRix.cyteRix().student.markingReportCards != null && CyteRix.cyteRix().student.markingReportCards.Length != 0)
                        {
                            mpid = CyteRix.cyteRix().student.markingReportCards[0].MarkingPeriodId;
                        }

                        if (CyteRix.cyteRix().student.studentGradeInfo != null)
                        {
                            if (CyteRix.cyteRix().student.studentGradeInfo.Count() > 0 && mpid != -1)
                            {
                                // All grades are grouped into reusables.AllGradesSorted, one group
                                // per SectionId and CourseName pair with its grades. studentGrades
                                // keeps only the rows for the first report-card period.
                                reusables.AllGradesSorted = (from test in CyteRix.cyteRix().student.studentGradeInfo.ToList()
                                                             group test by new
                                                             {
                                                                 test.SectionId,
                                                                 test.CourseName
                                                             } into grp
                                                             select new reusables.GradesSorted
                                                             {
                                                                 GradeId = grp.Key.SectionId,
                                                                 GradeName = grp.Key.CourseName,
                                                                 GradesList = grp.ToList()
                                                             }
                                                                  ).ToList();

                                CyteRix.cyteRix().student.studentGrades = CyteRix.cyteRix().student.studentGradeInfo.Where(r => r.MarkingPeriodId == mpid).ToArray();


                                if (Common.isReachable())
                                {
                                    // The grade level is then requested under GradeLvlId_Reports,
                                    // whose branch checks it against GRADES_TAB before the
                                    // sections load.
                                    StudentsService studentInfo = new StudentsService(ServiceTag.GradeLvlId_Reports, this);
                                    studentInfo.downloadGradeLevelIdByStudentId();
                                }
                                else
                                {
                                    this.progressBar.Visibility = ViewStates.Gone;
                                    reusables.ShowNetworkAlertMessage(this);
                                }

                            }
                            else
                            {
                                listswap(1);
                                tabPref(3);
                                List<string> noinfo = new List<string>() { this.GetString(Resource.String.noInfo), "test" };
                                datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", noinfo);
                                progressBar.Visibility = ViewStates.Gone;
                            }
                        }


                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }
                }
                else if (tag == ServiceTag.ReportCardSkills)
                {
                    try
                    {
                        // After skillsOfSection runs, reusables.StudentCourseSkillInfo is filtered
                        // to the selected section (section_list[sectionPos]) and the current
                        // marking period. A negative currentMPId is raised to 0, so
                        // markingPeriods[0] is used.
                        if (CyteRix.cyteRix().student.courseSkillInfo != null)
                        {
                            skillsOfSection();
                            if (reusables.currentMPId < 0) { reusables.currentMPId = 0; }
                            int secid = section_list[sectionPos];
                            int mpid = CyteRix.cyteRix().student.markingPeriods[reusables.currentMPId].MarkingPeriodId;
                            CyteRix.cyteRix().student.courseSkillInfofiltered = new SkillGradeInfo[reusables.StudentCourseSkillInfo.Count];
                            CyteRix.cyteRix().student.courseSkillInfofiltered = reusables.StudentCourseSkillInfo.Where(skillrow => skillrow.SectionId == secid && skillrow.MarkingPeriodId == mpid).ToArray();

                            listswap(4);
                            MpscrollBtns(0);
                            datalist.Adapter = new general_adapter_1(this, 0, "RCSkills");
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            listswap(4);
                            MpscrollBtns(0);
                            List<string> noinfo = new List<string>() { this.GetString(Resource.String.noInfo), "test" };
                            datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", noinfo);
                            progressBar.Visibility = ViewStates.Gone;
                        }

                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }
                }
                else if (tag == ServiceTag.Narrative)
                {
                    try
                    {
                        listswap(4);
                        // Narratives pass -1 to MpscrollBtns, where the other report-card tabs
                        // pass 0.
                        MpscrollBtns(-1);
                        datalist.Adapter = new general_adapter_1(this, 0, "RCNarratives");
                        progressBar.Visibility = ViewStates.Gone;
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);

                    }
                }
                else if (tag == ServiceTag.StudentGPA)
                {
                    try
                    {
                        progressBar.Visibility = ViewStates.Visible;
                        // Rows are removed from the last index down to 0, so each removal leaves
                        // the lower indexes in place. Removing upward from 0 would shift the rows
                        // and skip every other one.
                        for (int i = studentGPAInfoDetails.ChildCount - 1; i >= 0; i--)
                        {
                            studentGPAInfoDetails.RemoveViewAt(i);
                        }
                        if (CyteRix.cyteRix().student.studentGPAInfo != null)
                        {

                            // Each GPA field is shown only if the server marked it specified and
                            // its REPORTCARD_TAB permission is on. With no GPA info at all, every
                            // permitted field is shown as "0".
                            if (CyteRix.cyteRix().student.studentGPAInfo.AdjustedQualityPointsSpecified && checkInnerPermissions("SHOW_ADJUSTED_QUALITY_POINTS", "REPORTCARD_TAB"))
                            {
                                string AdjustedQualityPoints = CyteRix.cyteRix().student.studentGPAInfo.AdjustedQualityPoints.ToString();
                                studentGpaDetails("Adj Q Pts", AdjustedQualityPoints);
                            }

                            if (CyteRix.cyteRix().student.studentGPAInfo.AdjustedWeightSpecified && checkInnerPermissions("SHOW_ADJUSTED_WEIGHT", "REPORTCARD_TAB"))
                            {
                                string AdjustedWeight = CyteRix.cyteRix().student.studentGPAInfo.AdjustedWeight.ToString();
                                studentGpaDetails("Adj Wt", AdjustedWeight);
                            }


                            if (CyteRix.cyteRix().student.studentGPAInfo.AdjustedGPASpecified && checkInnerPermissions("SHOW_ADJUSTED_GPA", "REPORTCARD_TAB"))
                            {
                                string AdjustedGPA = CyteRix.cyteRix().student.studentGPAInfo.AdjustedGPA.ToString();
                                studentGpaDetails("Adj GPA", AdjustedGPA);
                            }
                            if (CyteRix.cyteRix().student.studentGPAInfo.CreditsSpecified && checkInnerPermissions("SHOW_CREDITS", "REPORTCARD_TAB"))
                            {
                                string Credits = CyteRix.cyteRix().student.studentGPAInfo.Credits.ToString();
                                studentGpaDetails("Credits", Credits);
                            }
                            if (CyteRix.cyteRix().student.studentGPAInfo.SimpleQualityPointsSpecified && checkInnerPermissions("SHOW_SIMPLE_QUALITY_POINTS", "REPORTCARD_TAB"))
                            {
                                string SimpleQualityPoints = CyteRix.cyteRix().student.studentGPAInfo.SimpleQualityPoints.ToString();
                                studentGpaDetails("Simp Q Pts", SimpleQualityPoints);
                            }


                            if (CyteRix.cyteRix().student.studentGPAInfo.SimpleWeightSpecified && checkInnerPermissions("SHOW_SIMPLE_WEIGHT", "REPORTCARD_TAB"))
                            {
                                string SimpleWeight = CyteRix.cyteRix().student.studentGPAInfo.SimpleWeight.ToString();
                                studentGpaDetails("Simp Wt", SimpleWeight);
                            }

                            if (CyteRix.cyteRix().student.studentGPAInfo.SimpleGPASpecified && checkInnerPermissions("SHOW_SIMPLE_GPA", "REPORTCARD_TAB"))
                            {
                                string SimpleGPA = CyteRix.cyteRix().student.studentGPAInfo.SimpleGPA.ToString();
                                studentGpaDetails("Simp GPA", SimpleGPA);
                            }
                        }
                        else
                        {
                            if (checkInnerPermissions("SHOW_ADJUSTED_QUALITY_POINTS", "REPORTCARD_TAB"))
                            {
                                string defaultVal = "0";
                                studentGpaDetails("Adj Q Pts", defaultVal);
                            }
                            if (checkInnerPermissions("SHOW_ADJUSTED_WEIGHT", "REPORTCARD_TAB"))
                            {
                                string defaultVal = "0";
                                studentGpaDetails("Adj Wt", defaultVal);
                            }
                            if (checkInnerPermissions("SHOW_ADJUSTED_GPA", "REPORTCARD_TAB"))
                            {
                                string defaultVal = "0";
                                studentGpaDetails("Adj GPA", defaultVal);
                            }
                            if (checkInnerPermissions("SHOW_CREDITS", "REPORTCARD_TAB"))
                            {
                                string defaultVal = "0";
                                studentGpaDetails("Credits", defaultVal);
                            }
                            if (checkInnerPermissions("SHOW_SIMPLE_QUALITY_POINTS", "REPORTCARD_TAB"))
                            {
                                string defaultVal = "0";
                                studentGpaDetails("Simp Q Pts", defaultVal);
                            }
                            if (checkInnerPermissions("SHOW_SIMPLE_WEIGHT", "REPORTCARD_TAB"))
                            {
                                string defaultVal = "0";
                                studentGpaDetails("Simp Wt", defaultVal);
                            }
                            if (checkInnerPermissions("SHOW_SIMPLE_GPA", "REPORTCARD_TAB"))
                            {
                                string defaultVal = "0";
                                studentGpaDetails("Simp GPA", defaultVal);
                            }
                        }

                        // After the GPA rows, the report-card chain continues in order. Missing
                        // marking periods are fetched first, then missing grades under
                        // ReportCardGrades. With both present, the grade level is requested under
                        // GradeLvlId_Reports.
                        if (Common.isReachable())
                        {
                            if (CyteRix.cyteRix().student.markingReportCards == null)
                            {
                                CourseSevice courseService = new CourseSevice(ServiceTag.AllMarkingPeriods, this);
                                courseService.downloadAllMarkingPeriods();

                            }
                            else if (CyteRix.cyteRix().student.studentGrades == null)
                            {
                                StudentsService studentGrade = new StudentsService(ServiceTag.ReportCardGrades, this);
                                studentGrade.downloadStudentGrades();
                            }
                            else
                            {
                                StudentsService studentInfo = new StudentsService(ServiceTag.GradeLvlId_Reports, this);
                                studentInfo.downloadGradeLevelIdByStudentId();
                            }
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

                else if (tag == ServiceTag.ProgressReportsService)
                {
                    try
                    {

                        // With the progress reports permission off, the list shows the
                        // progressReportNotEnable text with mode "NOT-ENABLED", the report views
                        // are hidden, and handlingProgressReportNavigation is cleared.
                        if (CyteRix.cyteRix().progressReportsPermission)
                        {
                            GetListDataForProgressReports();
                            ProgressReportsItemsClickEvents();
                        }
                        else
                        {
                            datalist.Visibility = ViewStates.Visible;
                            scoresSpinner.Visibility = ViewStates.Visible;
                            Exp_ProgressReport.Visibility = ViewStates.Gone;
                            this.FindViewById(Resource.Id.progress_layout).Visibility = ViewStates.Gone;
                            reusables.handlingProgressReportNavigation = "";
                            List<string> noinfo = new List<string>() { this.GetString(Resource.String.progressReportNotEnable), "test" };
                            datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NOT-ENABLED", noinfo);
                            progressBar.Visibility = ViewStates.Gone;

                        }

                    }
                    catch (Exception ex)
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == ServiceTag.CombinedProgressReportsService)
                {
                    try
                    {
                        // Combined reports have no permission check here and go straight to
                        // building the list data and attaching the click handlers.
                        GetListDataForCombinedProgressReports();
                        ProgressReportsItemsClickEvents();
                    }
                    catch (Exception ex)
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == ServiceTag.ProgressReportsFileDownload)
                {
                    try
                    {
                        // The report bytes are decoded as UTF-16 little-endian (Encoding.Unicode)
                        // into progressReportsResultValue. ProgressReportsWebPage is then started
                        // with the marking period name in the "MPName" extra.
                        progressReportsResultValue = System.Text.Encoding.Unicode.GetString(CyteRix.cyteRix().ProgressReportsFileResult);

                        Intent ReportCardWebPage = new Intent(this, typeof(Activities.ProgressReportsWebPage));
                        ReportCardWebPage.PutExtra("MPName", markingPeriodNameForHTML);
                        this.StartActivity(ReportCardWebPage);
                        progressBar.Visibility = ViewStates.Gone;

                    }
                    catch (Exception ex)
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }

                }
                else if (tag == ServiceTag.Login)
                {
                    // Login results are handed to BaseActivity.checkforfourparameters together
                    // with this activity.
                    BaseActivity.checkforfourparameters(this);
                }
            }
            catch (Exception ex)
            {

                // Catches exceptions from branches without their own try, and from code that runs
                // before a branch's try. The progress bar is hidden only if it exists.
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }


            }
        }

        /// <summary>
        /// Builds the path by appending fileName to baseDir with no separator, then resolves both
        /// with Path.GetFullPath. The full path must start with the full base, compared ordinally.
        /// With baseDir "/data/files" and fileName "/../x.pdf", the full path is "/data/x.pdf",
        /// which fails the test and throws IOException. The unresolved concatenation, not the full
        /// path, is returned.
        /// </summary>
        private static string FilesDirPath(string baseDir, string fileName)
        {
            string path = baseDir + fileName;
            string fullBase = System.IO.Path.GetFullPath(baseDir);
            string fullPath = System.IO.Path.GetFullPath(path);
            if (!fullPath.StartsWith(fullBase, StringComparison.Ordinal))
            {
                throw new System.IO.IOException("Invalid file name: " + fileName);
            }
            return path;
        }
    }
}
