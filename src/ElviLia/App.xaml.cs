/*
 * Defines the application class, which loads its XAML and registers an AppBootstrapper in
 * Resources under the key "bootstrapper". GlobalConstant's static strings are the keys for the
 * selected word and category in PhoneStateManager app state.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using ElviLia.Phone.Entity;
using Phone.Framework.Data;
using System.Xml.Serialization;
using ElviLia.Phone.Services;
using ElviLia.ViewModels;
using Caliburn.Micro;

namespace ElviLia
{
    public class GlobalConstant
    {
        public GlobalConstant() { }

        public static string SelectedWordField = "SelectedWord";
        public static string SelectedCategorydField = "SelectedCategory";
    }
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            Resources.Add("bootstrapper", new AppBootstrapper());
        }
    }
}
