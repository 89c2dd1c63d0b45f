/*
 * Screen for the settings page. It exposes the shared ElviLiaSetting for binding and announces
 * setting changes through the event aggregator when the page is left.
 */
using Caliburn.Micro;
using Phone.Framework;
using Phone.Framework.CaliburnExtensions;
using ElviLia;
using Phone.Framework.Config;
using ElviLia.ViewModels;

namespace ElviLia.ViewModels
{
    public class SettingsViewModel : Screen
    {
        public SettingsViewModel(ElviLiaSetting set)
        {
            Setting = set;
            DisplayName = "Settings";
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        public ElviLiaSetting Setting { get; set; }

        protected override void OnDeactivate(bool close)
        {
            // This is the same singleton as Setting. The flag is cleared after publishing, so each
            // round of edits is announced once.
            if (IoC.Get<ElviLiaSetting>().IsEdited)
            {
                IoC.Get<IEventAggregator>().Publish(new HandleMessage("UpdateSetting"));
            }

            IoC.Get<ElviLiaSetting>().IsEdited = false;

            base.OnDeactivate(close);
        }
    }
}
