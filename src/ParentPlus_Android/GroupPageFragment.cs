/*
 * Shows one group's page as three tabs (a summary HTML page, a links-and-files list, and an
 * alerts-and-announcements list), taking the group name, head flag and id from the fragment
 * arguments. The summary text is read from the CyteRix shared store, its root-relative src
 * attributes get the addingLink prefix, and a WebView loads the result. The other two tabs start a
 * web-service request on every click, and downloadComplete fills their lists when it is called
 * with the matching ServiceTag. Tapping a row opens a full-screen popup for the link or file, and
 * file downloads go through a second service. File rows keep their state in their status text and
 * in the shared reusables.StorageFilesRef list. Downloaded bytes are written under the external
 * files directory and opened through an ActionView intent.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using VelbeTix;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace ParentPlus_Android
{
    /// <summary>
    /// Passes itself to each AdministrativeWebService and SchoolLinksAndFilesService it creates,
    /// along with a ServiceTag, and downloadComplete branches on those same tags.
    /// </summary>
    public class GroupPageFragment : BaseFragment, iCyteRixervice
    {
        /// <summary>
        /// The three tab panels plus the empty-state panel. Each tab click shows exactly one tab
        /// panel, and noDataLayout is shown on top of it only when that tab's data turns out to be
        /// empty.
        /// </summary>
        private RelativeLayout groupFilter_layout, summaryLayout, linksNFilesLayout, alertannouncementLayout, noDataLayout;
        private RelativeLayout layout;
        private TextView txt_groupName;
        /// <summary>
        /// The two list views are filled by downloadComplete, and their item clicks index into
        /// groupLinksNFilesList and groupAlertAndAnnouncementList by position.
        /// </summary>
        private ListView groupsLinksNFileslist, groupsAlertAnnouncementlist;
        private Button btn_summary, btn_linksfiles, btn_alertannouncement;
        private HorizontalScrollView hScrollView1;
        private WebView webview;
        /// <summary>
        /// Storage file names of the file rows in the alert popup that is currently open. openFile
        /// only launches a viewer for a name that is contained in one of these entries.
        /// </summary>
        private List<String> currentFiles;
        private String groupName, webData;
        private List<CustomGroupLinkAndFilesInfo> groupLinksNFilesList;
        private List<CustomGroupAlertNNotificationInfo> groupAlertAndAnnouncementList;
        private String description, resourceName, resourceMetaData;
        /// <summary>
        /// A value of 1 marks a link whose metadata is used whole as a URL. Any other value is
        /// treated as a file whose metadata has the form "path/name".
        /// </summary>
        private int resourcetypeid;
        /// <summary>
        /// Stays false, and groupId stays 0, when the fragment is created without arguments.
        /// </summary>
        private bool groupHead = false;
        private int groupId = 0;
        private GroupsAdapter groupsAdapter;
        /// <summary>
        /// popupOpened stops a second popup from being built while one is showing. linkClicked
        /// stops a file row from handling another tap while its current tap is still being
        /// processed.
        /// </summary>
        private Boolean popupOpened = false, linkClicked;
        /// <summary>
        /// Root view of the popup opened most recently. The download-complete branches look up the
        /// file spinner and the file rows through it, so a popup must have been opened before a
        /// file download finishes.
        /// </summary>
        private RelativeLayout popupWindow_layout;
        /// <summary>
        /// storageFileName and storageFilePath hold the two halves of the last parsed resource
        /// metadata. The links-and-files completion branch names the written file from
        /// storageFileName.
        /// </summary>
        private String storageFileName, storageFilePath, startDate, endDate, fileName;
        private LinearLayout progressBar;
        /// <summary>
        /// Marks a root-relative src attribute in the summary HTML. loadSummaryData inserts
        /// addingLink just before the slash that follows the quote.
        /// </summary>
        private String srcText = "src=\"/";
        private String addingLink = "https://www.schoolportal.example";
        /// <summary>
        /// Only reads the arguments and shows the progress bar. OnCreateView hides the bar again
        /// once the summary has been handled.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // Without arguments, groupName stays null, groupHead stays false and groupId stays
                // 0. These values are passed on unchanged to the requests and to
                // GroupContentFragment.
                if (Arguments != null)
                {
                    groupName = Arguments.GetString("GroupName");
                    groupHead = Arguments.GetBoolean("GroupHead");
                    groupId = Arguments.GetInt("GroupId");
                }
                // The progress bar belongs to the activity's layout, not to this fragment's view,
                // so every show and hide below acts on the activity-wide indicator.
                progressBar = Activity.FindViewById<LinearLayout>(Resource.Id.progressBarLayout);
                progressBar.Visibility = ViewStates.Visible;
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Builds the page with the Summary tab selected, loads the summary or shows the empty
        /// state, and only then wires the tab, header and list handlers.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.grouppage, container, false);
            try
            {
                hScrollView1 = view.FindViewById<HorizontalScrollView>(Resource.Id.horizontalScrollviewLinearLayout);
                groupFilter_layout = view.FindViewById<RelativeLayout>(Resource.Id.groupContent_rel);
                summaryLayout = view.FindViewById<RelativeLayout>(Resource.Id.summaryLayout);
                linksNFilesLayout = view.FindViewById<RelativeLayout>(Resource.Id.linksNFilesLayout);
                alertannouncementLayout = view.FindViewById<RelativeLayout>(Resource.Id.alertannouncementLayout);
                noDataLayout = view.FindViewById<RelativeLayout>(Resource.Id.noDataLayout);
                view.FindViewById<TextView>(Resource.Id.lblError).Text = "No data to display.";
                groupsLinksNFileslist = (ListView)view.FindViewById(Resource.Id.groupsLinksNFileslist);
                groupsAlertAnnouncementlist = (ListView)view.FindViewById(Resource.Id.groupsAlertAnnouncementlist);
                webview = view.FindViewById<WebView>(Resource.Id.webView1);
                // The value is only used to choose between loading the summary and showing the
                // empty state. loadSummaryData reads the store again itself.
                webData = CyteRix.cyteRix().customGroupSummaryInfo.Summary;
                txt_groupName = view.FindViewById<TextView>(Resource.Id.txt_groupName);
                // A null groupName still yields " - Group Page", because string concatenation
                // treats null as empty.
                txt_groupName.Text = groupName + " - Group Page";
                btn_summary = view.FindViewById<Button>(Resource.Id.btn_summary);
                btn_linksfiles = view.FindViewById<Button>(Resource.Id.btn_linksfiles);
                btn_alertannouncement = view.FindViewById<Button>(Resource.Id.btn_alertannouncement);
                // The Summary tab is the starting tab, so its panel and button start active and
                // the other two buttons start cleared.
                summaryLayout.Visibility = ViewStates.Visible;
                btn_summary.Selected = true;
                btn_linksfiles.Selected = false;
                btn_alertannouncement.Selected = false;

                if (!string.IsNullOrEmpty(webData))
                {
                    loadSummaryData();
                }
                else
                {
                    noDataLayout.Visibility = ViewStates.Visible;
                }

                progressBar.Visibility = ViewStates.Gone;
                // The handlers are attached after the content is loaded. If any earlier line
                // throws, the catch skips these subscriptions and the view is returned with no
                // working tabs or rows.
                groupFilter_layout.Click += GroupFilter_Layout_Click;
                btn_summary.Click += Btn_Summary_Click;
                btn_linksfiles.Click += Btn_Linksfiles_Click;
                btn_alertannouncement.Click += Btn_Alertannouncement_Click;
                groupsLinksNFileslist.ItemClick += GroupsLinksNFileslist_ItemClick;
                groupsAlertAnnouncementlist.ItemClick += GroupsAlertAnnouncementlist_ItemClick;
                // Every user action in this fragment calls TimerReset with the activity, starting
                // here when the page first appears.
                reusables.TimerReset(Activity);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
            return view;
        }
        /// <summary>
        /// Rewrites the summary HTML so each root-relative src becomes absolute, then loads it. For
        /// example, &lt;img src="/a.png"&gt; has the match at index 5, and the prefix is inserted
        /// at 5 + 5 = 10, between the quote and the slash.
        /// </summary>
        public void loadSummaryData()
        {
            try
            {
                int currentID = 0;
                // The method starts again from the stored summary on each call, so the prefix is
                // never added twice, even though the field keeps the rewritten text.
                webData = CyteRix.cyteRix().customGroupSummaryInfo.Summary;
                if (!string.IsNullOrEmpty(webData))
                {
                    // The loop ends because each insertion turns its own match into src=" followed
                    // by the prefix, which no longer matches. The search then moves on from the
                    // next character.
                    while ((currentID = webData.IndexOf(srcText, currentID)) != -1)
                    {
                        // srcText.Length - 1 is 5, so the insert lands after the quote and keeps
                        // the original slash as the start of the path.
                        webData = webData.Insert(currentID + (srcText.Length - 1), addingLink);
                        currentID++;
                    }

                    // With a null base URL the WebView cannot resolve root-relative paths against
                    // the site, which is why the prefix is added before loading.
                    webview.LoadDataWithBaseURL(null, webData, "text/html", "UTF-8", null);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Swaps the whole student container for GroupContentFragment and passes on the same three
        /// argument keys that OnCreate reads.
        /// </summary>
        private void GroupFilter_Layout_Click(object sender, EventArgs e)
        {
            try
            {
                reusables.TimerReset(Activity);
                Bundle data = new Bundle();
                data.PutBoolean("GroupHead", groupHead);
                data.PutString("GroupName", groupName);
                data.PutInt("GroupId", groupId);
                GroupContentFragment groupContentFragment = new GroupContentFragment();
                groupContentFragment.Arguments = data;
                FragmentManager.BeginTransaction().Replace(Resource.Id.studentcontainer, groupContentFragment).Commit();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Returns to the summary panel and reloads the WebView from the store on every click.
        /// </summary>
        private void Btn_Summary_Click(object sender, EventArgs e)
        {
            try
            {
                reusables.TimerReset(Activity);
                progressBar.Visibility = ViewStates.Visible;
                noDataLayout.Visibility = ViewStates.Gone;
                summaryLayout.Visibility = ViewStates.Visible;
                linksNFilesLayout.Visibility = ViewStates.Gone;
                alertannouncementLayout.Visibility = ViewStates.Gone;
                btn_summary.Selected = true;
                btn_linksfiles.Selected = false;
                btn_alertannouncement.Selected = false;
                hScrollView1.FullScroll(FocusSearchDirection.Left);

                // Tests the field, which still holds the last loaded, rewritten text. The fresh
                // read from the store happens inside loadSummaryData.
                if (!string.IsNullOrEmpty(webData))
                {
                    loadSummaryData();
                }
                else
                {
                    noDataLayout.Visibility = ViewStates.Visible;
                }
                progressBar.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Shows the links-and-files panel and downloads that list again on every click. The result
        /// arrives through downloadComplete with ServiceTag.GroupsLinksNFiles.
        /// </summary>
        private void Btn_Linksfiles_Click(object sender, EventArgs e)
        {
            try
            {
                noDataLayout.Visibility = ViewStates.Gone;
                summaryLayout.Visibility = ViewStates.Gone;
                linksNFilesLayout.Visibility = ViewStates.Visible;
                alertannouncementLayout.Visibility = ViewStates.Gone;
                btn_summary.Selected = false;
                btn_linksfiles.Selected = true;
                btn_alertannouncement.Selected = false;
                hScrollView1.FullScroll(FocusSearchDirection.Left);
                // The spinner stays visible until downloadComplete, error or socketError hides it.
                // The offline branch below hides it straight away.
                progressBar.Visibility = ViewStates.Visible;

                // When offline, no request is made and the list keeps whatever adapter it had
                // before.
                if (VelbeTix.Common.isReachable())
                {
                    AdministrativeWebService groupsLinksNFiles_WebService = new AdministrativeWebService(ServiceTag.GroupsLinksNFiles, this);
                    groupsLinksNFiles_WebService.downloadGroupFileNLinks(groupId);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(Activity);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Shows the alerts panel and downloads alerts for the group, passing groupHead as well as
        /// the id. The result arrives with ServiceTag.GroupsAlertAnnouncement.
        /// </summary>
        private void Btn_Alertannouncement_Click(object sender, EventArgs e)
        {
            try
            {
                noDataLayout.Visibility = ViewStates.Gone;
                summaryLayout.Visibility = ViewStates.Gone;
                linksNFilesLayout.Visibility = ViewStates.Gone;
                alertannouncementLayout.Visibility = ViewStates.Visible;
                btn_summary.Selected = false;
                btn_linksfiles.Selected = false;
                btn_alertannouncement.Selected = true;
                // Scrolls the tab strip to its right end so the last tab is in view. The other two
                // tabs scroll to the left end.
                hScrollView1.FullScroll(FocusSearchDirection.Right);
                progressBar.Visibility = ViewStates.Visible;

                if (VelbeTix.Common.isReachable())
                {
                    AdministrativeWebService groupsAlertAnnouncement_WebService = new AdministrativeWebService(ServiceTag.GroupsAlertAnnouncement, this);
                    groupsAlertAnnouncement_WebService.downloadGroupAlertNNotification(groupId, groupHead);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(Activity);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Handles completion for the two list requests and the two file-download requests, telling
        /// them apart only by the ServiceTag.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(Activity);
                if (tag == ServiceTag.GroupsLinksNFiles)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    // Copies the shared list into a new list, so the adapter and
                    // GroupsLinksNFileslist_ItemClick index the same items even if the store is
                    // replaced later.
                    groupLinksNFilesList = new List<CustomGroupLinkAndFilesInfo>(CyteRix.cyteRix().customGroupLinkAndFilesInfo);
                    // An empty result leaves the old adapter in place and shows the empty-state
                    // panel over the tab.
                    if (groupLinksNFilesList.Count > 0)
                    {
                        // The same GroupsAdapter class serves both lists. The third argument names
                        // which kind of row it builds.
                        groupsAdapter = new GroupsAdapter(Activity, groupLinksNFilesList, "groupLinksNFilesList");
                        groupsLinksNFileslist.Adapter = groupsAdapter;
                    }
                    else
                    {
                        noDataLayout.Visibility = ViewStates.Visible;
                    }
                }
                else if (tag == ServiceTag.GroupsAlertAnnouncement)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    // Alert rows work the same way. OpenAlertAnnouncementPopUp later reads file
                    // and link resources from the store at the same position, so the store and
                    // this copy must stay in step.
                    groupAlertAndAnnouncementList = new List<CustomGroupAlertNNotificationInfo>(CyteRix.cyteRix().customGroupAlertNNotificationInfo);
                    if (groupAlertAndAnnouncementList.Count > 0)
                    {
                        groupsAdapter = new GroupsAdapter(Activity, groupAlertAndAnnouncementList, "groupAlertAnnouncementList");
                        groupsAlertAnnouncementlist.Adapter = groupsAdapter;
                    }
                    else
                    {
                        noDataLayout.Visibility = ViewStates.Visible;
                    }
                }
                else if (tag == ServiceTag.SchoolFilesDownloadFile)
                {
                    // Completion for a file requested from an alert popup row with
                    // ServiceTag.SchoolFilesDownloadFile.
                    try
                    {
                        popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.progressBarFile).Visibility = ViewStates.Gone;
                        // The row click replaces SectionFileInfo with a fresh instance before each
                        // request. Here its StorageFileName identifies both the row and the file
                        // to write.
                        SectionClassFileInfo getEachFile = CyteRix.cyteRix().student.SectionFileInfo;
                        Byte[] fileInByte = CyteRix.cyteRix().student.SchoolFileInBytes;
                        linkClicked = false;
                        if (linkClicked)
                        {
                            reusables.FileRef tempRef = new reusables.FileRef();
                            tempRef.downloading = false;
                            tempRef.found = false;
                            tempRef.StorageFileName = storageFileName;
                            updateStorageFileRef(tempRef);
                        }
                        else if (fileInByte.Length == 0)
                        {
                            // Finds the row through the tag set when the popup was built, which is
                            // the storage file name.
                            var _temp = (RelativeLayout)popupWindow_layout.FindViewWithTag(getEachFile.StorageFileName);
                            _temp.FindViewById<TextView>(Resource.Id.fileStatus_txt).Text = "yet to download";
                            _temp.FindViewById<RelativeLayout>(Resource.Id.progressBarFile).Visibility = ViewStates.Gone;
                            reusables.FileRef tempRef = new reusables.FileRef();
                            tempRef.downloading = false;
                            tempRef.found = false;
                            tempRef.StorageFileName = getEachFile.StorageFileName;
                            updateStorageFileRef(tempRef);
                            socketError(getEachFile.StorageFileName + "- Encountered error while downloading.Please try downloading again.");
                        }
                        else
                        {
                            // The directory path and file name are joined the same way as in
                            // OpenAlertAnnouncementPopUp, so that popup's File.Exists check finds
                            // this file next time.
                            String fileFullPath = Activity.GetExternalFilesDir(null).AbsolutePath + getEachFile.StorageFileName;
                            reusables.FileRef tempRef = new reusables.FileRef();
                            tempRef.downloading = false;
                            tempRef.found = true;
                            tempRef.StorageFileName = getEachFile.StorageFileName;
                            updateStorageFileRef(tempRef);
                            File.WriteAllBytes(fileFullPath, fileInByte);
                            // openFile marks the row "Found", hides its spinner and launches the
                            // viewer.
                            openFile(getEachFile.StorageFileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in a file branch shows the full exception text in a dialog
                        // and is also reported through generalInsight.
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        reusables.ShowErrorMessage(Activity, "Error", ex.ToString());
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == ServiceTag.SchoolFilesDownloadFile_LinksAndFiles)
                {
                    // Completion for a file requested from the links-and-files popup with
                    // ServiceTag.SchoolFilesDownloadFile_LinksAndFiles.
                    try
                    {
                        popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.progressBarFile).Visibility = ViewStates.Gone;
                        SectionClassFileInfo getEachFile = CyteRix.cyteRix().student.SectionFileInfo;
                        Byte[] fileInByte = CyteRix.cyteRix().student.SchoolFileInBytes;
                        linkClicked = false;
                        if (linkClicked)
                        {
                            reusables.FileRef tempRef = new reusables.FileRef();
                            tempRef.downloading = false;
                            tempRef.found = false;
                            tempRef.StorageFileName = storageFileName;
                            updateStorageFileRef(tempRef);

                        }
                        else
                        {
                            // Takes the name from the storageFileName field, which was set by the
                            // last links-and-files row tap, and opens the file by full path
                            // through openFileNew.
                            String fileFullPath = Activity.GetExternalFilesDir(null).AbsolutePath + storageFileName;
                            reusables.FileRef tempRef = new reusables.FileRef();
                            tempRef.downloading = false;
                            tempRef.found = true;
                            tempRef.StorageFileName = storageFileName;
                            updateStorageFileRef(tempRef);
                            File.WriteAllBytes(fileFullPath, fileInByte);
                            openFileNew(fileFullPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        reusables.ShowErrorMessage(Activity, "Error", ex.ToString());
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }

                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Shared failure callback for the requests. It hides the progress bar and shows a generic
        /// alert.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }
        /// <summary>
        /// Overload that shows a given message. The empty-download branch above uses it to name the
        /// file that failed.
        /// </summary>
        public void socketError(string msg)
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(Activity, "Alert", msg);
        }
        /// <summary>
        /// Reads the tapped item, splits its metadata into path and storage name, then opens the
        /// links-and-files popup.
        /// </summary>
        private void GroupsLinksNFileslist_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                reusables.TimerReset(Activity);
                progressBar.Visibility = ViewStates.Visible;
                resourceName = groupLinksNFilesList[e.Position].ResourceName;
                description = groupLinksNFilesList[e.Position].ResourceDescription;
                resourcetypeid = groupLinksNFilesList[e.Position].ResourceTypeID;
                resourceMetaData = groupLinksNFilesList[e.Position].ResourceMetadata;
                // "docs/report.pdf" splits into data[0] = "docs" and data[1] = "report.pdf".
                // Metadata without a slash makes data[1] throw, so the catch hides the spinner and
                // no popup opens.
                string[] data = resourceMetaData.Split('/');
                storageFileName = data[1];
                storageFilePath = data[0];
                OpenLinkNFilesPopUp();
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
        /// <summary>
        /// Reads the title, description and both dates of the tapped alert, then opens the alert
        /// popup for that position.
        /// </summary>
        private void GroupsAlertAnnouncementlist_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                reusables.TimerReset(Activity);
                progressBar.Visibility = ViewStates.Visible;
                resourceName = groupAlertAndAnnouncementList[e.Position].Title;
                description = groupAlertAndAnnouncementList[e.Position].Description;
                // Keeps the text before the first space of the date's string form, with slashes
                // turned into dashes. A string form with no space makes IndexOf return -1 and
                // Substring throw, which the catch handles.
                startDate = groupAlertAndAnnouncementList[e.Position].StartDate.ToString().Replace('/', '-').Substring(0, groupAlertAndAnnouncementList[e.Position].StartDate.ToString().IndexOf(' '));
                endDate = groupAlertAndAnnouncementList[e.Position].EndDate.ToString().Replace('/', '-').Substring(0, groupAlertAndAnnouncementList[e.Position].EndDate.ToString().IndexOf(' '));
                OpenAlertAnnouncementPopUp(e.Position);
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
        /// <summary>
        /// Builds and shows a full-screen popup for one link or file, using the resource fields set
        /// by GroupsLinksNFileslist_ItemClick.
        /// </summary>
        public void OpenLinkNFilesPopUp()
        {
            try
            {
                // While a popup is open, the call only clears the flag and shows nothing, so the
                // next tap can build a popup again.
                if (!popupOpened)
                {
                    linkClicked = false;
                    popupOpened = true;
                    reusables.LinkedFilerefNumber = -1;
                    reusables.TimerReset(Activity);
                    LayoutInflater layoutInflater = (LayoutInflater)Activity.GetSystemService(Context.LayoutInflaterService);
                    var user_groups_linksNfiles_popup_window = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.GroupsLinksNFilesPopUpWindow, null);
                    popupWindow_layout = user_groups_linksNfiles_popup_window;
                    // Loads a local loading animation from the app assets into the popup's web
                    // view.
                    user_groups_linksNfiles_popup_window.FindViewById<WebView>(Resource.Id.loadingWebview).LoadUrl("file:///android_asset/loading_img.html");
                    var desc = user_groups_linksNfiles_popup_window.FindViewById<TextView>(Resource.Id.linkDescripTxt);
                    desc.Text = description;
                    var clickToDownloadView = user_groups_linksNfiles_popup_window.FindViewById<TextView>(Resource.Id.linkFileTxt);
                    var linkNfileLayout = user_groups_linksNfiles_popup_window.FindViewById<RelativeLayout>(Resource.Id.linkNFileRelLayout);
                    // A link popup shows an underlined title, and tapping the row opens
                    // resourceMetaData in a browser. A file popup shows an icon and starts or
                    // offers a download.
                    if (resourcetypeid == 1)
                    {
                        linkNfileLayout.FindViewById<ImageView>(Resource.Id.resourceIcon).Visibility = ViewStates.Gone;
                        user_groups_linksNfiles_popup_window.FindViewById<TextView>(Resource.Id.lblLinkOrFileTxt).Text = "Link : ";
                        String linkTitle = "";
                        string linkUrl = "";
                        linkTitle = resourceName;
                        linkUrl = resourceMetaData;
                        clickToDownloadView.Text = "";
                        // If the title or URL is null, the text stays blank, but the row's click
                        // handler is still attached.
                        if (linkTitle != null && linkUrl != null)
                        {
                            SpannableString content = new SpannableString(linkTitle);
                            content.SetSpan(new UnderlineSpan(), 0, content.Length(), 0);
                            clickToDownloadView.TextFormatted = content;
                            clickToDownloadView.SetTextColor(Android.Graphics.Color.ParseColor(Android.App.Application.Context.GetString(Resource.Color.Plus_Blue)));
                            linkNfileLayout.Tag = linkUrl;
                        }
                        progressBar.Visibility = ViewStates.Gone;
                        linkNfileLayout.Click += delegate
                        {
                            openInBrowser(resourceMetaData);
                            reusables.TimerReset(Activity);
                        };
                    }
                    else
                    {
                        var imageView = linkNfileLayout.FindViewById<ImageView>(Resource.Id.resourceIcon);
                        imageView.Visibility = ViewStates.Visible;
                        // The only difference the registered school makes here is which PDF icon
                        // is shown.
                        if (reusables.RegisteredSchool == "MIS")
                        {
                            imageView.SetImageResource(Resource.Drawable.mis_pdf_icon);
                        }
                        else
                        {
                            imageView.SetImageResource(Resource.Drawable.plus_pdf_icon);
                        }
                        user_groups_linksNfiles_popup_window.FindViewById<TextView>(Resource.Id.lblLinkOrFileTxt).Text = "File : ";
                        clickToDownloadView.Text = resourceName;
                        clickToDownloadView.SetTextColor(Android.Graphics.Color.ParseColor("#6C6C6C"));
                        // Tapping a file row checks whether the file already exists at the same
                        // path that the completion branch writes to.
                        linkNfileLayout.Click += delegate
                        {
                            reusables.TimerReset(Activity);
                            user_groups_linksNfiles_popup_window.FindViewById<RelativeLayout>(Resource.Id.progressBarFile).Visibility = ViewStates.Visible;
                            String fileFullPath = Activity.GetExternalFilesDir(null).AbsolutePath;
                            String filename = fileFullPath + storageFileName;
                            if (File.Exists(filename))
                            {
                                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(Activity);
                                alert.SetMessage("There is already a file with the same name in this device.");
                                alert.SetCancelable(true);

                                // Choosing to open the existing file skips any network request.
                                alert.SetPositiveButton("Open Existing File", (a, c) =>
                                {
                                    openFileNew(filename);
                                });

                                // Choosing to download again deletes the local copy first. The
                                // SchoolFilesDownloadFile_LinksAndFiles completion then writes the
                                // new bytes and opens them.
                                alert.SetNegativeButton("Download Again", (a, c) =>
                                {
                                    File.Delete(filename);
                                    popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.progressBarFile).Visibility = ViewStates.Visible;
                                    if (VelbeTix.Common.isReachable())
                                    {
                                        SchoolLinksAndFilesService schoolFilesDownloadFile_Service = new SchoolLinksAndFilesService(ServiceTag.SchoolFilesDownloadFile_LinksAndFiles, this);
                                        schoolFilesDownloadFile_Service.DownloadFileForLinksNFiles(storageFileName, storageFilePath);
                                    }
                                    else
                                    {
                                        progressBar.Visibility = ViewStates.Gone;
                                        reusables.ShowNetworkAlertMessage(Activity);
                                    }
                                });
                                alert.Show();
                                // The file spinner is hidden as soon as the dialog appears.
                                // Choosing to download again shows it once more.
                                popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.progressBarFile).Visibility = ViewStates.Gone;
                                linkClicked = false;
                            }
                            else
                            {
                                // With no local copy, the download starts directly. The file
                                // spinner shown above stays up until the completion branch hides
                                // it.
                                linkClicked = false;
                                if (VelbeTix.Common.isReachable())
                                {
                                    SchoolLinksAndFilesService schoolFilesDownloadFile_Service = new SchoolLinksAndFilesService(ServiceTag.SchoolFilesDownloadFile_LinksAndFiles, this);
                                    schoolFilesDownloadFile_Service.DownloadFileForLinksNFiles(storageFileName, storageFilePath);
                                }
                                else
                                {
                                    progressBar.Visibility = ViewStates.Gone;
                                    reusables.ShowNetworkAlertMessage(Activity);
                                }
                            }
                        };
                    }

                    // The popup fills the screen and is focusable, so it takes input away from the
                    // page behind it.
                    PopupWindow pwindo = new PopupWindow(user_groups_linksNfiles_popup_window, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, true);
                    pwindo.ShowAtLocation(user_groups_linksNfiles_popup_window, GravityFlags.Center, 0, 0);
                    // Any dismissal clears popupOpened, not only the cancel button.
                    pwindo.DismissEvent += delegate { popupOpened = false; };

                    user_groups_linksNfiles_popup_window.FindViewById<Button>(Resource.Id.btn_cancel).Click += delegate
                    {
                        popupOpened = false;
                        reusables.LinkedFilerefNumber = -1;
                        pwindo.Dismiss();
                        reusables.TimerReset(Activity);
                    };
                    progressBar.Visibility = ViewStates.Gone;
                }
                else
                {
                    popupOpened = false;
                }
            }
            catch (Exception ex)
            {
                popupOpened = false;
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
        }
        /// <summary>
        /// Builds a full-screen popup for one alert: its title and description, a row for each file
        /// resource (type 2), and the first link resource (type 1).
        /// </summary>
        public void OpenAlertAnnouncementPopUp(int position)
        {
            try
            {
                if (!popupOpened)
                {
                    linkClicked = false;
                    popupOpened = true;
                    // Restarted for each popup, so openFile only acts on files that belong to this
                    // popup.
                    currentFiles = new List<String>();
                    reusables.TimerReset(Activity);
                    LayoutInflater inflater = (LayoutInflater)Activity.GetSystemService(Context.LayoutInflaterService);
                    layout = (RelativeLayout)inflater.Inflate(Resource.Layout.GroupAlertAnnouncementPopUp, null);
                    popupWindow_layout = layout;
                    if (reusables.StorageFilesRef == null)
                    {
                        reusables.StorageFilesRef = new List<reusables.FileRef>();
                    }
                    var titleView = layout.FindViewById<TextView>(Resource.Id.titleView);
                    titleView.Text = resourceName;

                    //Description Tab
                    layout.FindViewById<TextView>(Resource.Id.descriptionView).Text = description;

                    //File Display Tab
                    var file_display_tab = layout.FindViewById<LinearLayout>(Resource.Id.filedisplay);
                    // Reads the store at the same position as the tapped list row and keeps only
                    // the file resources.
                    var filesD = CyteRix.cyteRix().customGroupAlertNNotificationInfo[position].AlertNotificationResources.Where(obj => obj.ResourceTypeID == 2).ToArray();
                    if (filesD.Count() > 0)
                    {
                        file_display_tab.Visibility = ViewStates.Visible;
                        for (int i = 0; i < filesD.Count(); i++)
                        {
                            // Splits the metadata the same way as the links list does, into a path
                            // and a storage file name.
                            string[] data = filesD[i].ResourceMetadata.Split(new string[] { "/" }, StringSplitOptions.None);
                            // These fields are overwritten on every pass and end up holding the
                            // last file. Each row's click handler reads its own name and path from
                            // its text views instead.
                            fileName = filesD[i].ResourceName;
                            storageFileName = data[1];
                            storageFilePath = data[0];
                            currentFiles.Add(data[1]);
                            var linkTabLayout = (RelativeLayout)inflater.Inflate(Resource.Layout.GroupsLinksNFilesInfo, null);
                            linkTabLayout.FindViewById<WebView>(Resource.Id.loadingWebview).LoadUrl("file:///android_asset/loading_img.html");
                            // The storage name is the tag that openFile and the download-complete
                            // branch use to find this row later.
                            linkTabLayout.Tag = data[1];
                            linkTabLayout.FindViewById<TextView>(Resource.Id.resourceNameTxt).Text = filesD[i].ResourceName;
                            linkTabLayout.FindViewById<TextView>(Resource.Id.filename_txt).Text = data[1];
                            linkTabLayout.FindViewById<TextView>(Resource.Id.path_txt).Text = data[0];
                            Java.IO.File folder = Activity.GetExternalFilesDir(null);
                            string path = folder.AbsolutePath;
                            // A row starts as "Found" if the file exists, as "downloading" if
                            // StorageFileStatus reports an active download for it, and as "yet to
                            // download" otherwise. The first and last cases also record the state
                            // in StorageFilesRef.
                            if (File.Exists(path + data[1]))
                            {
                                reusables.FileRef temp = new reusables.FileRef();
                                temp.downloading = false;
                                temp.found = true;
                                temp.StorageFileName = data[1];
                                updateStorageFileRef(temp);
                                linkTabLayout.FindViewById<TextView>(Resource.Id.fileStatus_txt).Text = "Found";
                            }
                            else if (StorageFileStatus(data[1]))
                            {
                                linkTabLayout.FindViewById<TextView>(Resource.Id.fileStatus_txt).Text = "downloading";
                                linkTabLayout.FindViewById<RelativeLayout>(Resource.Id.progressBarFile).Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                reusables.FileRef temp = new reusables.FileRef();
                                temp.downloading = false;
                                temp.found = false;
                                temp.StorageFileName = data[1];
                                updateStorageFileRef(temp);
                                linkTabLayout.FindViewById<TextView>(Resource.Id.fileStatus_txt).Text = "yet to download";
                            }
                            if (reusables.RegisteredSchool == "MIS")
                            {
                                linkTabLayout.FindViewById<ImageView>(Resource.Id.resourceIcon).SetBackgroundResource(Resource.Drawable.mis_pdf_icon);
                            }
                            else
                            {
                                linkTabLayout.FindViewById<ImageView>(Resource.Id.resourceIcon).SetBackgroundResource(Resource.Drawable.plus_pdf_icon);
                            }
                            // The row's status text acts as its state. Each branch below compares
                            // the exact strings, so any change to them must also be made in
                            // openFile and downloadComplete.
                            linkTabLayout.Click += delegate (object send, EventArgs e)
                            {
                                try
                                {
                                    reusables.TimerReset(Activity);
                                    // Taps that arrive while linkClicked is true are ignored.
                                    // Every handled branch sets it back to false before returning.
                                    if (!linkClicked)
                                    {
                                        linkClicked = true;
                                        RelativeLayout clickedLayout = (RelativeLayout)send;
                                        String clickedFileName = clickedLayout.FindViewById<TextView>(Resource.Id.filename_txt).Text;
                                        String clickedPath = clickedLayout.FindViewById<TextView>(Resource.Id.path_txt).Text;
                                        if (clickedLayout.FindViewById<TextView>(Resource.Id.fileStatus_txt).Text == "Found")
                                        {
                                            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(Activity);
                                            alert.SetMessage("There is already a file with the same name in this device.");
                                            alert.SetCancelable(true);

                                            alert.SetPositiveButton("Open Existing File", (a, c) =>
                                            {
                                                openFile(clickedFileName);
                                            });

                                            // Downloading again records the file as downloading,
                                            // deletes the local copy, and requests the file with
                                            // ServiceTag.SchoolFilesDownloadFile, so the
                                            // download-complete branch rewrites and reopens it.
                                            alert.SetNegativeButton("Download Again", (a, c) =>
                                            {
                                                reusables.FileRef temp = new reusables.FileRef();
                                                temp.downloading = true;
                                                temp.found = false;
                                                temp.StorageFileName = clickedFileName;
                                                updateStorageFileRef(temp);
                                                File.Delete(path + clickedFileName);
                                                clickedLayout.FindViewById<TextView>(Resource.Id.fileStatus_txt).Text = "downloading";
                                                clickedLayout.FindViewById<RelativeLayout>(Resource.Id.progressBarFile).Visibility = ViewStates.Visible;
                                                // Replaced before the request. The completion branch
                                                // then reads its StorageFileName to find the row and
                                                // name the file.
                                                CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
                                                if (VelbeTix.Common.isReachable())
                                                {
                                                    SchoolLinksAndFilesService schoolFilesDownloadFile_Service = new SchoolLinksAndFilesService(ServiceTag.SchoolFilesDownloadFile, this);
                                                    schoolFilesDownloadFile_Service.DownloadFileForLinksNFiles(clickedFileName, clickedPath);
                                                }
                                                else
                                                {
                                                    progressBar.Visibility = ViewStates.Gone;
                                                    reusables.ShowNetworkAlertMessage(Activity);
                                                }
                                            });
                                            alert.Show();
                                            // Cleared as soon as the dialog is shown, not after
                                            // the user chooses an option.
                                            linkClicked = false;
                                        }
                                        else if (clickedLayout.FindViewById<TextView>(Resource.Id.fileStatus_txt).Text == "downloading")
                                        {
                                            // A row that is already downloading ignores the tap,
                                            // apart from clearing the flag.
                                            linkClicked = false;
                                        }
                                        else if (clickedLayout.FindViewById<TextView>(Resource.Id.fileStatus_txt).Text == "yet to download")
                                        {
                                            reusables.FileRef temp = new reusables.FileRef();
                                            temp.downloading = true;
                                            temp.found = false;
                                            temp.StorageFileName = clickedFileName;
                                            updateStorageFileRef(temp);
                                            clickedLayout.FindViewById<TextView>(Resource.Id.fileStatus_txt).Text = "downloading";
                                            clickedLayout.FindViewById<RelativeLayout>(Resource.Id.progressBarFile).Visibility = ViewStates.Visible;
                                            CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
                                            if (VelbeTix.Common.isReachable())
                                            {
                                                SchoolLinksAndFilesService schoolFilesDownloadFile_Service = new SchoolLinksAndFilesService(ServiceTag.SchoolFilesDownloadFile, this);
                                                schoolFilesDownloadFile_Service.DownloadFileForLinksNFiles(clickedFileName, clickedPath);
                                            }
                                            else
                                            {
                                                // When offline, the ref and the row go back to "yet
                                                // to download", so the file can be tapped again
                                                // later.
                                                temp.downloading = false;
                                                updateStorageFileRef(temp);
                                                clickedLayout.FindViewById<TextView>(Resource.Id.fileStatus_txt).Text = "yet to download";
                                                clickedLayout.FindViewById<RelativeLayout>(Resource.Id.progressBarFile).Visibility = ViewStates.Gone;
                                                progressBar.Visibility = ViewStates.Gone;
                                                reusables.ShowNetworkAlertMessage(Activity);
                                            }
                                            linkClicked = false;
                                        }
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
                            };
                            file_display_tab.AddView(linkTabLayout);
                        }
                    }
                    else
                    {
                        file_display_tab.Visibility = ViewStates.Gone;
                    }

                    //Link display tab
                    var linkD = layout.FindViewById<LinearLayout>(Resource.Id.linkdisplay);
                    // Only links[0] is shown, even when the alert has several link resources.
                    var links = CyteRix.cyteRix().customGroupAlertNNotificationInfo[position].AlertNotificationResources.Where(obj => obj.ResourceTypeID == 1).ToArray();
                    if (links.Count() > 0)
                    {
                        // Empty link metadata hides the link area. When there are no link
                        // resources at all, the area keeps its layout default.
                        if(links[0].ResourceMetadata != "")
                        {
                            try
                            {
                                linkD.Visibility = ViewStates.Visible;
                                var childLayout = (RelativeLayout)inflater.Inflate(Resource.Layout.GroupAlertNAnnouncementLinksLayout, null);
                                String clickToDownloadTitle = "";
                                string linkUrl = "";
                                clickToDownloadTitle = links[0].ResourceName;
                                linkUrl = links[0].ResourceMetadata;
                                var clickToDownloadView = childLayout.FindViewById<TextView>(Resource.Id.resourceNameTxt);
                                clickToDownloadView.Text = "";
                                if (clickToDownloadTitle != null && linkUrl != null)
                                {
                                    SpannableString content = new SpannableString(clickToDownloadTitle);
                                    content.SetSpan(new UnderlineSpan(), 0, content.Length(), 0);
                                    clickToDownloadView.TextFormatted = content;
                                    clickToDownloadView.SetTextColor(Android.Graphics.Color.ParseColor(Android.App.Application.Context.GetString(Resource.Color.Plus_Blue)));
                                    childLayout.Tag = linkUrl;
                                }
                                linkD.AddView(childLayout);
                                progressBar.Visibility = ViewStates.Gone;
                                childLayout.Click += delegate
                                {
                                    openInBrowser(linkUrl);
                                    reusables.TimerReset(Activity);
                                };
                            }
                            catch (Exception ex)
                            {
                                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                            }
                        }
                        else
                        {
                            linkD.Visibility = ViewStates.Gone;
                        }
                    }
                    //All Popup Windows Shared Common Data

                    PopupWindow pwindo = new PopupWindow(layout, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, true);
                    pwindo.ShowAtLocation(layout, GravityFlags.Center, 0, 0);

                    layout.FindViewById<Button>(Resource.Id.btn_cancel).Click += delegate
                    {
                        popupOpened = false;
                        reusables.LinkedFilerefNumber = -1;
                        pwindo.Dismiss();
                        reusables.TimerReset(Activity);
                    };

                    progressBar.Visibility = ViewStates.Gone;
                }
                else
                {
                    popupOpened = false;
                }

            }
            catch (Exception ex)
            {
                popupOpened = false;
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }

        }
        /// <summary>
        /// Returns true only when StorageFilesRef holds an entry with this exact name whose
        /// downloading flag is set. An entry that is found or idle returns false.
        /// </summary>
        public bool StorageFileStatus(string filename)
        {
            if (reusables.StorageFilesRef == null)
            {
                reusables.StorageFilesRef = new List<reusables.FileRef>();
            }
            // Given an entry ("a.pdf", downloading = true), the name "a.pdf" yields true, while
            // "b.pdf" or an idle "a.pdf" entry yields false.
            var tempRef = reusables.StorageFilesRef.Find(r => (r.StorageFileName == filename && r.downloading) == true);
            if (tempRef == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Hands the URL to whichever app handles ActionView. If that fails, for example when no
        /// app can handle it, generalInsight records the exception and nothing else happens.
        /// </summary>
        public void openInBrowser(string url)
        {
            try
            {
                Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Keeps at most one ref per storage file name. All entries with the same name are removed
        /// and the new one is added, so the last update wins.
        /// </summary>
        public void updateStorageFileRef(reusables.FileRef data)
        {
            try
            {
                if (reusables.StorageFilesRef == null)
                {
                    reusables.StorageFilesRef = new List<reusables.FileRef>();
                }
                reusables.StorageFilesRef.RemoveAll(r => r.StorageFileName == data.StorageFileName);
                reusables.StorageFilesRef.Add(data);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Opens the file at a full path in an external viewer, with the MIME type chosen from the
        /// text after the last dot.
        /// </summary>
        public void openFileNew(string path)
        {
            try
            {
                Java.IO.File file = new Java.IO.File(path);
                Intent intent = new Intent(Intent.ActionView);
                String mime = "application/*";

                // "Report.PDF" gives "pdf" and application/pdf. A path with no dot gives
                // LastIndexOf = -1, so the whole lowercased path is matched and nearly always
                // falls to the default.
                switch (path.Substring(path.LastIndexOf(".") + 1).ToLower())
                {
                    case "zip": mime = "application/zip"; break;
                    case "gif": case "jpg": case "jpeg": case "png": mime = "image/*"; break;
                    case "txt": case "rtf": case "cfg": case "csv": case "conf": case "rc": mime = "text/plain"; break;
                    case "htm": case "html": mime = "text/html"; break;
                    case "pdf": mime = "application/pdf"; break;
                    default: mime = "application/*"; break;
                }

                Android.Net.Uri uri;

                // Below API 24 a plain file URI is passed. From 24 on, FileProvider issues a
                // content URI, which needs a provider registered under the package name plus
                // ".fileprovider".
                if ((int)Android.OS.Build.VERSION.SdkInt < 24)
                {
                    uri = Android.Net.Uri.FromFile(file);
                }
                else
                {
                    uri = Android.Support.V4.Content.FileProvider.GetUriForFile(Activity, Activity.PackageName + ".fileprovider", file);
                }

                intent.SetDataAndType(uri, mime);
                // The viewer gets read access to the content URI. NoHistory keeps the viewer
                // activity out of the history stack once the user leaves it.
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.NoHistory);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Opens a file from the alert popup by storage name: it updates the row to "Found", builds
        /// the full path, and launches a viewer.
        /// </summary>
        public void openFile(String filename)
        {
            try
            {
                if (currentFiles != null)
                {
                    // This is a substring match, so "a.pdf" is accepted if currentFiles holds
                    // "data.pdf". With no match, nothing opens and only the progress bar is
                    // hidden.
                    var containsItem = currentFiles.FirstOrDefault(stringToCheck => stringToCheck.Contains(filename));
                    if (containsItem != null)
                    {
                        if (popupWindow_layout != null)
                        {
                            // If the current popup has no row tagged with this name, _temp is null
                            // and the next line throws. The catch then hides the progress bar and
                            // no viewer starts.
                            var _temp = (RelativeLayout)popupWindow_layout.FindViewWithTag(filename);
                            _temp.FindViewById<TextView>(Resource.Id.fileStatus_txt).Text = "Found";
                            _temp.FindViewById<RelativeLayout>(Resource.Id.progressBarFile).Visibility = ViewStates.Gone;
                        }
                        String fileFullPath = Activity.GetExternalFilesDir(null).AbsolutePath;
                        Java.IO.File file = new Java.IO.File(fileFullPath + filename);
                        Intent intent = new Intent(Intent.ActionView);
                        String mime = "application/*";

                        // Uses the same extension-to-MIME mapping as openFileNew.
                        switch (filename.Substring(filename.LastIndexOf(".") + 1).ToLower())
                        {
                            case "zip": mime = "application/zip"; break;
                            case "gif": case "jpg": case "jpeg": case "png": mime = "image/*"; break;
                            case "txt": case "rtf": case "cfg": case "csv": case "conf": case "rc": mime = "text/plain"; break;
                            case "htm": case "html": mime = "text/html"; break;
                            case "pdf": mime = "application/pdf"; break;
                            default: mime = "application/*"; break;
                        }

                        Android.Net.Uri uri;

                        if ((int)Android.OS.Build.VERSION.SdkInt < 24)
                        {
                            uri = Android.Net.Uri.FromFile(file);
                        }
                        else
                        {
                            uri = Android.Support.V4.Content.FileProvider.GetUriForFile(Activity, Activity.PackageName + ".fileprovider", file);
                        }

                        intent.SetDataAndType(uri, mime);
                        intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                        intent.AddFlags(ActivityFlags.NoHistory);
                        StartActivity(intent);
                    }
                }
                // Runs whether or not a viewer was launched, so the activity spinner never stays
                // up after this call.
                progressBar.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
        }
    }
}
