// Stand-in for Caliburn.Micro (not served by NuGet): messages delivered to every live subscriber that handles them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    public interface IHandle
    {
    }

    public interface IHandle<TMessage> : IHandle
    {
        void Handle(TMessage message);
    }

    public interface IEventAggregator
    {
        void Subscribe(object subscriber);
        void Publish(object message);
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly List<WeakReference> _subscribers = new List<WeakReference>();

        public void Subscribe(object subscriber)
        {
            lock (_subscribers)
            {
                if (!_subscribers.Any(e => e.Target == subscriber))
                {
                    _subscribers.Add(new WeakReference(subscriber));
                }
            }
        }

        /// <summary>
        /// Handlers run synchronously on the publishing thread in this stub, while Caliburn.Micro's
        /// Publish hands delivery to a thread marshaller such as the UI thread.
        /// </summary>
        public void Publish(object message)
        {
            object[] subscribers;
            lock (_subscribers)
            {
                _subscribers.RemoveAll(e => !e.IsAlive);
                subscribers = _subscribers.Select(e => e.Target).Where(e => e != null).ToArray();
            }
            foreach (var subscriber in subscribers)
            {
                foreach (var handler in subscriber.GetType().GetInterfaces())
                {
                    if (handler.IsGenericType && handler.GetGenericTypeDefinition() == typeof(IHandle<>)
                        && handler.GetGenericArguments()[0].IsInstanceOfType(message))
                    {
                        handler.GetMethod("Handle").Invoke(subscriber, new[] { message });
                    }
                }
            }
        }
    }
}
