// Stand-in for Caliburn.Micro (not served by NuGet): the phone's container, with constructor injection.
// An unregistered service resolves to null.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Phone.Controls;

namespace Caliburn.Micro
{
    public class PhoneContainer
    {
        private readonly PhoneApplicationFrame _rootFrame;
        private readonly List<Entry> _entries = new List<Entry>();

        public PhoneContainer(PhoneApplicationFrame rootFrame)
        {
            _rootFrame = rootFrame;
        }

        /// <summary>
        /// Registers only navigation and the event aggregator; Caliburn.Micro's
        /// RegisterPhoneServices also registers the window manager, the phone service and others.
        /// </summary>
        public void RegisterPhoneServices()
        {
            var navigationService = new FrameAdapter(_rootFrame);
            _entries.Add(new Entry(typeof(INavigationService), null, () => navigationService));
            RegisterSingleton(typeof(IEventAggregator), null, typeof(EventAggregator));
        }

        public void PerRequest<TImplementation>()
        {
            RegisterPerRequest(typeof(TImplementation), null, typeof(TImplementation));
        }

        public void Singleton<TImplementation>()
        {
            RegisterSingleton(typeof(TImplementation), null, typeof(TImplementation));
        }

        public void RegisterPerRequest(Type service, string key, Type implementation)
        {
            _entries.Add(new Entry(service, key, () => BuildInstance(implementation)));
        }

        public void RegisterSingleton(Type service, string key, Type implementation)
        {
            object instance = null;
            var gate = new object();
            _entries.Add(new Entry(service, key, () =>
            {
                lock (gate)
                {
                    return instance ?? (instance = BuildInstance(implementation));
                }
            }));
        }

        public object GetInstance(Type service, string key)
        {
            // A keyed lookup with no exact match falls back to any entry for the service here,
            // whereas Caliburn.Micro's SimpleContainer returns null.
            var entry = _entries.FirstOrDefault(e => e.Service == service && e.Key == key)
                        ?? _entries.FirstOrDefault(e => e.Service == service);
            return entry == null ? null : entry.Create();
        }

        public IEnumerable<object> GetAllInstances(Type service)
        {
            return _entries.Where(e => e.Service == service).Select(e => e.Create()).ToList();
        }

        public void BuildUp(object instance)
        {
            foreach (var property in instance.GetType().GetProperties())
            {
                if (property.CanWrite && property.PropertyType.IsInterface && property.GetValue(instance) == null)
                {
                    property.SetValue(instance, GetInstance(property.PropertyType, null));
                }
            }
        }

        private object BuildInstance(Type implementation)
        {
            var constructor = implementation.GetConstructors().OrderByDescending(e => e.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(e => GetInstance(e.ParameterType, null)).ToArray();
            return constructor.Invoke(arguments);
        }

        private class Entry
        {
            public Entry(Type service, string key, Func<object> create)
            {
                Service = service;
                Key = key;
                Create = create;
            }

            public Type Service { get; private set; }
            public string Key { get; private set; }
            public Func<object> Create { get; private set; }
        }
    }
}
