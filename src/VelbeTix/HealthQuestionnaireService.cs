/*
 * Loads the parent's health questionnaire and submits the answers through StudentService, both
 * with the Student context and no student ID. The results go to healthResult and
 * healthSubmitResponse on the CyteRix singleton, and the screen is told through
 * downloadComplete(tag). Unlike the other services here, neither handler turns a null result into
 * error, so only network failures and other exceptions reach socketError.
 */
using System;
using System.Net;

namespace VelbeTix.ServiceLayer
{
    /// <summary>
    /// The health questionnaire the parent answers for the children, through StudentService.
    /// </summary>
    public class HealthQuestionnaireService : CyteRixervice
    {
        public HealthQuestionnaireService(ServiceTag tag, object serviceDelegate) : base(tag, serviceDelegate)
        {
        }

        /// <summary>
        /// Null or an empty questionnaire means nothing is due: the home screen then loads as usual.
        /// </summary>
        public void GetHealthQuestions()
        {
            try
            {
                StudentService service = new StudentService();
                service.GetHealthQuestionsAsync(Student.getContext());
                service.GetHealthQuestionsCompleted += GetHealthQuestionsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void GetHealthQuestionsCompleted(object sender, GetHealthQuestionsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // A null result is stored as it is and still reported as complete, so the screen
                // can treat it like an empty questionnaire and load home as usual.
                CyteRix.cyteRix().healthResult = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// A false answer is reported as completed: the screen shows the error itself.
        /// </summary>
        public void UpdateHealthQuestions(HqResponseInfo[] responses)
        {
            try
            {
                StudentService service = new StudentService();
                // responses is sent as given; nothing here checks it for null or an empty array.
                service.UpdateHealthQuestionsAsync(responses, Student.getContext());
                service.UpdateHealthQuestionsCompleted += UpdateHealthQuestionsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void UpdateHealthQuestionsCompleted(object sender, UpdateHealthQuestionsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // Any answer, including a failed one, is stored and passed on as complete. The
                // screen reads healthSubmitResponse to decide what to show.
                CyteRix.cyteRix().healthSubmitResponse = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }
    }
}
