// Stand-in for the Windows Phone host (Microsoft.Phone.Controls and its toolkit): the root frame, pages,
// and the two toolkit controls that view models take as parameters.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : Frame
    {
        protected override Page CreatePage()
        {
            return new PhoneApplicationPage();
        }
    }

    public class PhoneApplicationPage : Page
    {
        public IApplicationBar ApplicationBar { get; set; }
    }

    public class ListPicker
    {
        public ListPicker()
        {
            SelectedItems = new List<object>();
        }

        public IList SelectedItems { get; set; }
    }

    public class ExpanderView
    {
        public object Header { get; set; }
    }
}
