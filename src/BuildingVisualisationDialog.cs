using System;
using System.Globalization;
using System.Windows.Forms;

namespace VisualisationGenerator
{
	public partial class BuildingVisualisationDialog : Form
	{
		private readonly object showLock = new object();
		private bool shown;
		private bool closeRequested;
		private string pendingMessage;

		public BuildingVisualisationDialog()
		{
			InitializeComponent();
		}

		public void CloseDialog()
		{
			// Until the dialog is up, the close is left for OnShown: closing a form with no handle
			// would dispose it under the thread that is about to show it.
			lock (showLock)
			{
				closeRequested = true;
				if (!shown)
				{
					return;
				}
			}
			// BeginInvoke queues the call to the UI thread without blocking a worker thread that
			// calls this.
			if (InvokeRequired)
			{
				BeginInvoke(new Action(CloseDialog));
				return;
			}
			Close();
		}

		public void SetDisplayMessage(string displayMessage)
		{
			// Likewise the message waits for OnShown while the other thread is still building the
			// label.
			lock (showLock)
			{
				if (!shown)
				{
					pendingMessage = displayMessage;
					return;
				}
			}
			if (InvokeRequired)
			{
				BeginInvoke(new Action(() => SetDisplayMessage(displayMessage)));
				return;
			}
			InformationLabel.Text = displayMessage;
		}

		public void SetProgrammerName(string programmerName)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action(() => SetProgrammerName(programmerName)));
				return;
			}
			// Replaces the designer title with the resource text, the given name in place of {0}.
			Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.BuildingDialogTitle, programmerName);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			lock (showLock)
			{
				shown = true;
				if (pendingMessage != null)
				{
					InformationLabel.Text = pendingMessage;
				}
				if (closeRequested)
				{
					Close();
				}
			}
		}
	}
}
