/*
 * Fills the class folder spinner for the current tab and starts a download of the chosen folder's
 * links or files whenever a folder is selected. populateFolders takes the folder list from the
 * shared student record according to current_tag, drops entries without a description, and puts a
 * "Class Folder" entry with a null id first. The selection handler reads section_list and
 * sectionPos only when it fires, so these must hold a valid section by then. If building the
 * spinner throws, the catch block starts the download straight away with the first entry of
 * FolderId_list, or null when it is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using VelbeTix;
using ParentPlus_Android.Activities;
using static VelbeTix.Common;
using static Android.Widget.AdapterView;

namespace ParentPlus_Android
{
    public partial class ClassActivity : CommonActivity,
       NavigationView.IOnNavigationItemSelectedListener, iCyteRixervice
    {
        /// <summary>
        /// Holds the handler attached by the last populateFolders call so that the next call can
        /// detach it.
        /// </summary>
        private EventHandler<AdapterView.ItemSelectedEventArgs> folderSelectedHandler;

        public void populateFolders()
        {
            try
            {
                // Both lists are reset first because the catch block reads FolderId_list, which
                // then holds either these empty lists or the ids built below.
                FolderId_list = new List<int?>();
                FolderName_List = new List<string>();

                List<LabelAndTagsInfo> folderlist = new List<LabelAndTagsInfo>();

                // "CLSLinks" selects the links folders; any other tag uses the list of all class
                // folders.
                if (current_tag == "CLSLinks")
                {
                    folderlist = CyteRix.cyteRix().student.ClassesLinksFolderInfo.ToList();

                }
                else
                {
                    if(CyteRix.cyteRix().student.ClassesAllFolderInfo != null)
                    {
                        folderlist = CyteRix.cyteRix().student.ClassesAllFolderInfo.ToList();
                    }
                    else
                    {
                        // A null array is replaced on the shared student record with an empty one,
                        // so later readers see an empty array and the spinner shows only the
                        // leading entry.
                        CyteRix.cyteRix().student.ClassesAllFolderInfo = new LabelAndTagsInfo[0];
                        folderlist = CyteRix.cyteRix().student.ClassesAllFolderInfo.ToList();
                    }
                   
                }

                // Entries are filtered before both projections so that names and ids stay aligned
                // by index; folders (5,"A"), (7,null) and (9,"B") give names [A, B] and ids [5,
                // 9].
                folderlist = folderlist.Where(item => item.LabelTagDescription != null).ToList();
                FolderName_List = folderlist.Select(row => row.LabelTagDescription).ToList();
                FolderId_list = folderlist.Select(row => (int?)row.LabelTagID).ToList();

                // The leading entry shifts every folder down one place, so spinner position n maps
                // to FolderId_list[n] and position 0 requests with a null folder id.
                FolderName_List.Insert(0, "Class Folder");
                FolderId_list.Insert(0, null);

                FilesSpinnerArrayAdapter = new ArrayAdapter<string>(this, Resource.Layout.reusing_spinner, Resource.Id.reusing_spinner, FolderName_List);
                FilesSpinnerArrayAdapter.SetDropDownViewResource(Resource.Layout.reusing_spinner_dropdown);
                folderIds.Adapter = FilesSpinnerArrayAdapter;

                // The handler from an earlier call is detached before a new one is attached, so
                // one selection starts a single download.
                if (folderSelectedHandler != null)
                {
                    folderIds.ItemSelected -= folderSelectedHandler;
                }
                folderSelectedHandler = (sender, e) =>
                {
                    progressBar.Visibility = ViewStates.Visible;

                    var spinner = (Spinner)sender;
                    // The position is used as an index into FolderId_list, which works only
                    // because both lists were built in the same order.
                    int item = spinner.SelectedItemPosition;

                    if (current_tag == "CLSLinks")
                    {
                        // A missing or out-of-range section hides the progress bar and skips the
                        // request.
                        if (section_list == null || sectionPos >= section_list.Count() || sectionPos < 0)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            return;
                        }
                        if (isReachable())
                        {
                            // The ServiceTag given to CourseSevice tells links requests apart from
                            // files requests.
                            CourseSevice cs = new CourseSevice(ServiceTag.ClassLinksInfo, this);
                            
                            cs.downloadClassesLinksDetailInformation(section_list[sectionPos], FolderId_list[item]);
                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowNetworkAlertMessage(this);
                            return;
                        }
                    }
                    else
                    {
                        if (section_list == null || sectionPos >= section_list.Count() || sectionPos < 0)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            return;
                        }
                        if (isReachable())
                        {
                            // The files branch uses its own ServiceTag and download call but the
                            // same section and folder lookup.
                            CourseSevice cs = new CourseSevice(ServiceTag.ClassLinksFilesInfo, this);
                         
                            cs.downloadClassesFilesDetailInformation(section_list[sectionPos], FolderId_list[item]);
                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowNetworkAlertMessage(this);
                            return; 
                        }
                    }

                };
                folderIds.ItemSelected += folderSelectedHandler;

            }
            catch (Exception)
            {
                try
                {
                    // The fallback shows the progress bar and then repeats the branch logic of the
                    // handler without a spinner position.
                    if (progressBar != null)
                    {
                        progressBar.Visibility = ViewStates.Visible;
                    }
                    if (isReachable())
                    {
                        if (current_tag == "CLSLinks")
                        {
                            if (section_list != null && sectionPos < section_list.Count() && sectionPos >= 0)
                            {
                                CourseSevice cs = new CourseSevice(ServiceTag.ClassLinksInfo, this);
                               
                                cs.downloadClassesLinksDetailInformation(section_list[sectionPos], FolderId_list.FirstOrDefault());
                            }
                        }
                        else
                        {
                            if (section_list != null && sectionPos < section_list.Count() && sectionPos >= 0)
                            {
                                CourseSevice cs = new CourseSevice(ServiceTag.ClassLinksFilesInfo, this);
                              
                                cs.downloadClassesFilesDetailInformation(section_list[sectionPos], FolderId_list.FirstOrDefault());
                            }

                        }
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;

                        reusables.ShowNetworkAlertMessage(this);
                    }
                }
                catch (Exception ex1)
                {
                    // A failure in the fallback is only logged with the class and method name.
                    reusables.generalInsight(ex1, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }

        }
    }
}
