/*
 * Drives an expandable list of health-questionnaire sections: each group is an HQSection and each
 * child a yes/no Questionnaire. Radio-button choices are written straight into the Questionnaire
 * objects held in the section list, so anything else holding those same objects sees the answers
 * at once. Every header draw forces its group expanded. Once the StudentQuestions object is marked
 * validated, unanswered questions get an error message and a pink background. UpdateList swaps
 * both inputs and invalidates the list so that all rows are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ParentPlus_Android.Model;
using static Android.Widget.RadioGroup;

namespace ParentPlus_Android.Adapter
{
    class HealthQuestionnaireAdapter: BaseExpandableListAdapter
    {
        private Activity _activity;
        private List<HQSection> data;
        /// <summary>
        /// Only IsValidated is read from this object; it turns the unanswered-question highlight
        /// on.
        /// </summary>
        private StudentQuestions qustions;
        public HealthQuestionnaireAdapter(Activity activity, List<HQSection> listDataChild, StudentQuestions _qustions)
        {
            _activity = activity;
            data = listDataChild;
            qustions = _qustions;
        }
		
		public override int GroupCount
        {
            get
            {
                return data.Count;
            }
        }

        public override bool HasStableIds
        {
            get
            {
                return false;
            }
        }

        public void UpdateList(List<HQSection> listDataChild, StudentQuestions _qustions)
        {
            data = listDataChild;
            qustions = _qustions;
            this.NotifyDataSetInvalidated();
        }
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return data[groupPosition].Questionnaires[childPosition].Title;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // Unique only within a group. GetChildView casts it back and uses it as the index into
            // that group's questions.
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            return data[groupPosition].Questionnaires.Count;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            Questionnaire itemResult;
            // A fresh view is inflated on every call and convertView is ignored. A CheckedChange
            // handler is added below with +=, so reused views would stack handlers; with fresh
            // views each radio group has exactly one.
            convertView = _activity.LayoutInflater.Inflate(Resource.Layout.healthquestionnairelayout, null);
            try
            {
                int indexs =(int)GetChildId(groupPosition, childPosition);
                itemResult = data[groupPosition].Questionnaires[indexs];
               
                TextView question = (TextView)convertView.FindViewById(Resource.Id.questionsScreeching);
                RadioGroup radioGroup = (RadioGroup)convertView.FindViewById(Resource.Id.radiogroup);
                TextView errorMsg = (TextView)convertView.FindViewById(Resource.Id.errmsg);
                LinearLayout questionsLinear = (LinearLayout)convertView.FindViewById(Resource.Id.questionsLinear);
                TextView additionalMsg = (TextView)convertView.FindViewById(Resource.Id.ifAddtionalText);

                question.Text = itemResult.Title;
                radioGroup.Tag = itemResult.ID;
                // Only "Y" and "N" select a button. Any other value, null included, leaves both
                // buttons unchecked.
                if (itemResult.Answer == "Y")
                {
                    radioGroup.Check(Resource.Id.YesButton);
                }
                else if (itemResult.Answer == "N")
                {
                    radioGroup.Check(Resource.Id.NoButton);
                }
                else
                {
                    radioGroup.ClearCheck();
                }
                // Only an empty string counts as unanswered, so a null Answer is not flagged even
                // after validation.
                if(qustions.IsValidated && itemResult.Answer=="")
                {
                    errorMsg.Visibility = Android.Views.ViewStates.Visible;
                    questionsLinear.SetBackgroundColor(Color.ParseColor("#FFE6E6"));
                }
                else
                {
                    errorMsg.Visibility = Android.Views.ViewStates.Gone;
                    questionsLinear.SetBackgroundColor(Color.ParseColor("#FFFFFF"));
                }
                // The extra text appears only under the final question of the final section. For
                // example, with 3 sections and 4 questions in the last one, only group 2, child 3
                // shows it.
                if(data.Count == groupPosition+1 && data[groupPosition].Questionnaires.Count == childPosition+1)
                    additionalMsg.Visibility = Android.Views.ViewStates.Visible;
                else
                    additionalMsg.Visibility = Android.Views.ViewStates.Gone;

                // Attached after the saved answer has been restored, so the Check or ClearCheck
                // calls above do not fire it. A cleared group, or any other CheckedId, matches
                // neither case and leaves the model unchanged.
                radioGroup.CheckedChange += (s, e) => {
                    switch (e.CheckedId)
                    {
                        case Resource.Id.NoButton:
                            itemResult.Answer = "N";
                            itemResult.IsPositive = false;
                            break;
                        case Resource.Id.YesButton:
                            itemResult.Answer = "Y";
                            itemResult.IsPositive = true;
                            break;
                    }
                    // Redraws all rows so the error highlight goes away as soon as a question is
                    // answered.
                    this.NotifyDataSetChanged();
                    return;
                };
               
            }
            catch (Exception Ex)
            {
                reusables.generalInsight(Ex,
                        GetType().Name,
                        MethodBase.GetCurrentMethod().Name);
            }
            return convertView;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return data[groupPosition].Title;
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            try
            {
                ((ExpandableListView)parent).ExpandGroup(groupPosition);
                convertView = _activity.LayoutInflater.Inflate(Resource.Layout.healthquestionnaireheader, null);
                LinearLayout header = (LinearLayout)convertView.FindViewById(Resource.Id.headerLinear);
                TextView txtTitle = (TextView)convertView.FindViewById(Resource.Id.headerTitle);
                TextView txtDesc = (TextView)convertView.FindViewById(Resource.Id.headerDesc);
                txtTitle.Text = data[groupPosition].Title;
                // The block holding headerLinear is shown only above the first section.
                if(groupPosition == 0)
                {
                    header.Visibility = Android.Views.ViewStates.Visible;
                }else{
                    header.Visibility = Android.Views.ViewStates.Gone;
                }
                // The description line is hidden when the description is null, empty or
                // whitespace.
                if (string.IsNullOrEmpty(data[groupPosition].Description) || string.IsNullOrWhiteSpace(data[groupPosition].Description))
                {
                    txtDesc.Visibility = Android.Views.ViewStates.Gone;
                }
                else
                {
                    txtDesc.Text = data[groupPosition].Description;
                }
            }
            catch (Exception Ex)
            {
                reusables.generalInsight(Ex,
                        GetType().Name,
                        MethodBase.GetCurrentMethod().Name);
            }

            return convertView;
        }
        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public class JavaObjectWrapper<T> : Java.Lang.Object
        {
            public T Obj { get; set; }
        }
    }
}
