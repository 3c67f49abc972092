using System;
using System.Net;

namespace VelbeTix
{
    /// <summary>
    /// School links and files, and the file downloads of every screen. A download leaves the bytes in
    /// student.SchoolFileInBytes; the screen writes them to its files folder and opens them.
    /// </summary>
    public class SchoolLinksAndFilesService : CyteRixervice
    {
        /// <summary>
        /// These hold the name and path of the pending download until its handler calls
        /// storeDownloadedFile. A second download started on this instance before the first
        /// completes overwrites them, and the first bytes then get the second name. Run one
        /// download at a time per instance.
        /// </summary>
        private string fileName;

        private string filePath;

        public SchoolLinksAndFilesService(ServiceTag tag, object serviceDelegate) : base(tag, serviceDelegate)
        {
        }

        public void GetFolderInfoForLinksAndFiles()
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.GetLinksAndFilesFoldersAsync(GradeBook.getContext());
                service.GetLinksAndFilesFoldersCompleted += GetFolderInfoForLinksAndFilesCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void GetFolderInfoForLinksAndFilesCompleted(object sender, GetLinksAndFilesFoldersCompletedEventArgs args)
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
                CyteRix.cyteRix().student.LinksAndFilesFolderInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// A null folderId is not rejected here; it is passed to the server as it is.
        /// </summary>
        public void GetSchoolLinksAndFilesDetailInfo(int? folderId)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.GetLinksAndFilesDetailsAsync(folderId, GradeBook.getContext());
                service.GetLinksAndFilesDetailsCompleted += GetSchoolLinksAndFilesDetailInfoCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void GetSchoolLinksAndFilesDetailInfoCompleted(object sender, GetLinksAndFilesDetailsCompletedEventArgs args)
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
                CyteRix.cyteRix().student.LinksAndFilesDetailInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// This call fetches only the file's details into SectionFileInfo, not its bytes.
        /// </summary>
        public void DownloadPathForLinksNFiles(int fileId)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.GetFileDetailsByIdAsync(fileId, GradeBook.getContext());
                service.GetFileDetailsByIdCompleted += DownloadPathForLinksNFilesCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void DownloadPathForLinksNFilesCompleted(object sender, GetFileDetailsByIdCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // This result has no null check. A null result clears SectionFileInfo yet still
                // reports completion; storeDownloadedFile later creates a fresh one if it is still
                // null.
                CyteRix.cyteRix().student.SectionFileInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void DownloadFileForLinksNFiles(string storageFileName, string storageFilePath)
        {
            try
            {
                // The name and path are set before the request starts, so the completion handler
                // can stamp them onto SectionFileInfo.
                fileName = storageFileName;
                filePath = storageFilePath;
                AdministrativeService service = new AdministrativeService();
                service.DownloadFileAsync(storageFileName, storageFilePath, GradeBook.getContext());
                service.DownloadFileCompleted += DownloadFileForLinksNFilesCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void DownloadFileForLinksNFilesCompleted(object sender, DownloadFileCompletedEventArgs args)
        {
            try
            {
                // Only a WebException counts as a network failure. Any other error goes on to the
                // null check.
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // storeDownloadedFile runs only after this check, so a null result leaves the
                // earlier bytes, name and path in place.
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                storeDownloadedFile(args.Result);
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// A calendar event's file comes from the same file store as links and files.
        /// </summary>
        public void DownloadFilesForCalendar(string storageFileName, string storageFilePath)
        {
            // This shares the fields and the completion handler of a links-and-files download.
            // Everything said there about running one download at a time applies here too.
            DownloadFileForLinksNFiles(storageFileName, storageFilePath);
        }

        public void DownloadFileForEmailAttachment(string attachmentName, string attachmentDirectory)
        {
            try
            {
                // The attachment's name and directory are what storeDownloadedFile later writes as
                // StorageFileName and StorageFilePath.
                fileName = attachmentName;
                filePath = attachmentDirectory;
                AdministrativeService service = new AdministrativeService();
                service.DownloadEmailAttachmentAsync(attachmentName, attachmentDirectory, GradeBook.getContext());
                service.DownloadEmailAttachmentCompleted += DownloadFileForEmailAttachmentCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void DownloadFileForEmailAttachmentCompleted(object sender, DownloadEmailAttachmentCompletedEventArgs args)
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
                storeDownloadedFile(args.Result);
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void DownloadFilesForEPortfolio(string storageFileName, string storageFilePath)
        {
            try
            {
                fileName = storageFileName;
                filePath = storageFilePath;
                // Portfolio documents come from StudentService with Student's context, unlike the
                // other downloads in this class.
                StudentService service = new StudentService();
                service.DownloadPortfolioDocumentAsync(storageFileName, storageFilePath, Student.getContext());
                service.DownloadPortfolioDocumentCompleted += DownloadFilesForEPortfolioCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void DownloadFilesForEPortfolioCompleted(object sender, DownloadPortfolioDocumentCompletedEventArgs args)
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
                storeDownloadedFile(args.Result);
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// The lesson screen keeps the resource in student.lessonDigitalResourcesFileInfo itself.
        /// </summary>
        public void DownloadFileForFilesLesson(string lessonFileName, string fileDirectory, string storageFileName)
        {
            // This sets neither fileName nor filePath and skips storeDownloadedFile. Only
            // SchoolFileInBytes changes; SectionFileInfo keeps whatever an earlier download left
            // there.
            try
            {
                GradeBookService service = new GradeBookService();
                service.DownloadLessonFileAsync(lessonFileName, fileDirectory, storageFileName, GradeBook.getContext());
                service.DownloadLessonFileCompleted += DownloadFileForFilesLessonCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void DownloadFileForFilesLessonCompleted(object sender, DownloadLessonFileCompletedEventArgs args)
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
                CyteRix.cyteRix().student.SchoolFileInBytes = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// A progress report file: HTML as UTF-16 bytes, decoded by the class screen.
        /// </summary>
        public void downloadGradeFileCompleted(string reportFileName, string reportFilePath)
        {
            try
            {
                // The result goes to ProgressReportsFileResult, not SchoolFileInBytes, so it does
                // not replace the bytes of a file download.
                GradeBookService service = new GradeBookService();
                service.DownloadProgressReportFileAsync(reportFileName, reportFilePath, GradeBook.getContext());
                service.DownloadProgressReportFileCompleted += downloadGradeFileCompletedCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadGradeFileCompletedCompleted(object sender, DownloadProgressReportFileCompletedEventArgs args)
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
                CyteRix.cyteRix().ProgressReportsFileResult = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// The screens read the bytes and the file's name from the student: SectionFileInfo is
        /// kept (it may carry the file's ID) and given the name and path asked for.
        /// </summary>
        private void storeDownloadedFile(byte[] bytes)
        {
            // SectionFileInfo is created only when absent, for example after a null file-details
            // result or when no details call came first.
            if (CyteRix.cyteRix().student.SectionFileInfo == null)
            {
                CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
            }
            CyteRix.cyteRix().student.SectionFileInfo.StorageFileName = fileName;
            CyteRix.cyteRix().student.SectionFileInfo.StorageFilePath = filePath;
            CyteRix.cyteRix().student.SchoolFileInBytes = bytes;
        }
    }
}
