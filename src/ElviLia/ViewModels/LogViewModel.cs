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
            var setting = IsolatedStorageFile.GetUserStoreForApplication();

            if (setting.FileExists(logTxt))
            {
                var stream = setting.OpenFile(logTxt, FileMode.Open);
                var streamReader = new StreamReader(stream);

                DisplayName = streamReader.ReadToEnd();
                streamReader.Close();
            }
            else
            {
                setting.CreateFile(logTxt).Close();
            }
        } 
    }
}
