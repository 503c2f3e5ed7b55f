using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CydaNia.Diagnostics;

namespace CydaNia.Windows.Forms.PolicyServer
{
    /// <summary>
    /// A list box with knowledge of how to automatically scroll to the bottom when new
    /// items are added.
    /// </summary>
    public class ScrollingListBox : UserControl
    {
        /// <summary>
        /// Upper bound on stored lines. Once it is exceeded, the oldest line is dropped.
        /// </summary>
        private const int DefaultMaxLineCount = 10000;
        /// <summary>
        /// Plain string posts containing this text, in any case, are drawn red.
        /// </summary>
        private const string RedHighlightText = "Exception";
        private const string BlueHighlighText = "AuditMessage:";

        /// <summary>
        /// The number of whole rows that fit in the list box, recomputed on resize. It is zero
        /// until the first resize.
        /// </summary>
        private int logMessageRowsVisible;
        /// <summary>
        /// When true, posting leaves the view where the user scrolled it.
        /// </summary>
        private bool scrollLock;
        private int maxLineCount;

        private IContainer components;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem clearFormMenuItem;
        private ToolStripMenuItem copyAllMenuItem;
        private ToolStripMenuItem copySelectedMenuItem;
        private ListBox logListBox;
        private ToolStripMenuItem viewSelectedMenuItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollingListBox"/> class.
        /// </summary>
        public ScrollingListBox()
        {
            this.maxLineCount = DefaultMaxLineCount;

            InitializeComponent();

            // Hook up events
            this.logListBox.DrawItem += new DrawItemEventHandler(logListBox_DrawItem);
            // The Resize handler keeps the visible row count used by ScrollToBottom current.
            this.logListBox.Resize += new EventHandler(logListBox_Resize);
            this.logListBox.VisibleChanged += new EventHandler(logListBox_VisibleChanged);
            this.contextMenuStrip.Opening += new CancelEventHandler(contextMenuStrip_Opening);
            this.viewSelectedMenuItem.Click += new EventHandler(viewSelectedMenuItem_Click);
            this.copySelectedMenuItem.Click += new EventHandler(copySelectedMenuItem_Click);
            this.copyAllMenuItem.Click += new EventHandler(copyAllMenuItem_Click);
            this.clearFormMenuItem.Click += new EventHandler(clearFormMenuItem_Click);
        }

        #region Properties...

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        public override Font Font 
        { 
            get
            {
                return this.logListBox.Font;
            }
            set
            {
                this.logListBox.Font = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of lines of text to be displayed at one time.
        /// </summary>
        /// <value>
        /// The max line count.
        /// </value>
        public int MaxLineCount
        {
            get
            {
                return maxLineCount;
            }
            set
            {
                // Only one line is dropped per Post. Lowering the limit below the current count
                // therefore shrinks the list by one line per post, not all at once.
                maxLineCount = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether scroll lock is currently engaged.
        /// </summary>
        /// <value><c>true</c> if scroll lock is engaged; otherwise, <c>false</c>.</value>
        public bool ScrollLock
        {
            get
            {
                return this.scrollLock;
            }
            set
            {
                this.scrollLock = value;
            }
        }

        #endregion Properties...

        /// <summary>
        /// Posts the message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Post(string message)
        {
            // Plain strings get their colour from their content each time they are drawn.
            this.logListBox.Items.Add(message);

            // We need to keep the amount of data in the list at a reasonable leveel.
            if (this.logListBox.Items.Count > maxLineCount)
            {
                // Trimming after the add keeps the count at the limit. With a limit of 10000, the
                // 10001st post removes item 0.
                this.logListBox.Items.RemoveAt(0);
            }
            ScrollToBottom();

        }

        /// <summary>
        /// Posts the message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="activityLogLevel">The log level that selects the text color.</param>
        public void Post(string message, ActivityLogLevel activityLogLevel)
        {
            // The colour is fixed from the level at post time.
            Brush brushColor = GetBrushColor(activityLogLevel);
            var item = new ScrollingListItem(message, brushColor);

            this.logListBox.Items.Add(item);

            // We need to keep the amount of data in the list at a reasonable leveel.
            if (this.logListBox.Items.Count > maxLineCount)
            {
                this.logListBox.Items.RemoveAt(0);
            }
            ScrollToBottom();
        }

        /// <summary>
        /// Levels without a case here, such as NoLogging, are drawn black.
        /// </summary>
        private Brush GetBrushColor(ActivityLogLevel activityLogLevel)
        {
            switch (activityLogLevel)
            {
                case ActivityLogLevel.AuditLogging:
                    {
                        return Brushes.Green;
                    }
                case ActivityLogLevel.DebugLogging:
                    {
                        return Brushes.Gray;
                    }
                case ActivityLogLevel.InfoLogging:
                    {
                        return Brushes.Black;
                    }
                case ActivityLogLevel.WarningLogging:
                    {
                        return Brushes.Blue;
                    }
                case ActivityLogLevel.ErrorLogging:                
                case ActivityLogLevel.FatalLogging:
                    {
                        return Brushes.Red;
                    }
            }
            return Brushes.Black;
        }

        /// <summary>
        /// The match ignores case, so "exception" and "EXCEPTION" both turn the line red.
        /// </summary>
        private Brush GetBrushColor(string message)
        {
            // Look for some interesting text.
            if (message.ToLower().Contains(RedHighlightText.ToLower()))
            {
                return Brushes.Red;
            }

            return Brushes.Black;
        }

        /// <summary>
        /// Clears this display.
        /// </summary>
        public void Clear()
        {
            this.logListBox.Items.Clear();
        }

        #region Event handlers...

        /// <summary>
        /// This overriden method will scroll to the bottom of the list box after becomming visible.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        protected override void OnVisibleChanged(EventArgs args)
        {
            // The base call comes first, so Visible already holds its new value when
            // ScrollToBottom checks it.
            base.OnVisibleChanged(args);
            ScrollToBottom();
        }

        private void logListBox_DrawItem(object sender, DrawItemEventArgs args)
        {
            // Index is -1 when the box draws with no item, for example while it is empty.
            if (args.Index > -1)
            {
                // ToString gives the message for both plain strings and ScrollingListItem entries.
                string message = this.logListBox.Items[args.Index].ToString();

                Brush backgroundBrushColor = Brushes.White;
                Brush textBrushColor;
                var streamItem = this.logListBox.Items[args.Index] as ScrollingListItem;
                if (streamItem != null)
                {
                    textBrushColor = streamItem.TextColor;
                }
                else
                {
                    textBrushColor = GetBrushColor(message);
                }

                // Selected rows swap text and background colours, so a selected red line draws
                // white text on red.
                if ((args.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    Brush bkgdBrush = backgroundBrushColor;
                    backgroundBrushColor = textBrushColor;
                    textBrushColor = bkgdBrush;
                }

                RectangleF messageRectangle =
                        new RectangleF(args.Bounds.X, args.Bounds.Y, args.Bounds.Width, args.Bounds.Height);

                // With owner drawing, the background must be filled here or old pixels show
                // through.
                args.Graphics.FillRectangle(backgroundBrushColor, args.Bounds);
                args.Graphics.DrawString(message, args.Font, textBrushColor, messageRectangle);
            }
        }

        /// <summary>
        /// Handles the Resize event of the logListBox control.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void logListBox_Resize(object sender, EventArgs args)
        {
            // Space for a horizontal scroll bar is set aside before dividing. For example, height
            // 200, bar 17 and item height 13 give 183 / 13 = 14 rows after integer division.
            this.logMessageRowsVisible = (this.logListBox.Height - SystemInformation.HorizontalScrollBarHeight) / this.logListBox.ItemHeight;
        }

        /// <summary>
        /// Handles the VisibleChanged event of the logListBox control.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void logListBox_VisibleChanged(object sender, EventArgs args)
        {
            ScrollToBottom();
        }

        /// <summary>
        /// Handles the Opening event of contextMenuStrip.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs args)
        {
            // Update the UI with the selected log message text.
            this.viewSelectedMenuItem.Enabled = (this.logListBox.SelectedItems.Count > 0);
            this.copySelectedMenuItem.Enabled = (this.logListBox.SelectedItems.Count > 0);
            // An empty list offers nothing to copy or clear.
            this.copyAllMenuItem.Enabled = (this.logListBox.Items.Count > 0);
            this.clearFormMenuItem.Enabled = (this.logListBox.Items.Count > 0);
        }

        /// <summary>
        /// Handles the Click event of the viewSelectedMenuItem control.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void viewSelectedMenuItem_Click(object sender, EventArgs args)
        {
            // Construct the text of the selected log message.
            StringBuilder selectedMessage = new StringBuilder();
            foreach (object selectedItem in this.logListBox.SelectedItems)
            {
                selectedMessage.AppendLine(selectedItem.ToString());
            }

            // Pop up a resizable form to display the entire text of the selected messages.
            using (ViewSelectedForm viewSelectedForm = new ViewSelectedForm())
            {
                viewSelectedForm.Message = selectedMessage.ToString();
                viewSelectedForm.ShowDialog();
            }
        }

        /// <summary>
        /// Handles the Click event of the copySelectedMenuItem control.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void copySelectedMenuItem_Click(object sender, EventArgs args)
        {
            // Construct the text of the selected log message.
            StringBuilder selectedMessage = new StringBuilder();
            // Clipboard.SetText rejects an empty string. The Opening handler enables this item
            // only when something is selected, so the text here is never empty.
            foreach (object selectedItem in this.logListBox.SelectedItems)
            {
                selectedMessage.AppendLine(selectedItem.ToString());
            }

            // Place the selected messages as text onto the clipboard.
            Clipboard.SetText(selectedMessage.ToString());
        }

        /// <summary>
        /// Handles the Click event of the copyAllMenuItem control.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void copyAllMenuItem_Click(object sender, EventArgs args)
        {
            // Construct the text of all log messages.
            StringBuilder selectedMessage = new StringBuilder();
            // Items are copied in list order, oldest first.
            foreach (object selectedItem in this.logListBox.Items)
            {
                selectedMessage.AppendLine(selectedItem.ToString());
            }

            // Place the messages as text onto the clipboard.
            Clipboard.SetText(selectedMessage.ToString());
        }

        /// <summary>
        /// Handles the Click event of the clearFormMenuItem control.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void clearFormMenuItem_Click(object sender, EventArgs args)
        {
            // This has the same effect as Clear().
            this.logListBox.Items.Clear();
        }

        #endregion Event handlers...

        /// <summary>
        /// Scrolls to the bottom of the contents list box.
        /// </summary>
        private void ScrollToBottom()
        {
            // Only attempt to scroll to the bottom if the form is visible.
            if ((!this.scrollLock) && this.Visible && (this.logListBox.Items.Count > this.logMessageRowsVisible))
            {
                // This puts the last item on the bottom row. For example, 50 items with 14 visible
                // rows give TopIndex 36, showing items 36 to 49. Nothing scrolls while locked or
                // hidden, or when all items already fit.
                this.logListBox.TopIndex = this.logListBox.Items.Count - this.logMessageRowsVisible;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ScrollingListBox));
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.viewSelectedMenuItem = new ToolStripMenuItem();
            this.copySelectedMenuItem = new ToolStripMenuItem();
            this.copyAllMenuItem = new ToolStripMenuItem();
            this.clearFormMenuItem = new ToolStripMenuItem();
            this.logListBox = new ListBox();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.viewSelectedMenuItem,
                this.copySelectedMenuItem,
                this.copyAllMenuItem,
                this.clearFormMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // viewSelectedMenuItem
            // 
            this.viewSelectedMenuItem.Name = "viewSelectedMenuItem";
            resources.ApplyResources(this.viewSelectedMenuItem, "viewSelectedMenuItem");
            // 
            // copySelectedMenuItem
            // 
            this.copySelectedMenuItem.Name = "copySelectedMenuItem";
            resources.ApplyResources(this.copySelectedMenuItem, "copySelectedMenuItem");
            // 
            // copyAllMenuItem
            // 
            this.copyAllMenuItem.Name = "copyAllMenuItem";
            resources.ApplyResources(this.copyAllMenuItem, "copyAllMenuItem");
            // 
            // clearFormMenuItem
            // 
            this.clearFormMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.clearFormMenuItem.Name = "clearFormMenuItem";
            resources.ApplyResources(this.clearFormMenuItem, "clearFormMenuItem");
            // 
            // logListBox
            // 
            this.logListBox.BorderStyle = BorderStyle.FixedSingle;
            this.logListBox.ContextMenuStrip = this.contextMenuStrip;
            resources.ApplyResources(this.logListBox, "logListBox");
            this.logListBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.logListBox.Name = "logListBox";
            this.logListBox.SelectionMode = SelectionMode.MultiExtended;
            // 
            // ScrollingListBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.logListBox);
            this.Name = "ScrollingListBox";
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code

        /// <summary>
        /// Pairs a message with the brush chosen at post time. ToString returns the message, so
        /// drawing, copying and viewing all read it.
        /// </summary>
        private class ScrollingListItem
        {
            private readonly string _text;

            public Brush TextColor { get; private set; }

            public ScrollingListItem(string text, Brush textColor)
            {
                _text = text;
                TextColor = textColor;
            }

            public override string ToString()
            {
                return _text;
            }
        }
    }
}
