// Stand-in for Caliburn.Micro (not served by NuGet): navigation by name between pages and their view models.
// "/Views/XView.xaml" joins ElviLia.ViewModels.XViewModel, "/Views/XPage.xaml" joins XPageViewModel.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Caliburn.Micro
{
    public interface INavigationService
    {
        object CurrentContent { get; }
        bool Navigate(Uri source);
        void GoBack();
    }

    public class FrameAdapter : INavigationService
    {
        private readonly Frame _frame;

        public FrameAdapter(Frame frame)
        {
            _frame = frame;
            _frame.Navigating += OnNavigating;
            _frame.Navigated += OnNavigated;
        }

        public object CurrentContent
        {
            get { return _frame.Content; }
        }

        public bool Navigate(Uri source)
        {
            return _frame.Navigate(source);
        }

        public void GoBack()
        {
            _frame.GoBack();
        }

        /// <summary>
        /// Navigation is never cancelled here, while Caliburn.Micro's FrameAdapter first asks an
        /// IGuardClose view model whether it can close.
        /// </summary>
        private void OnNavigating(object sender, NavigationEventArgs e)
        {
            var page = _frame.Content as FrameworkElement;
            var screen = page == null ? null : page.DataContext as IDeactivate;
            if (screen != null)
            {
                screen.Deactivate(e.NavigationMode == NavigationMode.Back);
            }
        }

        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            var page = (FrameworkElement)e.Content;
            if (page.DataContext == null)
            {
                var viewModel = IoC.GetInstance(ViewModelType(e.Uri), null);
                InjectQueryString(viewModel, e.Uri);
                page.DataContext = viewModel;
            }
            var screen = page.DataContext as IActivate;
            if (screen != null)
            {
                screen.Activate();
            }
        }

        private static Type ViewModelType(Uri source)
        {
            var view = source.OriginalString.Split('?')[0];
            view = view.Substring(view.LastIndexOf('/') + 1).Replace(".xaml", string.Empty);
            var application = Application.Current.GetType();
            var name = application.Namespace + ".ViewModels." + view + (view.EndsWith("View") ? "Model" : "ViewModel");
            // A view with no matching view model throws here, whereas Caliburn.Micro's locator
            // gives null and leaves the page unbound.
            return application.Assembly.GetType(name, true);
        }

        private static void InjectQueryString(object viewModel, Uri source)
        {
            var parts = source.OriginalString.Split('?');
            if (parts.Length < 2)
            {
                return;
            }
            foreach (var pair in parts[1].Split('&').Select(e => e.Split('=')))
            {
                // Query keys must match a property name exactly here, and an unknown key throws;
                // Caliburn.Micro matches names case-insensitively and skips keys that have no
                // property.
                var property = viewModel.GetType().GetProperty(pair[0]);
                var value = Uri.UnescapeDataString(pair[1]);
                property.SetValue(viewModel, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value));
            }
        }
    }

    public class UriBuilder<TViewModel>
    {
        private readonly INavigationService _navigationService;
        private readonly List<string> _parameters = new List<string>();

        public UriBuilder(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public UriBuilder<TViewModel> WithParam<TValue>(Expression<Func<TViewModel, TValue>> property, TValue value)
        {
            var name = ((MemberExpression)property.Body).Member.Name;
            _parameters.Add(name + "=" + Uri.EscapeDataString(Convert.ToString(value)));
            return this;
        }

        public Uri BuildUri()
        {
            var view = typeof(TViewModel).Name.Replace("ViewModel", "View");
            if (view.EndsWith("PageView"))
            {
                view = view.Substring(0, view.Length - "View".Length);
            }
            var query = _parameters.Count == 0 ? string.Empty : "?" + string.Join("&", _parameters);
            return new Uri("/Views/" + view + ".xaml" + query, UriKind.Relative);
        }

        public void Navigate()
        {
            _navigationService.Navigate(BuildUri());
        }
    }

    public static class NavigationExtensions
    {
        public static UriBuilder<TViewModel> UriFor<TViewModel>(this INavigationService navigationService)
        {
            return new UriBuilder<TViewModel>(navigationService);
        }
    }
}
