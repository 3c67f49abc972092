/*
 * UI tests for a child's class screens on the simulated phone: the class list with its homework,
 * the drawer toggles, withdrawn courses, the class summary, links, files, downloads, and homework
 * and quiz details. Every test starts with OpenChild, then drives the app through Phone taps and
 * item picks. It checks the outcome as substrings of the Screen text dump. Ids with a "#n" suffix
 * appear in both the taps and the expected text. Downloads are checked through Phone.Outside and
 * the files saved under DataFolder.
 */
using System.IO;
using System.Linq;
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class ClassesTests : ChildScreenTest
    {
        [Fact]
        public void ClassesTabListsSectionsAndHomework()
        {
            OpenChild();
            Phone.Tap("btn2");
            // Screen is read once into s so that every assertion below checks the same rendering.
            var s = Screen;
            // In a spinner's text the selected entry is wrapped in parentheses and the rest
            // follow, separated by " | ". LinksAndFilesListedByFolder shows the parentheses moving
            // when another item is picked.
            Assert.Contains("ScrollSections Spinner (Algebra II) | Biology | English 10", s);
            Assert.Contains("common_welcom_text1#0 TextView \"Factoring worksheet\"", s);
            Assert.Contains("txtstatus#0 TextView \"Completed\"", s);
            // Row index 1 is "Polynomial practice", which is the row HomeworkOpensItsDetail taps
            // as bgview_gs_select#1.
            Assert.Contains("common_welcom_text1#1 TextView \"Polynomial practice\"", s);
        }

        [Fact]
        public void MenuButtonClosesTheDrawerItOpened()
        {
            OpenChild();
            Phone.Tap("btnMenu");
            Assert.Contains("mnu_settings", Screen);
            // A second tap on btnMenu must close the drawer the first tap opened, so mnu_settings
            // leaves the screen.
            Phone.Tap("btnMenu");
            Assert.DoesNotContain("mnu_settings", Screen);
            Phone.Back();
            // Two taps on btn_menuopen must likewise leave the drawer closed, and must not bring
            // up an "app error" screen.
            Phone.Tap("btn_menuopen");
            Phone.Tap("btn_menuopen");
            Assert.DoesNotContain("mnu_settings", Screen);
            Assert.DoesNotContain("app error", Screen);
        }

        [Fact]
        public void WithdrawnCourseOnlyAmongScoreClasses()
        {
            OpenChild(1);
            Phone.Tap("btn2");
            // OpenChild(1) picks a child whose class tab lists only Biology and World History. The
            // trailing "\n" in the expected text makes sure nothing follows World History.
            Assert.Contains("ScrollSections Spinner (Biology) | World History\n", Screen);
            Phone.Tap("btn1");
            Phone.Item("lsstuItm", 0);
            // The lsstuItm path lists the same classes plus English 10 marked "(Withdrawn)". A
            // withdrawn course must appear only there.
            Assert.Contains("spnFiles Spinner (Biology) | World History | English 10(Withdrawn)", Screen);
        }

        [Fact]
        public void SummaryShowsClassPageWithSchoolImageLinks()
        {
            OpenChild();
            Phone.Tap("btn2");
            Phone.Tap("Summary");
            // Pictures in the summary are rendered as "[image URL]" with an absolute address on
            // the portal host.
            Assert.Contains("Algebra II covers functions, polynomials and logarithms. [image https://www.portal.example/TeacherClassDetails/algebra.png]", Screen);
        }

        [Fact]
        public void LinksAndFilesListedByFolder()
        {
            OpenChild();
            Phone.Tap("btn2");
            Phone.Tap("Links");
            Assert.Contains("common_welcom_text1 TextView \"Graphing calculator\"", Screen);
            Phone.Tap("Files");
            Assert.Contains("spnFiles Spinner (Class Folder) | Worksheets", Screen);
            Assert.Contains("common_welcom_text1 TextView \"Chapter 4 worksheet\"", Screen);
            Phone.Item("spnFiles", 1);
            // After item 1 is picked, the parentheses move to Worksheets and the list switches to
            // that folder's file name.
            Assert.Contains("spnFiles Spinner Class Folder | (Worksheets)", Screen);
            Assert.Contains("common_welcom_text2 TextView \"worksheet-ch4.pdf\"", Screen);
        }

        [Fact]
        public void ClassFileDownloadsAndOpens()
        {
            OpenChild();
            Phone.Tap("btn2");
            Phone.Tap("Files");
            Phone.Tap("arrowview_gs_updaterc");
            Phone.Tap("action_layout");
            // Single also fails unless exactly one outside open is recorded at this point.
            Assert.Contains("f-worksheet-ch4.pdf (application/pdf)", Phone.Outside.Single());
            // The saved copy is looked for anywhere under DataFolder by its "f-" prefixed name.
            // Single fails on zero or on several copies, and the contents must match the server's
            // file text.
            var saved = Directory.GetFiles(DataFolder, "*f-worksheet-ch4.pdf", SearchOption.AllDirectories).Single();
            Assert.Equal("Chapter 4 worksheet.", File.ReadAllText(saved));
            Phone.Tap("pupup_close");
            Phone.Tap("arrowview_gs_updaterc");
            Phone.Tap("action_layout");
            // The second try on the same file offers a choice, and "Open Existing File" must still
            // open it outside.
            Phone.Press("Open Existing File");
            Assert.Contains("f-worksheet-ch4.pdf (application/pdf)", Phone.Outside.Single());

            // After a restart and a fresh sign-in (studentimage#0 replaces OpenChild), the saved
            // file must still be recognised as existing.
            RestartApp();
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("studentimage#0");
            Phone.Tap("btn2");
            Phone.Tap("Files");
            Phone.Tap("arrowview_gs_updaterc");
            Phone.Tap("action_layout");
            Phone.Press("Open Existing File");
            Assert.Contains("f-worksheet-ch4.pdf (application/pdf)", Phone.Outside.Single());
            Phone.Tap("pupup_close");
            Phone.Tap("arrowview_gs_updaterc");
            Phone.Tap("action_layout");
            // "Download Again" must also end with the file opened outside.
            Phone.Press("Download Again");
            Assert.Contains("f-worksheet-ch4.pdf (application/pdf)", Phone.Outside.Single());
        }

        [Fact]
        public void HomeworkOpensItsDetail()
        {
            OpenChild();
            Phone.Tap("btn2");
            Phone.Tap("bgview_gs_select#1");
            var s = Screen;
            Assert.Contains("titleText TextView \"Polynomial practice\"", s);
            Assert.Contains("descriptionText TextView \"Exercises 4.1 to 4.3.\"", s);
            Assert.Contains("TextView \"exercises-4.pdf\"", s);
            // Until the attachment is fetched, HidStorageStatus reads "yet to download".
            Assert.Contains("HidStorageStatus TextView \"yet to download\"", s);
        }

        [Fact]
        public void HomeworkFileAlreadyOnPhoneOpensExisting()
        {
            OpenChild();
            Phone.Tap("btn2");
            Phone.Tap("bgview_gs_select#1");
            // Tapping the attachment downloads it. The popup is then closed and the same homework
            // reopened, so the status is read afresh as "Found".
            Phone.Tap("exercises-4.pdf");
            Phone.Tap("btn_close_popup");
            Phone.Tap("bgview_gs_select#1");
            Assert.Contains("HidStorageStatus TextView \"Found\"", Screen);
            Phone.Tap("exercises-4.pdf");
            Assert.Contains("There is already a file with the same name in this device.", Screen);
            Phone.Press("Open Existing File");
            Assert.Contains("f-exercises-4.pdf (application/pdf)", Phone.Outside.Single());
        }

        [Fact]
        public void QuizOpensItsDetail()
        {
            OpenChild();
            // The quiz is reached through Lesson Plans, the first unit, its activity and then the
            // second truncLayout entry.
            Phone.Tap("Lesson Plans");
            Phone.Tap("uLnamLayout#0");
            Phone.Tap("rl_activity");
            Phone.Tap("truncLayout#1");
            var s = Screen;
            Assert.Contains("nameTxt TextView \"Polynomials quiz\"", s);
            Assert.Contains("description TextView \"Ten questions on adding polynomials.\"", s);
            Assert.Contains("duration TextView \"20 minutes\"", s);
            Assert.Contains("cname TextView \"Unit 4: Polynomials\"", s);
            Assert.Contains("subname TextView \"Adding polynomials\"", s);
        }
    }
}
