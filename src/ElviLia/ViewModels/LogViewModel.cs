/*
 * Shows the contents of the app's log file from isolated storage as the screen's DisplayName, and
 * creates an empty file when none exists yet.
 */
using System.IO;
using System.IO.IsolatedStorage;
using Caliburn.Micro;

namespace ElviLia.ViewModels
{
    public class LogViewModel : Screen
    {
        private string logTxt = "log.txt"; 

        public LogViewModel()
        {      
            var store = IsolatedStorageFile.GetUserStoreForApplication();

            if (store.FileExists(logTxt))
            {
                var stream = store.OpenFile(logTxt, FileMode.Open);
                var streamReader = new StreamReader(stream);

                DisplayName = streamReader.ReadToEnd();
                // Closing the reader also closes the file stream it wraps.
                streamReader.Close();
            }
            else
            {
                store.CreateFile(logTxt).Close();
            }
        } 
    }
}
