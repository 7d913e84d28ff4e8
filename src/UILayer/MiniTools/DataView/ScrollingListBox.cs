using System.Windows.Controls;

namespace CyveBex.UILayer.MiniTools.DataView
{
    /// <summary>
    /// A ListBox that scrolls to the last added item, so new log lines stay visible.
    /// </summary>
    internal class ScrollingListBox : ListBox
    {
        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Removals and resets carry no new items, so there is nothing to scroll to; the base
            // handler still runs for them.
            if (e.NewItems == null)
            {
                base.OnItemsChanged(e);
                return;
            }

            var count = e.NewItems.Count;
            if (count > 0)
            {
                // Scrolls to the last item of the batch, which is the newest.
                ScrollIntoView(e.NewItems[count - 1]);
            }
            base.OnItemsChanged(e);
        }
    }
}
