using System;

namespace ZALVETIX.Common.UI.PortableMenu
{
    // Sent with PortableMenuItem.ActionPerformed; the sender is the item.
    public class EventActionArgs : EventArgs
    {
    }
}
