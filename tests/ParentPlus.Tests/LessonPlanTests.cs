/*
 * Drives a child's Lesson Plans screen through simulated taps and checks the rendered screen text
 * against the server's sample lessons. Each test starts from OpenChild, and most go through
 * OpenLesson, which opens a lesson row by its index in the default section. Indexes are positions
 * in the shown lists, so tests break if the sample data is reordered. The download test also reads
 * the saved file from DataFolder and restarts the app, to check that the file is still offered as
 * already downloaded.
 */
using System.IO;
using System.Linq;
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class LessonPlanTests : ChildScreenTest
    {
        /// <summary>
        /// Index 0 is "Adding polynomials" and 1 is "Multiplying polynomials" in the Algebra II
        /// section.
        /// </summary>
        void OpenLesson(int lesson)
        {
            OpenChild();
            Phone.Tap("Lesson Plans");
            Phone.Tap("uName#" + lesson);
        }

        [Fact]
        public void LessonOpensSummaryActivitiesResourcesAndStandards()
        {
            OpenChild();
            Phone.Tap("Lesson Plans");
            var s = Screen;
            // No section is picked here, so the asserts below rely on Algebra II's unit and
            // lessons being shown first.
            Assert.Contains("ScrollSections Spinner (Algebra II) | Biology | English 10", s);
            Assert.Contains("tv_listHeadings TextView \"Unit 4: Polynomials\"", s);
            Assert.Contains("uName#1 TextView \"Multiplying polynomials\"", s);
            Phone.Tap("uName#0");
            Assert.Contains("lesson_name TextView \"Adding polynomials\"", Screen);
            Assert.Contains("wvSTU WebView html: \"Add and subtract polynomials.\"", Screen);
            Phone.Tap("Activities");
            Assert.Contains("bo#0 TextView \"Polynomial practice\"", Screen);
            Assert.Contains("bh#1 TextView \"Quiz\"", Screen);
            Phone.Tap("Digital Resources");
            Assert.Contains("bh#1 TextView \"polynomial-notes.pdf\"", Screen);
            Phone.Tap("Standards");
            Assert.Contains("bh TextView \"A.APR.1\"", Screen);
            Phone.Tap("btn_closelesson");
            // The missing lesson_name view proves that the lesson view was closed, not only
            // scrolled.
            Assert.DoesNotContain("lesson_name", Screen);
        }

        [Fact]
        public void OtherSectionsShowTheirUnitsOrNoData()
        {
            OpenChild();
            Phone.Tap("Lesson Plans");
            // Position 1 is Biology, which has a unit. Position 2 is English 10, which has none,
            // so the heading shows the no-data text and no rows are listed.
            Phone.Item("ScrollSections", 1);
            Assert.Contains("uName TextView \"The cell membrane\"", Screen);
            Phone.Item("ScrollSections", 2);
            Assert.Contains("tv_listHeadings TextView \"No data to display.\"", Screen);
            Assert.DoesNotContain("uName", Screen);
        }

        [Fact]
        public void LessonWithoutActivitiesShowsNoData()
        {
            OpenLesson(1);
            Phone.Tap("Activities");
            Assert.Contains("n TextView \"No data to display.\"", Screen);
        }

        [Fact]
        public void QuizShowsUnitLessonAndQuizNames()
        {
            OpenLesson(0);
            Phone.Tap("Activities");
            // Row 1 of the activities is the entry shown as "Quiz" in the first test.
            Phone.Tap("bo#1");
            var s = Screen;
            Assert.Contains("cname TextView \"Unit 4: Polynomials\"", s);
            Assert.Contains("subname TextView \"Adding polynomials\"", s);
            Assert.Contains("nameTxt TextView \"Polynomials quiz\"", s);
            Assert.Contains("duration TextView \"20 minutes\"", s);
        }

        [Fact]
        public void LessonFileIsDownloadedAndOpened()
        {
            OpenLesson(0);
            Phone.Tap("Digital Resources");
            Phone.Tap("bo#1");
            Phone.Tap("tableRow3");
            // The file's name is matched recursively under DataFolder because its exact folder is
            // not fixed. Single fails if the file was saved more than once.
            Assert.Contains(Phone.Outside, o => o.Contains("polynomial-notes.pdf"));
            var file = Directory.GetFiles(DataFolder, "*polynomial-notes.pdf", SearchOption.AllDirectories).Single();
            Assert.Equal("Notes: adding polynomials.", File.ReadAllText(file));
            Phone.Tap("clsbtn");
            // The file now exists, so a choice dialog is offered, and "Open Existing File" opens
            // it without downloading it again.
            Phone.Tap("bo#1");
            Phone.Tap("tableRow3");
            Phone.Press("Open Existing File");
            Assert.Contains("polynomial-notes.pdf", Phone.Outside.Single());

            // The app is restarted and signed in again, to show that the saved file is still
            // recognised and offered after a restart.
            RestartApp();
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("studentimage#0");
            Phone.Tap("Lesson Plans");
            Phone.Tap("uName#0");
            Phone.Tap("Digital Resources");
            Phone.Tap("bo#1");
            Phone.Tap("tableRow3");
            Phone.Press("Open Existing File");
            Assert.Contains("polynomial-notes.pdf", Phone.Outside.Single());
            Phone.Tap("clsbtn");
            Phone.Tap("bo#1");
            Phone.Tap("tableRow3");
            // "Download Again" also ends with the file opened outside the app.
            Phone.Press("Download Again");
            Assert.Contains("polynomial-notes.pdf", Phone.Outside.Single());
        }

        [Fact]
        public void RtfLessonFileIsShownInAView()
        {
            OpenLesson(1);
            Phone.Tap("Digital Resources");
            Phone.Tap("bo");
            Phone.Tap("tableRow3");
            // Unlike the PDF, the RTF file is shown inside the app in a WebView with a local file
            // URL. The ".*" pattern accepts any folder.
            Assert.Matches("smdWebView WebView url=file://.*multiplying.rtf", Screen);
        }
    }
}
