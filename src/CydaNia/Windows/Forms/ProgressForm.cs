using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CydaNia.Windows.Forms
{
    /// <summary>
    /// Runs a job one step at a time: once shown it raises StepEvent with a running count for as
    /// long as the handler answers true, and closes when it answers false. Cancel raises
    /// StopEvent(true); the job ends at the next step that answers false.
    /// </summary>
    public class ProgressForm : Form
    {
        private const int StepsPerTick = 50;

        private IContainer components;
        private ProgressBar progressBar;
        private Button cancelButton;
        private Timer timer;
        private bool repeatFlag;
        private int count;

        public ProgressForm()
        {
            InitializeComponent();
        }

        public event ProgressStepEventHandler StepEvent;

        public event ProgressStopEventHandler StopEvent;

        /// <summary>
        /// The count that fills the bar.
        /// </summary>
        public int Maximum
        {
            set { progressBar.Maximum = value; }
        }

        /// <summary>
        /// When set, the bar starts again from empty once the count passes Maximum (an estimate);
        /// otherwise it stays full.
        /// </summary>
        public bool RepeatFlag
        {
            set { repeatFlag = value; }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                count = 0;
                progressBar.Value = 0;
            }
            timer.Enabled = Visible;
        }

        /// <summary>
        /// A run of steps each tick, so the window repaints and takes Cancel between runs.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            for (int i = 0; i < StepsPerTick; i++)
            {
                if (StepEvent == null || !StepEvent(count++))
                {
                    timer.Stop();
                    Close();
                    return;
                }
            }
            progressBar.Value = repeatFlag ? count % (progressBar.Maximum + 1) : Math.Min(count, progressBar.Maximum);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (StopEvent != null)
                StopEvent(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProgressForm));
            progressBar = new ProgressBar();
            cancelButton = new Button();
            timer = new Timer(components);
            SuspendLayout();
            resources.ApplyResources(progressBar, "progressBar");
            progressBar.Name = "progressBar";
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.Name = "cancelButton";
            cancelButton.Click += cancelButton_Click;
            timer.Interval = 1;
            timer.Tick += timer_Tick;
            resources.ApplyResources(this, "$this");
            Controls.Add(progressBar);
            Controls.Add(cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "ProgressForm";
            ResumeLayout(false);
        }
    }

    public delegate bool ProgressStepEventHandler(int count);

    public delegate void ProgressStopEventHandler(bool canceled);
}
