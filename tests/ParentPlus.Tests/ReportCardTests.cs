/*
 * Checks the Report Card and Performance tabs of a child's Progress screen: grades per marking
 * period, GPA rows, skills, narratives and comments, a hidden grade level, and a school with
 * narratives turned off. Every test starts with OpenChild from ChildScreenTest, and the one
 * setting change is made before it.
 */
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class ReportCardTests : ChildScreenTest
    {
        [Fact]
        public void ReportCardShowsGradesByPeriodAndGpa()
        {
            OpenChild();
            Phone.Tap("Report Card");
            var s = Screen;
            Assert.Contains("MP1_emlinetitle TextView \"Q1\"", s);
            Assert.Contains("grade_1#0 TextView \"A\"", s);
            Assert.Contains("subject_name#0 TextView \"Algebra II\"", s);
            Assert.Contains("grade_1#1 TextView \"B+\"", s);
            // The GPA rows share ids, so #6 picks the seventh one, where Simp GPA reads 3.6 for
            // Emma.
            Assert.Contains("gpa_type_text#6 TextView \"Simp GPA\"", s);
            Assert.Contains("gpa_value_text#6 TextView \"3.6\"", s);
        }

        [Fact]
        public void SkillsNarrativeAndCommentsOfTheCourse()
        {
            OpenChild();
            Phone.Tap("Report Card");
            Phone.Tap("Skills");
            Assert.Contains("common_welcom_text_skills1#0 TextView \"Problem solving\"", Screen);
            Assert.Contains("common_welcom_text_skills2#0 TextView \"4\"", Screen);
            Phone.Tap("Narratives");
            Assert.Contains("html: \"Emma is a careful and confident mathematician.\"", Screen);
            // btnleft moves the narrative from Quarter 2 back to Quarter 1, whose own text
            // replaces the first.
            Phone.Tap("btnleft");
            Assert.Contains("tv_currentMp TextView \"Quarter 1\"", Screen);
            Assert.Contains("html: \"Q1: excellent work on linear equations.\"", Screen);
            Phone.Tap("Comments");
            Assert.Contains("txtmarkingperiod_progress11 TextView \"Participates well in class.\"", Screen);
        }

        [Fact]
        public void HiddenGradeLevelShowsNoInformationAndGpaWithoutDataIsZero()
        {
            // OpenChild(1) opens the second child. The message must show and no subject rows
            // appear, while the same GPA row falls back to 0.
            OpenChild(1);
            Phone.Tap("Report Card");
            var s = Screen;
            Assert.Contains("txt_Message TextView \"No information available.\"", s);
            Assert.Contains("gpa_value_text#6 TextView \"0\"", s);
            Assert.DoesNotContain("subject_name", s);
        }

        [Fact]
        public void PerformanceNarrativeOfTheCurrentPeriod()
        {
            OpenChild();
            Phone.Tap("Performance");
            Phone.Tap("Narratives");
            Assert.Contains("html: \"Q2 so far: strong quiz results.\"", Screen);
        }

        [Fact]
        public void SchoolWithoutNarrativesHasNoNarrativesTab()
        {
            Server.State.Row("Schools", "SchoolCode", "pcaupper")["ShowNarratives"] = false;
            OpenChild();
            Phone.Tap("Performance");
            // Categories stays as a tab while Narratives, matched with its quotes, is gone once
            // ShowNarratives is false.
            Assert.Contains("RadioButton [ ] \"Categories\"", Screen);
            Assert.DoesNotContain("\"Narratives\"", Screen);
        }
    }
}
