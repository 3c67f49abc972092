/*
 * Tests for the school Links and Files screen: a folder file that downloads and opens, links
 * opened from the list and from the popup, the offer to reuse a file already on the phone, and a
 * file the server lacks. Each test enters through OpenFolder and checks the Screen text dump.
 */
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class LinksAndFilesTests : AppTest
    {
        /// <summary>
        /// Signs in, opens drawer item 11, checks the three folders and picks folder by its 0-based
        /// index.
        /// </summary>
        void OpenFolder(int folder)
        {
            SignInBehindLicence("parent1", "secret1");
            OpenDrawer(11);
            Assert.Contains("folderids Spinner (School Folder) | Forms | Handbooks", Screen);
            Phone.Item("folderids", folder);
        }

        [Fact]
        public void FolderFileDownloadsAndOpens()
        {
            OpenFolder(1);
            Assert.Contains("common_welcom_text2#0 TextView \"Field trip permission slip\"", Screen);
            Phone.Tap("common_welcom_text2#0");
            Assert.Contains("txtFiltered TextView \"File : \"", Screen);
            Phone.Tap("filename");
            Assert.Contains("-- opened outside the app: android.intent.action.VIEW content://", Screen);
            Assert.Contains("/external/files/f-permission.pdf (application/*)", Screen);
        }

        [Fact]
        public void LinksOpenOutsideFromListAndPopup()
        {
            OpenFolder(0);
            // In folder 0 the link row opens outside straight from the list.
            Phone.Tap("common_welcom_text2");
            Assert.Contains("-- opened outside the app: android.intent.action.VIEW http://127.0.0.1/lunch", Screen);
            Phone.Item("folderids", 1);
            // In folder 1 the arrow on row 1 opens a popup labelled "Link : ", and tapping
            // filename opens it outside.
            Phone.Tap("arrowview_gs_updaterc_1#1");
            Assert.Contains("txtFiltered TextView \"Link : \"", Screen);
            Phone.Tap("filename");
            Assert.Contains("-- opened outside the app: android.intent.action.VIEW http://127.0.0.1/tormeto", Screen);
        }

        [Fact]
        public void SameFileAgainOffersTheExistingOne()
        {
            OpenFolder(2);
            Phone.Tap("common_welcom_text2#0");
            Phone.Tap("filename");
            // The popup is closed and the same file chosen again, so the second tap finds the
            // saved copy.
            Phone.Tap("btnClosePopupWindow");
            Phone.Tap("common_welcom_text2#0");
            Phone.Tap("filename");
            Assert.Contains("\"There is already a file with the same name in this device.\" [Download Again] [Open Existing File]", Screen);
            Phone.Press("Open Existing File");
            Assert.Contains("f-handbook.pdf", Screen);
        }

        [Fact]
        public void FileTheServerLacksIsNotFound()
        {
            OpenFolder(2);
            // The second handbook row names a file the server cannot return. A "File not found"
            // toast must show and nothing may open outside.
            Phone.Tap("common_welcom_text2#1");
            Phone.Tap("filename");
            Assert.Contains("-- toast: File not found", Screen);
            Assert.DoesNotContain("opened outside", Screen);
        }
    }
}
