/*
 * Fills the class screen's report, marking-period and popup views from data held by the object
 * returned by CyteRix.cyteRix() and by static state on reusables. Combined progress report records
 * are grouped by marking-period name into an expandable list. A row of radio buttons pages through
 * report cards two marking periods at a time and keeps the headings in step. Announcement and
 * linked-file popups share one popup layout, and file popups track download state through
 * reusables.LinkedFileStatus, reusables.LinkedFilerefNumber and the activity's popupOpened and
 * linkClicked flags before handing off to downloadComplete. Each public method catches its own
 * exceptions and reports them through reusables.generalInsight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using Android.Webkit;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Support.V7.App;
using Android.Support.V4.View;
using ParentPlus_Android.Activities;
using Android.Support.V4.Widget;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using VelbeTix;
using ParentPlus_Android.Adapter;

namespace ParentPlus_Android
{
    public partial class ClassActivity : CommonActivity , VelbeTix.iCyteRixervice , NavigationView.IOnNavigationItemSelectedListener
    {
        //loading and populating the Combined Progress Report Markingperiods in ExpandableListView
        //source : StudentEdline_Combined_Info[] , destination :List<FilteredMPData>

        public void GetListDataForCombinedProgressReports()
        {
            // Records are grouped by CharName25, in input order: records named "Q1", "Q2", "Q1"
            // give two groups, with "Q1" holding two file entries.
            try
            {
                // binding the MarkPeriod list

                filteredMPDataList = new List<FilteredMPData>();
                List<MPDetails> mpDetails = new List<MPDetails>();

        // A null or empty source still binds an adapter, with the empty list and the "NO-DATA"
        // mode, so the list view is never left without an adapter.
        if (CyteRix.cyteRix().combinedProgressReportsData != null && CyteRix.cyteRix().combinedProgressReportsData.Count() > 0)
        {
            foreach (var item in CyteRix.cyteRix().combinedProgressReportsData)
            {
                // Any followed by FindIndex scans the growing group list for every record, so the
                // cost grows with records times groups.
                if (!filteredMPDataList.Any(x => x.MPName == item.CharName25))
                {
                    FilteredMPData mpFilteredData = new FilteredMPData
                    {
                        MPName = item.CharName25
                    };

                            MPDetails md = new MPDetails
                            {
                                DateModified = item.LastModified,
                                FileName = item.FileName,
                                FilePath = item.FilePath
                            };

                            // A newly built group has no list set in its initializer, so this
                            // creates the details list before the first file is added.
                            mpFilteredData.MPDetails = mpFilteredData.MPDetails != null ? mpFilteredData.MPDetails : new List<MPDetails>();
                            mpFilteredData.MPDetails.Add(md);

                    filteredMPDataList.Add(mpFilteredData);

                }
                else
                {
                    // FindIndex runs the same name test that Any just passed, so the index found
                    // here is a valid position.
                    var index = filteredMPDataList.FindIndex(x => x.MPName == item.CharName25);

                    MPDetails md = new MPDetails
                    {
                        DateModified = item.LastModified,
                        FileName = item.FileName,
                        FilePath = item.FilePath
                    };

                             filteredMPDataList[index].MPDetails = filteredMPDataList[index].MPDetails != null ? filteredMPDataList[index].MPDetails : new List<MPDetails>();
                             filteredMPDataList[index].MPDetails.Add(md);
                }
            }
                    // The "PROGRESSREPORTS" mode string tells the adapter that real groups are
                    // present. The spinner is hidden only after the adapter is bound.
                    listAdapter_ProgressReport = new ProgressReportsExpandableAdapter(this, filteredMPDataList, "PROGRESSREPORTS");
                    Exp_ProgressReport.SetAdapter(listAdapter_ProgressReport);

                    // The group indicator starts 250 units left of screen_widthinDP here, while
                    // the no-data branch moves its start to 100 units past that width.
                    Exp_ProgressReport.SetIndicatorBoundsRelative(screen_widthinDP - 250, 0);
                    progressBar.Visibility = ViewStates.Gone;
        }
        else
        {
                    listAdapter_ProgressReport = new ProgressReportsExpandableAdapter(this, filteredMPDataList, "NO-DATA");
                    Exp_ProgressReport.SetAdapter(listAdapter_ProgressReport);
                    Exp_ProgressReport.SetIndicatorBoundsRelative(screen_widthinDP + 100, 0);
                    progressBar.Visibility = ViewStates.Gone;
        }

            }
            catch(Exception e)
            {
                
                // The spinner is hidden on failure too, so it never stays visible after an error.
                // The null check is there because the failure may happen before the spinner
                // exists.
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
            
        }

        /// <summary>
        /// Rebuilds the paging radio buttons from scratch. It clears the group first, so calling it
        /// again does not duplicate buttons.
        /// </summary>
        public void MPScrollBtns()
        {
            try
            {
                RadioGroup RD = (RadioGroup)FindViewById(Resource.Id.btns_group);
                RD.SetPadding(0, 0, 0, 0);
                FindViewById<LinearLayout>(Resource.Id.scroll_btns).SetPadding(0, 0, 0, 0);
                RD.RemoveAllViews();

                // This is the ceiling of half the card count, one button per pair of marking
                // periods. For example, 5 cards give 2 + 1 = 3 buttons and 4 cards give 2.
                int btn_index = (reusables.markingReportCards.Count() / 2) + ((reusables.markingReportCards.Count()) % 2);

                for (var i = 0; i < btn_index; i++)
                {
             

                    var pBtnInflate = LayoutInflater.From(Android.App.Application.Context);
                    // Each button comes from a freshly inflated layout with no parent. Only the
                    // radio button found inside it is added to the group.
                    var pBtnView = pBtnInflate.Inflate(Resource.Layout.ReniversalCustomRadioButton, null);
                    RadioButton RB = (RadioButton)pBtnView.FindViewById(Resource.Id.rbtn);
                    // The page index is stored twice: in Tag, which the click handler reads back,
                    // and in the Id (10000 + i), which updateDynMPHeading uses to find the button
                    // again.
                    RB.Tag = i;
                    RB.SetPadding(5, 5, 0, 0);
                    RB.Id = 10000 + i;
                    // A click resets the timer, closes an open drawer, saves the page index in
                    // reusables.RC_AllClasses_Swipe_Ref, then refreshes the headings and the class
                    // list adapter.
                    RB.Click += delegate (object sender, EventArgs e)
                    {
                        reusables.TimerReset(this);
                        if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start)==true)
                        {
                            nav_drawer.CloseDrawers();
                        }
                        RadioButton RBS = (RadioButton)sender;
                        reusables.RC_AllClasses_Swipe_Ref = int.Parse(RBS.Tag.ToString());
                        updateDynMPHeading();
                        AllClsAdpter.NotifyDataSetChanged();
                        RBS.Checked = true;
                    };
                    // Only the first button starts checked. reusables.RC_AllClasses_Swipe_Ref is
                    // not reset here, so the headings and adapter keep whatever page they already
                    // had until a click.
                    if (i == 0)
                    {
                        RB.Checked = true;
                    }
                    RD.AddView(RB, i);
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Page p shows cards 2p and 2p + 1. For example, with p = 1 and 3 cards, index 2 fills the
        /// first heading and the second is blanked because index 3 does not exist.
        /// </summary>
        public void updateDynMPHeading()
        {
            try
            {
                int indxRef1 = reusables.RC_AllClasses_Swipe_Ref*2;
                // If no button with this Id exists, FindViewById returns null. Setting Checked
                // then throws, the catch logs it, and neither heading is updated.
                RadioButton RB = progressview.FindViewById<RadioButton>(10000 + reusables.RC_AllClasses_Swipe_Ref);
                RB.Checked = true;

                TextView TV = Exp_heading.FindViewById<TextView>(Resource.Id.MP1_emlinetitle);

                if (reusables.markingReportCards.Count() > indxRef1)
                {
                    TV.Text = reusables.markingReportCards[indxRef1].MarkingPeriodHeader;
                }
                else
                {
                    TV.Text = "";
                }


                int indxRef2 = reusables.RC_AllClasses_Swipe_Ref * 2 + 1;
                TV = Exp_heading.FindViewById<TextView>(Resource.Id.MP2_emlinetitle);
                if (reusables.markingReportCards.Count() > indxRef2)
                {
                    TV.Text = reusables.markingReportCards[indxRef2].MarkingPeriodHeader;
                }
                else
                {
                    TV.Text = "";
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The Export attribute exposes the method under this name to Java, so a layout onClick can
        /// call it. The view's Tag must hold a numeric announcement index, otherwise parsing throws
        /// and the error is logged.
        /// </summary>
        [Java.Interop.Export("openAlertsWindow")]
        public void openAlertsWindow(View v)
        {
            try
            {
                int Tag = int.Parse(v.Tag.ToString());
              
                LayoutInflater alertwindow = (LayoutInflater)GetSystemService(Context.LayoutInflaterService);
                RelativeLayout layout = (RelativeLayout)alertwindow.Inflate(Resource.Layout.UniversalPopupWindow, null);

                TextView TV_title = (TextView)layout.FindViewById(Resource.Id.link_title);
                TV_title.Text = CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements[Tag].Title;


                TextView TV_description = (TextView)layout.FindViewById(Resource.Id.link_description);
                TV_description.Text = CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements[Tag].Description;
                // The popup layout is shared with the file popup, so the file-path line is blanked
                // for announcements.
                layout.FindViewById<TextView>(Resource.Id.link_filepath).Text = "";


                // Full-screen and focusable, so touches outside it do not reach the activity
                // behind it.
                PopupWindow pwindo = new PopupWindow(layout, ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent, true);
                pwindo.ShowAtLocation(layout, GravityFlags.Center, 0, 0);
                Button popcancel = (Button)layout.FindViewById(Resource.Id.pupup_close);

                // The close handler captures this popup instance and dismisses only it.
                popcancel.Click += delegate (object send, EventArgs e)
                {
                    pwindo.Dismiss();
                    reusables.TimerReset(this);

                };
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        [Java.Interop.Export("openFilesPopUpWindow")]
        public void openFilesPopUpWindow(View v)
        {
            try
            {
                // popupOpened stops a second file popup opening over the first. A tap while it is
                // set opens nothing and only clears the flag, so the following tap opens normally.
                if (!popupOpened)
                {
                    linkClicked = false;
                    popupOpened = true;
                    // -1 means no file is tied to the popup yet. It is set to a file ID only when
                    // that file is downloading or being opened.
                    reusables.LinkedFilerefNumber = -1;

                    reusables.TimerReset(this);
                    int Tag = int.Parse(v.Tag.ToString());
                    LayoutInflater alertwindow = (LayoutInflater)GetSystemService(Context.LayoutInflaterService);
                    RelativeLayout layout = (RelativeLayout)alertwindow.Inflate(Resource.Layout.UniversalPopupWindow, null);
                    // The layout is kept on the activity so that code outside this method can
                    // reach its download strip, as the cached-file branch below does.
                    popupWindow_layout = layout;

                    // Setting fileimage loading image
                    WebView LoadingImage = layout.FindViewById<WebView>(Resource.Id.loadingImage);
                    // A local HTML asset in a WebView serves as the loading animation inside the
                    // download strip.
                    LoadingImage.LoadUrl("file:///android_asset/loading_img.html");

                    // The view's Tag indexes ClassLinksFilesInfo; an out-of-range tag throws and
                    // is handled by the catch.
                    SectionClassFileInfo data = CyteRix.cyteRix().student.ClassLinksFilesInfo[Tag];

                    TextView TV_title = (TextView)layout.FindViewById(Resource.Id.link_description);
                    TV_title.Text = data.Description;


                    TextView TV_description = (TextView)layout.FindViewById(Resource.Id.link_filepath);

                    RelativeLayout action_layout = (RelativeLayout)layout.FindViewById(Resource.Id.action_layout);
                    ImageView pop_actimg = action_layout.FindViewById<ImageView>(Resource.Id.pop_action_img);
                    pop_actimg.Visibility = ViewStates.Visible;

                    // Only the exact value "MIS" gets the first icon; any other school, null
                    // included, gets the second.
                    if (reusables.RegisteredSchool == "MIS")
                    {
                        pop_actimg.SetImageResource(Resource.Drawable.Attachment_new_mis);
                    }
                    else
                    {
                        pop_actimg.SetImageResource(Resource.Drawable.Attachment_new_pps);
                    }


                    layout.FindViewById<TextView>(Resource.Id.pop_action_title).Text = "File : ";
                    TV_description.Text = data.SectionFileName;
                    TV_description.SetTextColor(Color.ParseColor("#6C6C6C"));

                    // If this file is already downloading, the strip is shown at once and the
                    // popup is tied to the file's ID, so progress stays visible when the popup is
                    // reopened.
                    if (reusables.LinkedFileStatus != null && reusables.LinkedFileStatus.Find(r => r.ID == data.ID && r.downloading) != null)
                    {
                        layout.FindViewById<RelativeLayout>(Resource.Id.downloadStrip).Visibility = ViewStates.Visible;
                        reusables.LinkedFilerefNumber = data.ID;
                    }
                    action_layout.Click += delegate (object send, EventArgs e)
                    {
                        reusables.TimerReset(this);
                        if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start) == true)
                        {
                            nav_drawer.CloseDrawers();
                        }
                        // linkClicked lets the action run once per popup opening. It is cleared
                        // only when the next file popup opens, so repeat taps in one popup do
                        // nothing.
                        if (!linkClicked)
                        {
                            linkClicked = true;
                            reusables.LinkedFilesRef cachedFile = null;
                            if (reusables.LinkedFileStatus != null)
                            {
                                cachedFile = reusables.LinkedFileStatus.Find(r => r.ID == data.ID);
                            }

                            //entry into list not found
                            if (cachedFile == null)
                            {
                                CyteRix.cyteRix().student.SectionFileInfo = data;
                                layout.FindViewById<RelativeLayout>(Resource.Id.downloadStrip).Visibility = ViewStates.Visible;
                                reusables.LinkedFilerefNumber = data.ID;

                                downloadComplete(ServiceTag.DownloadFilePath);
                                return;
                            }
                            else if (cachedFile.downloading != true)
                            {

                                CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
                                CyteRix.cyteRix().student.SectionFileInfo.ID = cachedFile.ID;
                                CyteRix.cyteRix().student.SectionFileInfo.StorageFileName = cachedFile.StorageFileName;
                                CyteRix.cyteRix().student.SectionFileInfo.StorageFilePath = cachedFile.StorageFilePath;
                                reusables.LinkedFilerefNumber = cachedFile.ID;

                                popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.downloadStrip).Visibility = ViewStates.Visible;

                                downloadComplete(ServiceTag.DownloadFilePath);
                            }
                            progressBar.Visibility = ViewStates.Gone;
                        }

                    };
                    PopupWindow pwindo = new PopupWindow(layout, ViewGroup.LayoutParams.MatchParent,
                        ViewGroup.LayoutParams.MatchParent, true);
                    pwindo.ShowAtLocation(layout, GravityFlags.Center, 0, 0);
                    Button popcancel = (Button)layout.FindViewById(Resource.Id.pupup_close);

                    // Closing clears both the open flag and the file reference, so a later
                    // download status no longer points at this popup.
                    popcancel.Click += delegate (object send, EventArgs e)
                    {

                        popupOpened = false;
                        reusables.LinkedFilerefNumber = -1;
                        pwindo.Dismiss();
                        reusables.TimerReset(this);

                    };
                }
                else
                {
                    popupOpened = false;
                }
            }
            catch (Exception e)
            {
                // The open flag is cleared on failure so the next tap can try again instead of
                // being swallowed by the guard.
                popupOpened = false;
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Keeps at most one entry per StorageFileName: existing matches are removed before the new
        /// entry is added. The list is created on first use.
        /// </summary>
        public void updateStorageFileRef(reusables.FileRef data)
        {
            if (reusables.StorageFilesRef == null)
            {
                reusables.StorageFilesRef = new List<reusables.FileRef>();
            }
            reusables.StorageFilesRef.RemoveAll(r => r.StorageFileName == data.StorageFileName);
            reusables.StorageFilesRef.Add(data);
        }

        /// <summary>
        /// Returns true only when an entry with this exact name exists and is flagged as
        /// downloading. An unknown name gives false.
        /// </summary>
        public bool StorageFileStatus(string filename)
        {
            if (reusables.StorageFilesRef == null)
            {
                reusables.StorageFilesRef = new List<reusables.FileRef>();
            }
            var status = reusables.StorageFilesRef.Find(r => r.StorageFileName == filename && r.downloading);
            if (status == null)
                return false;
            return true;
        }

        /// <summary>
        /// The tag's position is saved in interpassable_position for later use, and the
        /// announcement ID is looked up in reusables.LinksInformation before any network call.
        /// </summary>
        [Java.Interop.Export("openExtraDetails")]
        public void openExtraDetails(View v)
        {
            try
            {
                
                progressBar.Visibility = ViewStates.Visible;
                string str = v.Tag.ToString();
                interpassable_position = int.Parse(str);
                int id = CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements[interpassable_position].AnnouncementId;
                if (reusables.LinksInformation == null)
                {
                    reusables.LinksInformation = new List<reusables.LinksInfo>();
                }
                //checking for the entry into the list .
                var linkObject = reusables.LinksInformation.Find(r => r.ID == id);
                // On a cache miss, RowID records which announcement was requested and the details
                // are fetched under the NotificationAlertDetailInfo tag. Without a network, the
                // spinner is hidden and an alert is shown instead.
                if (linkObject == null)
                {
                    RowID = id;
                    if (VelbeTix.Common.isReachable())
                    {
                        CommunicationService CS2 = new CommunicationService(ServiceTag.NotificationAlertDetailInfo, this);
                        CS2.downloadNotificationAlertDetails(id);
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                }
                else
                {
                    // On a cache hit, the stored entry becomes linksInfo and the detail popup
                    // opens without a request.
                    progressBar.Visibility = ViewStates.Gone;
                    linksInfo = linkObject;
                    openPopUpWindowDetail(0);
                }

            }
            catch (Exception e)
            {
                // On failure the detail data is cleared and downloadComplete runs with the same
                // tag, so the usual completion path handles the missing data.
                popupOpened = false;
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
                CyteRix.cyteRix().student.NotificationAlertDetailInfo = null;
                downloadComplete(ServiceTag.NotificationAlertDetailInfo);
            }
        }
    }
}
