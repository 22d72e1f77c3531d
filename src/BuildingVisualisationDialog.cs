using System;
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
			// Replaces the designer title with the resource prefix plus the given name.
			Text = Properties.Resources.BuildingDialogTitle + programmerName;
		}
	}
}
