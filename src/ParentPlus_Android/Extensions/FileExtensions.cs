using System.IO;

namespace ParentPlus_Android.Extensions
{
    public static class FileExtensions
    {
        /// <summary>
        /// Deletes the file whose name is appended to this folder path, if it is there.
        /// </summary>
        public static void DeleteFile(this string folder, string fileName)
        {
            string path = folder + fileName;
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}
