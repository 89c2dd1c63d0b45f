/*
 * Raises PropertyChanged for a named property. Copying the handler to a local first avoids a race
 * with a subscriber removing itself between the check and the call.
 */
using System.ComponentModel;

namespace Phone.Framework
{
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
