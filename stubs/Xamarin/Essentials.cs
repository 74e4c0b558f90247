// Stand-in for Xamarin.Essentials: the phone's cache folder and its share sheet, written to standard output
// and closed back on the UI thread.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string CacheDirectory
        {
            get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DraviTor", "cache")).FullName; }
        }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }

        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static async Task RequestAsync(ShareFileRequest request)
        {
            // Prints instead of opening the device share sheet.
            Console.WriteLine("Partage : " + request.Title + " - " + request.File.FullPath);
            await Task.Yield();
        }
    }
}
