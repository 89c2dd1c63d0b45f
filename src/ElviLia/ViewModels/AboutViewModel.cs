/*
 * An empty view model with a parameterless constructor and no state or behavior.
 */
namespace ElviLia.ViewModels
{
    public class AboutViewModel
    {
        public AboutViewModel() {
        }
    }
}
