/*
 * Tests for the school directory: the staff, parents and students tabs, search, the letter index,
 * and the email and phone fields that hand off to other apps. Every test enters through
 * OpenDirectory and checks the Screen text dump.
 */
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class DirectoryTests : AppTest
    {
        /// <summary>
        /// Signs in past the licence, opens drawer item 10 and fails at once unless
        /// DirectoryActivity is on top.
        /// </summary>
        void OpenDirectory()
        {
            SignInBehindLicence("parent1", "secret1");
            OpenDrawer(10);
            Assert.Contains("== DirectoryActivity ==", Screen);
        }

        [Fact]
        public void StaffListedWithSchoolFieldsAndPhotos()
        {
            OpenDirectory();
            var screen = Screen;
            // Staff is the tab checked on entry. Names are grouped under letter headers such as
            // "D" (board_txt_directory).
            Assert.Contains("Employees RadioButton [x] \"Staff\"", screen);
            Assert.Contains("board_txt_directory#0 TextView \"D\"", screen);
            Assert.Contains("explaintxt_dir#0 TextView \"David Chen\"", screen);
            Assert.Contains("explaintxt_dir_dir#0 TextView \"Title: \"", screen);
            Assert.Contains("txt_dir_dir#0 TextView \"Science Teacher\"", screen);
            Assert.Contains("explaintxt_dir#4 TextView \"Maria Rivera\"", screen);
            // Maria Rivera, at row 4, must be shown with a photo.
            Assert.Contains("explaintxt_dir_root_img#4 ImageView image (", screen);
            // "View Students" belongs only to the parents tab.
            Assert.DoesNotContain("View Students", screen);
        }

        [Fact]
        public void ParentsTabShowsAParentsChildren()
        {
            OpenDirectory();
            Phone.Tap("parents");
            Assert.Contains("explaintxt_dir#0 TextView \"Gale Grant\"", Screen);
            // viewstudents#0 opens a list of that parent's children. While it is open the parent
            // list is not on screen, and btn_closestudent brings the list back.
            Phone.Tap("viewstudents#0");
            Assert.Contains("TextView \"Student Name : Olivia Grant\"", Screen);
            Assert.DoesNotContain("Gale Grant", Screen);
            Phone.Tap("btn_closestudent");
            Assert.Contains("explaintxt_dir#3 TextView \"Sam Parker\"", Screen);
            Phone.Tap("students");
            // Picking students must uncheck parents, as the tabs are radio buttons.
            Assert.Contains("parents RadioButton [ ]", Screen);
        }

        [Fact]
        public void SearchNarrowsEmptyShowsNoInformationClearListsAll()
        {
            OpenDirectory();
            Phone.Tap("students");
            Phone.Type("srchtxt", "em");
            Phone.Tap("btn_search");
            // "em" must keep Emma Parker and drop Liam Parker.
            Assert.Contains("explaintxt_dir TextView \"Emma Parker\"", Screen);
            Assert.DoesNotContain("Liam Parker", Screen);
            Phone.Type("srchtxt", "zzz");
            Phone.Tap("btn_search");
            // A search with no match shows "No information available.", and btn_searchclear
            // restores the full list.
            Assert.Contains("txt_Message TextView \"No information available.\"", Screen);
            Phone.Tap("btn_searchclear");
            Assert.Contains("\"Ava Lock\"", Screen);
            Assert.Contains("\"Olivia Grant\"", Screen);
        }

        [Fact]
        public void EmailOpensMailAppAndPhoneOpensDialer()
        {
            OpenDirectory();
            Phone.Tap("txt_dir_dir#1");
            // The email field starts a SEND intent typed message/rfc822 with the address as EMAIL
            // extra. The phone field starts DIAL with a tel: URI.
            Assert.Contains("android.intent.action.SEND (message/rfc822) {android.intent.extra.EMAIL=[d.chen@tormeto.example.org]}", Screen);
            Phone.Tap("txt_dir_dir#2");
            Assert.Contains("android.intent.action.DIAL tel:555-010-1112", Screen);
        }

        [Fact]
        public void LetterWithoutNamesJumpsToTheNextLetter()
        {
            OpenDirectory();
            Phone.Tap("alpha_I");
            // No name starts with I, so alpha_I scrolls to row 8, the next letter's section, whose
            // header is "M".
            Assert.Contains("datalist ListView scrolled to [8]", Screen);
            Assert.Contains("board_txt_directory#4 TextView \"M\"", Screen);
        }
    }
}
