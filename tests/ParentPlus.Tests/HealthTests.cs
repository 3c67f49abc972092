/*
 * Tests for the daily health questionnaire. They cover answering each question, the Yes warning
 * dialog, an unanswered question, a rejected submit, the privacy policy link, and moving between
 * children. Stored answers are read back from the server's HealthResponses rows.
 */
using System.Linq;
using Android.StandIn;
using VelbeTix;
using Xunit;

namespace ParentPlus.Tests
{
    public class HealthTests : AppTest
    {
        /// <summary>
        /// UserGuid of the child Noah Grant, used to pick that child's stored answers.
        /// </summary>
        const string Noah = "5d000000-0000-4000-8000-000000001004";

        /// <summary>
        /// Signs in as parent2, picks the second school, passes the licence for groupsPermission,
        /// checks the intro text and starts. Noah Grant must be the first child shown.
        /// </summary>
        void StartQuestionnaire()
        {
            SignIn("parent2", "secret2");
            Phone.Item("GridViewSwitchSchools", 1);
            PassLicence(ServiceTag.groupsPermission);
            Assert.Contains("tv_maincontent TextView \"Please answer these questions for each child before school each day.\"", Screen);
            Phone.Tap("tv_start");
            Assert.Contains("tv_name TextView \"Noah Grant\"", Screen);
        }

        /// <summary>
        /// Keeps the rows for guid, orders them by QuestionId and joins their Response values. For
        /// example N, N, Y gives "NNY", and "" means nothing was stored.
        /// </summary>
        string Answers(string guid)
        {
            return string.Concat(Server.State.Rows("HealthResponses").Where(r => (string)r["UserGuid"] == guid).OrderBy(r => (int)r["QuestionId"]).Select(r => (string)r["Response"]));
        }

        [Fact]
        public void AnswersAreSubmittedAndHomeFollows()
        {
            StartQuestionnaire();
            Assert.Contains("questionsScreeching#0 TextView \"Does your child have a fever of 100.4F or higher?\"", Screen);
            Phone.Check("NoButton#0");
            Phone.Check("NoButton#1");
            Phone.Check("NoButton#2");
            Phone.Tap("img_done");
            Assert.Contains("== HomeActivity ==", Screen);
            Assert.Equal("NNN", Answers(Noah));
        }

        [Fact]
        public void GuidelinesOpenThePrivacyPolicyOutside()
        {
            SignIn("parent2", "secret2");
            Phone.Item("GridViewSwitchSchools", 1);
            PassLicence(ServiceTag.groupsPermission);
            Phone.Tap("ll_newpolicy");
            // The guidelines link must be handed to an outside app at the loopback privacy-policy
            // address.
            Assert.Contains(Phone.Outside, o => o.Contains("http://127.0.0.1:5390/privacy-policy"));
        }

        [Fact]
        public void UnansweredQuestionIsScrolledToAndNothingSent()
        {
            StartQuestionnaire();
            Phone.Check("NoButton#0");
            Phone.Check("NoButton#1");
            Phone.Tap("img_done");
            // With question 2 unanswered the list scrolls to index 2 and shows errmsg, and nothing
            // is stored.
            Assert.Contains("lv_questionairres ExpandableListView scrolled to [2]", Screen);
            Assert.Contains("errmsg TextView", Screen);
            Assert.Equal("", Answers(Noah));
        }

        [Fact]
        public void YesAnswerWarnsAndSubmitsOnlyOnSubmit()
        {
            StartQuestionnaire();
            Phone.Check("NoButton#0");
            Phone.Check("NoButton#1");
            Phone.Check("YesButton#2");
            Phone.Tap("img_done");
            // A Yes answer brings up the Attention dialog. CANCEL stays on the questionnaire
            // without storing, and only SUBMIT stores "NNY".
            Assert.Contains("-- dialog: \"Attention!\" \"Please keep your child at home and call the school office.\" [CANCEL] [SUBMIT]", Screen);
            Phone.Press("CANCEL");
            Assert.Contains("== HealthQuestionnaireMainActivity ==", Screen);
            Assert.Equal("", Answers(Noah));
            Phone.Tap("img_done");
            Phone.Press("SUBMIT");
            Assert.Contains("== HomeActivity ==", Screen);
            Assert.Equal("NNY", Answers(Noah));
        }

        [Fact]
        public void RejectedSubmitShowsTheError()
        {
            StartQuestionnaire();
            // With the second section removed from the server's questionnaire data, the submit
            // must fail with an Alert and stay on the questionnaire page.
            Server.State.Data["HealthQuestionnaire"]["Sections"][1].Remove();
            Phone.Check("NoButton#0");
            Phone.Check("NoButton#1");
            Phone.Check("NoButton#2");
            Phone.Tap("img_done");
            Assert.Contains("\"Alert\" \"Error submitting Health Questionnaire. Please try again.\"", Screen);
            Assert.Contains("== HealthQuestionnaireMainActivity ==", Screen);
        }

        [Fact]
        public void EachChildInTurnWithPreviousAndNext()
        {
            // Turning the flag on for school pcaupper makes the questionnaire appear for parent1,
            // who has two children.
            Server.State.Row("Schools", "SchoolCode", "pcaupper")["HealthQuestionnaire"] = true;
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_start");
            Assert.Contains("tv_name TextView \"Emma Parker\"", Screen);
            // img_done is absent on the first of two children. ll_next with questions unanswered
            // keeps Emma on screen.
            Assert.DoesNotContain("img_done", Screen);
            Phone.Tap("ll_next");
            Assert.Contains("tv_name TextView \"Emma Parker\"", Screen);
            Phone.Check("NoButton#0");
            Phone.Check("NoButton#1");
            Phone.Check("NoButton#2");
            Phone.Tap("ll_next");
            Assert.Contains("tv_name TextView \"Liam Parker\"", Screen);
            // Answers are kept per child: Liam starts blank, and going back shows Emma's No still
            // checked.
            Assert.Contains("NoButton#0 RadioButton [ ] \"No\"", Screen);
            Phone.Tap("ll_previous");
            Assert.Contains("tv_name TextView \"Emma Parker\"", Screen);
            Assert.Contains("NoButton#0 RadioButton [x] \"No\"", Screen);
        }
    }
}
