/*
 * Wraps GradeBookService web calls for the current student's course data. Each public method
 * creates a new GradeBookService, starts one asynchronous request with GradeBook.getContext() as
 * its last argument, and attaches a private completion handler to that same instance. Every
 * handler works in the same order: a WebException in args.Error reports
 * serviceDelegate.socketError(), a null Result reports serviceDelegate.error(), and otherwise the
 * result is written into shared state on the CyteRix.cyteRix() singleton, mostly its student
 * object, before serviceDelegate.downloadComplete(tag) is called. Exceptions thrown while starting
 * a request or while handling its completion are caught and reported as socketError(). Callers
 * learn the outcome only through the delegate and read the downloaded data back from the singleton
 * after downloadComplete.
 */
using System;
using System.Net;

namespace VelbeTix
{
    /// <summary>
    /// Sections, marking periods, scores, report card, schedule, class pages, homework, lesson plans and
    /// progress reports of the current student (CyteRix.cyteRix().student), through GradeBookService.
    /// </summary>
    public class CourseSevice : CyteRixervice
    {
        /// <summary>
        /// The tag and delegate go to the base class; every completion handler below reports
        /// through serviceDelegate and passes tag on success.
        /// </summary>
        public CourseSevice(ServiceTag tag, object serviceDelegate) : base(tag, serviceDelegate)
        {
        }

        /// <summary>
        /// Sends only the context and no student ID, so unlike most requests here it does not need
        /// CyteRix.cyteRix().student.studentInfo to be loaded first.
        /// </summary>
        public void downloadAllMarkingPeriods()
        {
            try
            {
                // A new proxy is built for each call, so separate requests never share a proxy or
                // its event subscriptions.
                GradeBookService service = new GradeBookService();
                service.GetAllMarkingPeriodsAsync(GradeBook.getContext());
                service.GetAllMarkingPeriodsCompleted += downloadAllMarkingPeriodsCompleted;
            }
            catch (Exception ex)
            {
                // Only failures thrown while starting the request land here; failures of the
                // request itself arrive later through the completion handler.
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Runs when the marking-period request finishes. Its check order (web error, then null
        /// result, then store and notify) is the model for every other handler in this class.
        /// </summary>
        private void downloadAllMarkingPeriodsCompleted(object sender, GetAllMarkingPeriodsCompletedEventArgs args)
        {
            try
            {
                // Only a WebException counts as a connection failure here. Any other error skips
                // this branch, so reading args.Result below is what decides its fate: if that read
                // throws, the catch at the end still reports socketError.
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // A missing result is reported as a general error rather than a connection
                // failure, and nothing is stored, so the previous markingPeriods value stays in
                // place.
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Replaces any earlier list outright. If two of these requests overlap, whichever
                // completes last sets the stored value.
                CyteRix.cyteRix().student.markingPeriods = args.Result;
                // The delegate must read student.markingPeriods after this call, because the data
                // is not passed to it.
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                // Catches anything thrown while storing or notifying, including an exception from
                // the Result read, and reports it as a connection failure.
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Reads StudentID at call time, so CyteRix.cyteRix().student and its studentInfo must
        /// already be set; if either is null, the resulting NullReferenceException is caught below
        /// and reported as socketError.
        /// </summary>
        public void downloadStudentSections()
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetStudentSectionsAsync(CyteRix.cyteRix().student.studentInfo.StudentID, GradeBook.getContext());
                service.GetStudentSectionsCompleted += downloadStudentSectionsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadStudentSectionsCompleted(object sender, GetStudentSectionsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // The sections list replaces the previous one; the section IDs passed to the later
                // per-section downloads come from the caller, not from this field.
                CyteRix.cyteRix().student.sections = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Same flow as downloadStudentSections, but the request asks for withdrawn sections and
        /// the result goes to a separate field, so it does not overwrite student.sections.
        /// </summary>
        public void downloadWithdrawnCourses()
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetWithdrawnSectionsAsync(CyteRix.cyteRix().student.studentInfo.StudentID, GradeBook.getContext());
                service.GetWithdrawnSectionsCompleted += downloadWithdrawnCoursesCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadWithdrawnCoursesCompleted(object sender, GetWithdrawnSectionsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Stored apart from student.sections, so both lists can be held at the same time.
                CyteRix.cyteRix().student.withdrawnCourses = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Sends the student ID together with sectionId. Only the scores of the section asked for
        /// are kept, because the handler overwrites a single field.
        /// </summary>
        public void downloadSectionScore(int sectionId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetSectionScoresAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionId, GradeBook.getContext());
                service.GetSectionScoresCompleted += downloadSectionScoreCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadSectionScoreCompleted(object sender, GetSectionScoresCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Holds the scores of whichever section completed last, so a caller switching
                // sections must wait for downloadComplete before reading it.
                CyteRix.cyteRix().student.studentScoresInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Requests the per-category averages for one section of the current student; the handler
        /// keeps them in ScoresCategoryAverageInfo.
        /// </summary>
        public void downloadScoresCategoryAverage(int sectionId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetScoresCategoryAverageAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionId, GradeBook.getContext());
                service.GetScoresCategoryAverageCompleted += downloadScoresCategoryAverageCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadScoresCategoryAverageCompleted(object sender, GetScoresCategoryAverageCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Overwrites the previous section's averages, with the same last-completed-wins
                // rule as the scores.
                CyteRix.cyteRix().student.ScoresCategoryAverageInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Requests the skill grades of one section for the current student.
        /// </summary>
        public void downloadSkillGrades(int sectionId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetSkillGradesAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionId, GradeBook.getContext());
                service.GetSkillGradesCompleted += downloadSkillGradesCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadSkillGradesCompleted(object sender, GetSkillGradesCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Skill grades go to courseSkillInfo, one section at a time.
                CyteRix.cyteRix().student.courseSkillInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// narrativeType "course" gives the course narrative (id is the section again), "markingPeriod"
        /// the narrative of marking period id.
        /// </summary>
        public void downloadNarratives(int sectionId, int id, string narrativeType)
        {
            // All three arguments are passed through unchanged after the student ID; this method
            // does not check narrativeType or id.
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetNarrativesAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionId, id, narrativeType, GradeBook.getContext());
                service.GetNarrativesCompleted += downloadNarrativesCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadNarrativesCompleted(object sender, GetNarrativesCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Course and marking-period narratives share this one field, so the last completed
                // request decides which kind it holds.
                CyteRix.cyteRix().student.Narrative = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// The marking period comes before the section in this method's own parameters, and they
        /// are passed to the service in that order.
        /// </summary>
        public void GetLiveNarrativesDetails(int markingPeriodId, int sectionId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetLiveNarrativesAsync(CyteRix.cyteRix().student.studentInfo.StudentID, markingPeriodId, sectionId, GradeBook.getContext());
                service.GetLiveNarrativesCompleted += GetLiveNarrativesDetailsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void GetLiveNarrativesDetailsCompleted(object sender, GetLiveNarrativesCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Stored on the CyteRix singleton itself rather than on the student object, so it
                // is not replaced along with student data.
                CyteRix.cyteRix().liveNarrativesData = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// rotationNumber is passed through unchanged together with the student ID.
        /// </summary>
        public void downloadStudentSchedule(int rotationNumber)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetStudentScheduleAsync(CyteRix.cyteRix().student.studentInfo.StudentID, rotationNumber, GradeBook.getContext());
                service.GetStudentScheduleCompleted += downloadStudentScheduleCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadStudentScheduleCompleted(object sender, GetStudentScheduleCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // One response fills three fields: the schedule grid, the day headings and the
                // period times. All three come from the same result, so they are consistent with
                // each other once downloadComplete fires.
                CyteRix.cyteRix().student.schedule = args.Result.Schedule;
                CyteRix.cyteRix().student.headingInfo = args.Result.DayHeadings;
                CyteRix.cyteRix().student.periodInfo = args.Result.PeriodTimes;
                // If reading any of the three parts throws, the fields assigned before it stay
                // updated and the catch reports socketError.
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// userRole is sent as given, with the current student's ID and the section.
        /// </summary>
        public void downloadClassesInformation(int sectionId, string userRole)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetClassInformationAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionId, userRole, GradeBook.getContext());
                service.GetClassInformationCompleted += downloadClassesInformationCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadClassesInformationCompleted(object sender, GetClassInformationCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Class information for the most recently completed section and role request.
                CyteRix.cyteRix().student.stdntClassInformation = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Lists the homework of one section for the current student; details of a single item come
        /// from downloadHomeworkDetailViewInformation.
        /// </summary>
        public void downloadHomeworkInformation(int sectionId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetSectionHomeworksAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionId, GradeBook.getContext());
                service.GetSectionHomeworksCompleted += downloadHomeworkInformationCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadHomeworkInformationCompleted(object sender, GetSectionHomeworksCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Holds the homework list of the last completed section request.
                CyteRix.cyteRix().student.stdntHWDetailsInformation = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Takes a section-homework ID, which identifies a single homework item rather than a
        /// section.
        /// </summary>
        public void downloadHomeworkDetailViewInformation(int sectionHomeWorkId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetHomeworkDetailsAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionHomeWorkId, GradeBook.getContext());
                service.GetHomeworkDetailsCompleted += downloadHomeworkDetailViewInformationCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadHomeworkDetailViewInformationCompleted(object sender, GetHomeworkDetailsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Detail of one homework item, replaced on each completed request.
                CyteRix.cyteRix().student.HomeworkDetailInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// isArchived true marks the homework as done.
        /// </summary>
        public void saveHomeworkDetailsInformation(int sectionHomeWorkId, bool isArchived)
        {
            // Writes rather than reads: the completion handler checks a boolean result instead of
            // a null one.
            try
            {
                GradeBookService service = new GradeBookService();
                service.SaveHomeworkStatusAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionHomeWorkId, isArchived, GradeBook.getContext());
                service.SaveHomeworkStatusCompleted += saveHomeworkDetailsInformationCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void saveHomeworkDetailsInformationCompleted(object sender, SaveHomeworkStatusCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // The boolean result is stored before it is checked, so saveHWResult is set to
                // false even when the delegate then receives error().
                CyteRix.cyteRix().student.saveHWResult = args.Result;
                // A false result from the service is reported as error(); only a true result leads
                // to downloadComplete, which here signals a successful save.
                if (!args.Result)
                {
                    serviceDelegate.error();
                    return;
                }
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Fetches every folder of a class section; the links and files downloads below take an
        /// optional folder ID.
        /// </summary>
        public void downloadClassesAllFoldersInformation(int sectionId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetClassFoldersAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionId, GradeBook.getContext());
                service.GetClassFoldersCompleted += downloadClassesAllFoldersInformationCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadClassesAllFoldersInformationCompleted(object sender, GetClassFoldersCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // All-folder data is kept apart from the links-only folders of the next request.
                CyteRix.cyteRix().student.ClassesAllFolderInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Requests only the folders that belong to class links, kept separately from the
        /// all-folder list.
        /// </summary>
        public void downloadClassesLinksFoldersInformation(int sectionId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetClassLinksFoldersAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionId, GradeBook.getContext());
                service.GetClassLinksFoldersCompleted += downloadClassesLinksFoldersInformationCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadClassesLinksFoldersInformationCompleted(object sender, GetClassLinksFoldersCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Links folders overwrite only ClassesLinksFolderInfo, leaving
                // ClassesAllFolderInfo as it is.
                CyteRix.cyteRix().student.ClassesLinksFolderInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// folderId is nullable and is passed on as given, including null; what null selects is up
        /// to the service.
        /// </summary>
        public void downloadClassesLinksDetailInformation(int sectionId, int? folderId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetClassLinksAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionId, folderId, GradeBook.getContext());
                service.GetClassLinksCompleted += downloadClassesLinksDetailInformationCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadClassesLinksDetailInformationCompleted(object sender, GetClassLinksCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Links of the last completed section and folder request.
                CyteRix.cyteRix().student.ClassLinksInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Same arguments as the links request, but it fetches files; note that the handler stores
        /// them in ClassLinksFilesInfo.
        /// </summary>
        public void downloadClassesFilesDetailInformation(int sectionId, int? folderId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetClassFilesAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionId, folderId, GradeBook.getContext());
                service.GetClassFilesCompleted += downloadClassesFilesDetailInformationCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadClassesFilesDetailInformationCompleted(object sender, GetClassFilesCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Files share no field with links, so both lists can be shown together.
                CyteRix.cyteRix().student.ClassLinksFilesInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Loads the unit and lesson names of a section's lesson plan; the lesson IDs used by the
        /// lesson methods below come from the caller.
        /// </summary>
        public void getLessonPlanUnitsAndLessonsForStudent(int sectionId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetLessonPlanUnitsAndLessonsAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionId, GradeBook.getContext());
                service.GetLessonPlanUnitsAndLessonsCompleted += getLessonPlanUnitsAndLessonsForStudentCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void getLessonPlanUnitsAndLessonsForStudentCompleted(object sender, GetLessonPlanUnitsAndLessonsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Unit and lesson-plan names for the section requested last.
                CyteRix.cyteRix().student.unitAndLessonPlanNameInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Sends only the lesson ID and context, so the details do not depend on which student is
        /// loaded.
        /// </summary>
        public void getLessonDetailsByLessonID(int lessonId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetLessonDetailsAsync(lessonId, GradeBook.getContext());
                service.GetLessonDetailsCompleted += getLessonDetailsByLessonIDCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void getLessonDetailsByLessonIDCompleted(object sender, GetLessonDetailsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Lesson details are stored per student object even though the request has no
                // student ID.
                CyteRix.cyteRix().student.lessonInfoDetails = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Unlike the other lesson requests, activities include the student ID, so they depend on
        /// the loaded student.
        /// </summary>
        public void getAllActivityByLessonID(int lessonId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetLessonActivitiesAsync(CyteRix.cyteRix().student.studentInfo.StudentID, lessonId, GradeBook.getContext());
                service.GetLessonActivitiesCompleted += getAllActivityByLessonIDCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void getAllActivityByLessonIDCompleted(object sender, GetLessonActivitiesCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Activity list of the last completed lesson request.
                CyteRix.cyteRix().student.lessonActivityInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Sends no student ID; only lessonId and the context identify the request.
        /// </summary>
        public void getAllDigitalResourcesByLessonID(int lessonId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetLessonDigitalResourcesAsync(lessonId, GradeBook.getContext());
                service.GetLessonDigitalResourcesCompleted += getAllDigitalResourcesByLessonIDCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void getAllDigitalResourcesByLessonIDCompleted(object sender, GetLessonDigitalResourcesCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Digital resources of the last completed lesson request.
                CyteRix.cyteRix().student.lessonDigitalResourcesInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Sends no student ID; the standards depend on lessonId alone.
        /// </summary>
        public void getAllStandardsByLessonID(int lessonId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetLessonStandardsAsync(lessonId, GradeBook.getContext());
                service.GetLessonStandardsCompleted += getAllStandardsByLessonIDCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void getAllStandardsByLessonIDCompleted(object sender, GetLessonStandardsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Standards linked to the last completed lesson request.
                CyteRix.cyteRix().student.lessonStandardsInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Both IDs are sent with the student ID: activityId and lessonActivityId are separate
        /// arguments and must not be swapped.
        /// </summary>
        public void downloadQuizDetailInformation(int activityId, int lessonActivityId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetQuizDetailsAsync(CyteRix.cyteRix().student.studentInfo.StudentID, activityId, lessonActivityId, GradeBook.getContext());
                service.GetQuizDetailsCompleted += downloadQuizDetailInformationCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadQuizDetailInformationCompleted(object sender, GetQuizDetailsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Quiz details for the current student, replaced on each completed request.
                CyteRix.cyteRix().student.LessonQuizDetailInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Sends only quizId and the context; the handler stores the returned master record in
        /// LessonQuizMasterInfo.
        /// </summary>
        public void getQuizName(int quizId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetQuizMasterAsync(quizId, GradeBook.getContext());
                service.GetQuizMasterCompleted += getQuizNameCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void getQuizNameCompleted(object sender, GetQuizMasterCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // The quiz master record, stored separately from the per-student quiz details
                // above.
                CyteRix.cyteRix().student.LessonQuizMasterInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Sends only lessonId and the context; the result goes to LessonInfo, not to
        /// lessonInfoDetails.
        /// </summary>
        public void getLessonName(int lessonId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetLessonNameAsync(lessonId, GradeBook.getContext());
                service.GetLessonNameCompleted += getLessonNameCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void getLessonNameCompleted(object sender, GetLessonNameCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Kept apart from lessonInfoDetails, so loading a name does not replace the full
                // lesson details.
                CyteRix.cyteRix().student.LessonInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Takes studentId as a parameter instead of reading it from studentInfo, so it works
        /// without a loaded student and may ask for any ID the caller passes.
        /// </summary>
        public void GetProgressReportsDetails(int studentId, int sectionId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetProgressReportsAsync(studentId, sectionId, GradeBook.getContext());
                service.GetProgressReportsCompleted += GetProgressReportsDetailsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void GetProgressReportsDetailsCompleted(object sender, GetProgressReportsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // The permission flag and the report list come from one response and are stored on
                // the singleton, not the student. Both are set before downloadComplete, so the
                // delegate can check ShowProgressReports before showing the list.
                CyteRix.cyteRix().progressReportsPermission = args.Result.ShowProgressReports;
                CyteRix.cyteRix().progressReportsData = args.Result.ProgressReports;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Also takes studentId directly; the request has no section argument, unlike
        /// GetProgressReportsDetails.
        /// </summary>
        public void GetCombinedReportsDetails(int studentId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetCombinedProgressReportsAsync(studentId, GradeBook.getContext());
                service.GetCombinedProgressReportsCompleted += GetCombinedReportsDetailsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void GetCombinedReportsDetailsCompleted(object sender, GetCombinedProgressReportsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Unlike the per-section reports, the whole result is stored as one value, with no
                // separate permission flag.
                CyteRix.cyteRix().combinedProgressReportsData = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }
    }
}
