/*
 * A student's health questionnaire: sections hold yes/no questions, and IsValidated switches on
 * the highlighting of unanswered questions in the adapter.
 */
using System.Collections.Generic;

namespace ParentPlus_Android.Model
{
        public class StudentQuestions
        {
            public string StudentName { get; set; }
            public string UserGuid { get; set; }
            public List<HQSection> HQSections { get; set; }
            public bool IsValidated { get; set; }
        }
        public class HQSection
        {
            public int ID { get; set; }
            public string Title { get; set; }
            public string Description { get; set; }
            public List<Questionnaire> Questionnaires { get; set; }
        }
        public class Questionnaire
        {
            public int ID { get; set; }
            public string Title { get; set; }
            /// <summary>
            /// The adapter treats "Y" and "N" as chosen and an empty string as unanswered.
            /// </summary>
            public string Answer { get; set; }
            public bool IsPositive { get; set; }
        }
}
