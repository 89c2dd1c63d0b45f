// Stand-in for Caliburn.Micro (not served by NuGet): starts the phone application's frame and container.
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Phone.Controls;

namespace Caliburn.Micro
{
    public abstract class PhoneBootstrapper
    {
        protected PhoneBootstrapper()
        {
            RootFrame = new PhoneApplicationFrame();
            Application.Current.RootVisual = RootFrame;
            Application.Current.UnhandledException += OnUnhandledException;
            Configure();
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;
        }

        protected PhoneApplicationFrame RootFrame { get; private set; }

        protected abstract void Configure();

        protected abstract object GetInstance(Type service, string key);

        protected abstract IEnumerable<object> GetAllInstances(Type service);

        protected abstract void BuildUp(object instance);

        /// <summary>
        /// Writes the exception to standard error, while Caliburn.Micro's bootstrapper does nothing
        /// here by default.
        /// </summary>
        protected virtual void OnUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            Console.Error.WriteLine(e.ExceptionObject);
        }
    }
}
