/*
 * Sets up the dependency-injection container that Caliburn.Micro uses for the whole phone app, and
 * routes the framework's lookup, build-up and crash hooks to it. Configure runs first and fills
 * the container. GetInstance, GetAllInstances and BuildUp then forward each framework request to
 * that same container, so they rely on Configure having run. Unhandled exceptions pause an
 * attached debugger and are logged before the base handling runs.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Phone.Framework.CaliburnExtensions;
using ElviLia.ViewModels;
using Microsoft.Phone.Controls;
using Phone.Framework.Data;
using Phone.Framework.Threads;
using ElviLia.Phone.Services;
using Phone.Framework.Config;
using Phone.Framework;

#endregion

namespace ElviLia
{
    public class AppBootstrapper : PhoneBootstrapper
    {
        PhoneContainer container;

        protected override void Configure()
        {
            // The container is built over the application's root frame before anything is
            // registered in it.
            container = new PhoneContainer(RootFrame);

            container.RegisterPhoneServices();

            // View models are per-request, so each resolve creates a fresh instance and no page
            // state is kept in the container.
            container.PerRequest<MainPageViewModel>();
            container.PerRequest<HistoriesViewModel>();
            container.PerRequest<CategoryViewModel>();
            container.PerRequest<WordDetailViewModel>();
            container.PerRequest<SettingsViewModel>();
            container.PerRequest<SaveCategoryViewModel>();
            container.PerRequest<AboutViewModel>();
            container.PerRequest<LogViewModel>();

            // HistoryService is shared across the app, while the other data services are created
            // anew on every resolve.
            container.Singleton<HistoryService>();
            container.PerRequest<SearchRecordService>();
            container.PerRequest<WordService>();
            container.PerRequest<CategoryService>();

            // A single shared ElviLiaSetting lets SettingsViewModel read and reset the IsEdited
            // flag that setting changes raise anywhere in the app.
            container.Singleton<ElviLiaSetting>();
            // The storage mechanism is registered under an explicit key, so it is resolved by that
            // key and created per request.
            container.RegisterPerRequest(typeof(Caliburn.Micro.IStorageMechanism), "AppSettingsStorageMechanism", typeof(Caliburn.Micro.AppSettingsStorageMechanism));
            container.Singleton<SettingManager>();
            container.RegisterSingleton(typeof(IMediaPlayService), null, typeof(MediaPlayService));
            AddCustomConventions();
        }

        static void AddCustomConventions()
        {

        }

        protected override object GetInstance(Type service, string key)
        {
            return container.GetInstance(service, key);
        }


        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            return container.GetAllInstances(service);
        }

        protected override void BuildUp(object instance)
        {
            container.BuildUp(instance);
        }

        protected override void OnUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }

            Log.Info(e.ExceptionObject.Message);

            base.OnUnhandledException(sender, e);
        }

        static readonly ILog Log = LogManager.GetLog(typeof (object));
    }
}
