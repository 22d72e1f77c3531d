using System;
using System.Globalization;
using System.Windows.Forms;

namespace VisualisationGenerator
{
	public partial class BuildingVisualisationDialog : Form
	{
		public BuildingVisualisationDialog()
		{
			InitializeComponent();
		}

		public void CloseDialog()
		{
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
	}
}
