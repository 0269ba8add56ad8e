/*
 * Shows a rolling log of bus commands in a ListBox. addCommand tags each message with a direction
 * marker, writeCommand prefixes a wrapping counter and hands the row to the UI thread, and
 * lbMonitorAdd appends it, follows the tail and trims the oldest row past 600. clear empties the
 * list and resets the counter, and CopyToClipboard joins rows into text.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace PEX2.Classes
{
    public class CommandMonitor
    {
        private const int maxItems = 600;
        private ListBox lbMonitor;
        public bool running { get; set; }
        private int id;
        /// <summary>
        /// Setting 9999 or more stores 0, so after 9998 the next number is 0.
        /// </summary>
        private int Id
        {
            get { return id; }
            set
            {
                id = value;
                if (id >= 9999) id = 0;
            }
        }
        private int itemsPerPage;

        public CommandMonitor(ListBox lbMonitor)
        {
            this.lbMonitor = lbMonitor;
            this.running = true;
        }

        private void lbMonitorAdd(string log)
        {
            // NUL characters are replaced with the visible text \0 so they show in the row.
            log = log.Replace("\0", "\\0");
            lbMonitor.Items.Add(log);
            this.itemsPerPage = this.lbMonitor.Height / lbMonitor.ItemHeight;
            // Auto-scrolls only when the view was already at the bottom before this add; e.g. 20
            // visible rows and 100 items: TopIndex 79 moves to 80.
            if (lbMonitor.TopIndex == lbMonitor.Items.Count - itemsPerPage - 1)
            {
                lbMonitor.TopIndex = lbMonitor.Items.Count - itemsPerPage;
            }
            int index = lbMonitor.TopIndex;
            // Dropping the first row shifts every index down, so TopIndex moves back one to keep
            // the same rows in view.
            if (lbMonitor.Items.Count > maxItems)
            {
                lbMonitor.Items.RemoveAt(0);
                lbMonitor.TopIndex = index - 1;
            }
        }

        private void writeCommand(String message)
        {
            // The counter advances even while paused, so numbering skips the messages dropped when
            // running is false.
            Id += 1;
            if (!this.running)
                return;

            String msg = Id.ToString() + message;
            if (lbMonitor.InvokeRequired)
            {
                // BeginInvoke queues the add on the UI thread without blocking the caller.
                lbMonitor.BeginInvoke(new LbMonitorAddDlg(lbMonitorAdd), msg);
            }
            else
            {
                lbMonitorAdd(msg);
            }
        }

        public void scrollToLast()
        {
            if (lbMonitor.InvokeRequired)
            {
                MethodInvoker mi = delegate
                {
                    scrollToLast();
                };
                // Invoke blocks until the UI thread has run this method itself.
                lbMonitor.Invoke(mi);
            }
            else
            {
                itemsPerPage = this.lbMonitor.Height / lbMonitor.ItemHeight;
                lbMonitor.TopIndex = lbMonitor.Items.Count - itemsPerPage;
            }

        }

        public void addCommand(object sender, CommandMonitorEventArgs e)
        {
            this.addCommand(e.Value, e.LogEntryType);
        }
        public void addCommand(String message, CommandType type)
        {
            // Any other type is dropped without advancing the counter.
            switch (type)
            {
                case CommandType.log:
                    this.writeCommand(" _ " + message);
                    break;
                case CommandType.failed:
                    this.writeCommand(" X " + message);
                    break;
                case CommandType.received:
                    this.writeCommand(" < " + message);
                    break;
                case CommandType.sent:
                    this.writeCommand(" > " + message);
                    break;
            }
        }
        public void clear()
        {
            lbMonitor.Items.Clear();
            this.Id = 0;
        }
        internal void CopyToClipboard(bool copyAll)
        {
            object[] items;
            // With nothing selected, every row is copied even when copyAll is false.
            if (copyAll || lbMonitor.SelectedItems.Count == 0)
            {
                items = new object[lbMonitor.Items.Count];
                lbMonitor.Items.CopyTo(items, 0);
            }
            else
            {
                items = new object[lbMonitor.SelectedItems.Count];
                lbMonitor.SelectedItems.CopyTo(items, 0);
            }
            StringBuilder sb = new StringBuilder();
            foreach (object o in items)
            {
                sb.AppendLine(o.ToString());
            }
            Clipboard.SetText(sb.ToString());
        }
    }
}
