/*
 * Handles check-state changes of a compound button tied to one entry of the shared
 * CyteRix.cyteRix().EmailAddresses list. On each change it builds an EmailRecipientsInfo from that
 * entry as a TO recipient. When the listener's tag is "AddRecipients", it adds that recipient to
 * EmailRecipientsTeacherList or removes it. Adding also appends the address to the
 * semicolon-separated to, cc or bcc string on the same shared object, and removing a TO recipient
 * takes its address back out. Every method catches its own exceptions and reports them through
 * reusables.generalInsight, so a failure leaves the shared state as far as it got.
 */
using Android.App;
using Android.Runtime;
using Android.Widget;
using Java.Lang;
using ParentPlus_Android;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VelbeTix
{
    public class CheckedChangeListener1 : Java.Lang.Object, CompoundButton.IOnCheckedChangeListener
    {
        /// <summary>
        /// Index into EmailAddresses, fixed when the listener is made; it must still point at the
        /// same entry when the box is toggled.
        /// </summary>
        private int _position;
        /// <summary>
        /// Only "AddRecipients" leads to any change; with any other tag, a toggle does nothing
        /// after the recipient object is built.
        /// </summary>
        private string _tagnew;
        Activity activity;
        public CheckedChangeListener1(Activity activity, int Position, string _tag)
        {
            this.activity = activity;
            _position = Position;
            _tagnew = _tag;
        }
        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            try
            {
               // A new object is built on every toggle, so the add and remove paths match entries
               // by RecipientID and RecipientTypeID, not by reference.
               EmailRecipientsInfo newData = createRecipientsObj(_position);

                if (_tagnew == "AddRecipients")
                {
                    if (isChecked)
                    {
                        addTeacherRecipientObject(newData);
                    }
                    else
                    {
                        removeTeacherRecipientObject(newData);
                    }

                }

            }
            catch (System.Exception csEx)
            {
                reusables.generalInsight(csEx, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Copies the id, type id and address from EmailAddresses[index], sets EmailID to 0 and
        /// sets each Specified flag to true. If index is out of range, the exception is logged and
        /// the object comes back with only EmailID and its flag set.
        /// </summary>
        EmailRecipientsInfo createRecipientsObj(int index)
        {

            EmailRecipientsInfo EmailRecpientsObj = new EmailRecipientsInfo();
            try
            {
                EmailRecpientsObj.EmailID = 0;
                EmailRecpientsObj.EmailIDSpecified = true;

                EmailRecpientsObj.RecipientID = CyteRix.cyteRix().EmailAddresses[index].RecipientId;
                EmailRecpientsObj.RecipientIDSpecified = true;

                EmailRecpientsObj.RecipientTypeID = CyteRix.cyteRix().EmailAddresses[index].RecipientTypeId;
                EmailRecpientsObj.RecipientTypeIDSpecified = true;

                EmailRecpientsObj.RecipientEmailAddress = CyteRix.cyteRix().EmailAddresses[index].EmailAddress;

                // Every object built here is a TO recipient.
                string RecipientSentType = "TO";
                EmailRecpientsObj.RecipientSentType = RecipientSentType;


            }
            catch (System.Exception csEx)
            {
                reusables.generalInsight(csEx, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }

            return EmailRecpientsObj;
        }


        public void addTeacherRecipientObject(EmailRecipientsInfo recipients)
        {
            try
            {
                // With an empty list the duplicate check is skipped and the recipient is added
                // directly; the address handling is the same in both branches.
                if (CyteRix.cyteRix().EmailRecipientsTeacherList.Count > 0)
                {
                    // Adds only when no entry has the same RecipientID and RecipientTypeID.
                    if (!CyteRix.cyteRix().EmailRecipientsTeacherList.Exists(s => s.RecipientID == recipients.RecipientID && s.RecipientTypeID == recipients.RecipientTypeID))
                    {
                        CyteRix.cyteRix().EmailRecipientsTeacherList.Add(recipients);


                        // Any sent type other than TO or CC, including null, goes to the bcc
                        // string.
                        if (recipients.RecipientSentType == "TO")
                        {

                            // A null or empty string takes the address as it is; otherwise the
                            // address is joined with a semicolon, so "A" followed by "B" gives
                            // "A;B".
                            if ((CyteRix.cyteRix().toEmailAddresses == "") || (CyteRix.cyteRix().toEmailAddresses == null))
                            {
                                CyteRix.cyteRix().toEmailAddresses = recipients.RecipientEmailAddress;
                            }
                            else
                            {
                                CyteRix.cyteRix().toEmailAddresses = CyteRix.cyteRix().toEmailAddresses + ";" + recipients.RecipientEmailAddress;
                            }
                        }
                        else if (recipients.RecipientSentType == "CC")
                        {
                            if ((CyteRix.cyteRix().ccEmailAddresses == "") || (CyteRix.cyteRix().ccEmailAddresses == null))
                            {
                                CyteRix.cyteRix().ccEmailAddresses = recipients.RecipientEmailAddress;
                            }
                            else
                            {
                                CyteRix.cyteRix().ccEmailAddresses = CyteRix.cyteRix().ccEmailAddresses + ";" + recipients.RecipientEmailAddress;
                            }
                        }
                        else
                        {
                            if ((CyteRix.cyteRix().bccEmailAddresses == "") || (CyteRix.cyteRix().bccEmailAddresses == null))
                            {
                                CyteRix.cyteRix().bccEmailAddresses = recipients.RecipientEmailAddress;
                            }
                            else
                            {
                                CyteRix.cyteRix().bccEmailAddresses = CyteRix.cyteRix().bccEmailAddresses + ";" + recipients.RecipientEmailAddress;
                            }
                        }
                    }
                }
                else
                {
                    CyteRix.cyteRix().EmailRecipientsTeacherList.Add(recipients);
                    if (recipients.RecipientSentType == "TO")
                    {
                        if ((CyteRix.cyteRix().toEmailAddresses == "") || (CyteRix.cyteRix().toEmailAddresses == null))
                        {
                            CyteRix.cyteRix().toEmailAddresses = recipients.RecipientEmailAddress;
                        }
                        else
                        {
                            CyteRix.cyteRix().toEmailAddresses = CyteRix.cyteRix().toEmailAddresses + ";" + recipients.RecipientEmailAddress;
                        }
                    }
                    else if (recipients.RecipientSentType == "CC")
                    {
                        if ((CyteRix.cyteRix().ccEmailAddresses == "") || (CyteRix.cyteRix().ccEmailAddresses == null))
                        {
                            CyteRix.cyteRix().ccEmailAddresses = recipients.RecipientEmailAddress;
                        }
                        else
                        {
                            CyteRix.cyteRix().ccEmailAddresses = CyteRix.cyteRix().ccEmailAddresses + ";" + recipients.RecipientEmailAddress;
                        }
                    }
                    else
                    {
                        if ((CyteRix.cyteRix().bccEmailAddresses == "") || (CyteRix.cyteRix().bccEmailAddresses == null))
                        {
                            CyteRix.cyteRix().bccEmailAddresses = recipients.RecipientEmailAddress;
                        }
                        else
                        {
                            CyteRix.cyteRix().bccEmailAddresses = CyteRix.cyteRix().bccEmailAddresses + ";" + recipients.RecipientEmailAddress;
                        }
                    }
                }
            }
            catch (System.Exception csEx)
            {
                reusables.generalInsight(csEx, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        private void removeTeacherRecipientObject(EmailRecipientsInfo recipients)
        {
            try
            {
                // RemoveAll drops every entry with the same id and type id and returns how many it
                // removed. The address is taken out only when at least one entry was removed, the
                // type is TO and the to string is not null; the cc and bcc strings are not changed
                // here.
                if (CyteRix.cyteRix().EmailRecipientsTeacherList.RemoveAll(s => s.RecipientID == recipients.RecipientID && s.RecipientTypeID == recipients.RecipientTypeID) > 0
                    && recipients.RecipientSentType == "TO" && CyteRix.cyteRix().toEmailAddresses != null)
                {
                    // Splitting and rejoining removes only the first matching address: "A;B;C"
                    // without "B" becomes "A;C", and removing the only address leaves an empty
                    // string.
                    List<string> addresses = CyteRix.cyteRix().toEmailAddresses.Split(';').ToList();
                    addresses.Remove(recipients.RecipientEmailAddress);
                    CyteRix.cyteRix().toEmailAddresses = string.Join(";", addresses);
                }
            }
            catch (System.Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        public void removeAdminRecipientObject(EmailRecipientsInfo recipients)
        {
            try
            {
                // Removal happens only while the admin list is no longer than EmailAddresses.
                if (CyteRix.cyteRix().EmailRecipientsAdminList.Count <= CyteRix.cyteRix().EmailAddresses.ToList().Count)
                {
                    // Matching uses RecipientID alone; if two entries share the id, Single throws
                    // and the exception is logged with nothing removed.
                    if (CyteRix.cyteRix().EmailRecipientsAdminList.Exists(s => s.RecipientID == recipients.RecipientID))
                    {
                        CyteRix.cyteRix().EmailRecipientsAdminList.Remove(CyteRix.cyteRix().EmailRecipientsAdminList.Single(s => s.RecipientID == recipients.RecipientID));
                    }
                }
            }
            catch (System.Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
