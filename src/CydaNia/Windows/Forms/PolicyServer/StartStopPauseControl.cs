using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CydaNia.Windows.Forms.PolicyServer
{
    /// <summary>
    /// A control containing Start, Stop and Pause buttons.
    /// </summary>
    public class StartStopPauseControl : UserControl
    {
        private IContainer components;
        private GroupBox startStopPauseGroupBox;
        private Button pauseButton;
        private Button stopButton;
        private Button playButton;

        // Events
        public event EventHandler Play;
        /// <summary>
        /// Play, Pause and Stop are raised on the UI thread, after the buttons have switched to
        /// their new state.
        /// </summary>
        public event EventHandler Pause;
        public event EventHandler Stop;

        public StartStopPauseControl()
        {
            // The starting enabled state of each button comes from the designer resources.
            InitializeComponent();

            this.playButton.Click += new EventHandler(playButton_Click);
            this.pauseButton.Click += new EventHandler(pauseButton_Click);
            this.stopButton.Click += new EventHandler(stopButton_Click);
        }

        #region Event Helpers...

        /// <summary>
        /// Raises the Play event.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        private void OnPlay(EventArgs args)
        {
            // The null check covers the case where no handler is attached.
            if (Play != null)
            {
                Play(this, args);
            }
        }

        /// <summary>
        /// Raises the Pause event.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        private void OnPause(EventArgs args)
        {
            if (Pause != null)
            {
                Pause(this, args);
            }
        }

        /// <summary>
        /// Raises the Stop event.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        private void OnStop(EventArgs args)
        {
            if (Stop != null)
            {
                Stop(this, args);
            }
        }

        #endregion Event Helpers...

        #region Event handlers...

        /// <summary>
        /// Handles the Click event of the playButton control.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void playButton_Click(object sender, EventArgs args)
        {
            // While playing, only Pause and Stop can be pressed, so Play cannot be raised twice in
            // a row.
            this.playButton.Enabled = false;
            this.pauseButton.Enabled = true;
            this.stopButton.Enabled = true;

            OnPlay(new EventArgs());
        }

        /// <summary>
        /// Handles the Click event of the pauseButton control.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void pauseButton_Click(object sender, EventArgs args)
        {
            // While paused, Play resumes and Stop ends, and Pause cannot be raised twice in a row.
            this.playButton.Enabled = true;
            this.pauseButton.Enabled = false;
            this.stopButton.Enabled = true;
            OnPause(new EventArgs());
        }

        /// <summary>
        /// Handles the Click event of the stopButton control.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void stopButton_Click(object sender, EventArgs args)
        {
            // When stopped, only Play is available, so the buttons never raise Stop or Pause from
            // the stopped state.
            this.playButton.Enabled = true;
            this.pauseButton.Enabled = false;
            this.stopButton.Enabled = false;
            OnStop(new EventArgs());
        }

        #endregion Event handlers...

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

        /// <summary>
        /// Minimum and maximum size are both 73 by 45, so the control keeps that fixed size.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StartStopPauseControl));
            this.startStopPauseGroupBox = new GroupBox();
            this.pauseButton = new Button();
            this.stopButton = new Button();
            this.playButton = new Button();
            this.startStopPauseGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // startStopPauseGroupBox
            // 
            this.startStopPauseGroupBox.Controls.Add(this.pauseButton);
            this.startStopPauseGroupBox.Controls.Add(this.stopButton);
            this.startStopPauseGroupBox.Controls.Add(this.playButton);
            resources.ApplyResources(this.startStopPauseGroupBox, "startStopPauseGroupBox");
            this.startStopPauseGroupBox.Name = "startStopPauseGroupBox";
            this.startStopPauseGroupBox.TabStop = false;
            // 
            // pauseButton
            // 
            this.pauseButton.BackColor = SystemColors.ControlText;
            resources.ApplyResources(this.pauseButton, "pauseButton");
            this.pauseButton.Name = "pauseButton";
            this.pauseButton.UseVisualStyleBackColor = false;
            // 
            // stopButton
            // 
            this.stopButton.BackColor = SystemColors.ControlText;
            resources.ApplyResources(this.stopButton, "stopButton");
            this.stopButton.Name = "stopButton";
            this.stopButton.UseVisualStyleBackColor = false;
            // 
            // playButton
            // 
            this.playButton.BackColor = SystemColors.ControlText;
            resources.ApplyResources(this.playButton, "playButton");
            this.playButton.Name = "playButton";
            this.playButton.UseVisualStyleBackColor = false;
            // 
            // StartStopPauseControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.startStopPauseGroupBox);
            this.MaximumSize = new Size(73, 45);
            this.MinimumSize = new Size(73, 45);
            this.Name = "StartStopPauseControl";
            this.startStopPauseGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
