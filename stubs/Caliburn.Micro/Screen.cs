// Stand-in for Caliburn.Micro (not served by NuGet): a view model with a life cycle.
namespace Caliburn.Micro
{
    public interface IActivate
    {
        void Activate();
    }

    public interface IDeactivate
    {
        void Deactivate(bool close);
    }

    public class Screen : PropertyChangedBase, IActivate, IDeactivate
    {
        private bool _isInitialized;
        private string _displayName;

        public Screen()
        {
            _displayName = GetType().FullName;
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                NotifyOfPropertyChange("DisplayName");
            }
        }

        /// <summary>
        /// OnActivate runs on every call here, while Caliburn.Micro's Screen does nothing when it
        /// is already active.
        /// </summary>
        public void Activate()
        {
            if (!_isInitialized)
            {
                _isInitialized = true;
                OnInitialize();
            }
            OnActivate();
        }

        public void Deactivate(bool close)
        {
            OnDeactivate(close);
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate(bool close)
        {
        }
    }
}
