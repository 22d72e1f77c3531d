using System.ComponentModel;
using System.Windows.Forms;

namespace VisualisationGenerator
{
	partial class BuildingVisualisationDialog
	{
		private System.Windows.Forms.PictureBox WorkingPictureBox;
		private Label InformationLabel;

		/// <summary>
		///  Required designer variable.
		/// </summary>
		private IContainer components = null;
 
		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.WorkingPictureBox = new System.Windows.Forms.PictureBox();
			this.InformationLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.WorkingPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// WorkingPictureBox
			// 
			this.WorkingPictureBox.Image = global::VisualisationGenerator.Properties.Resources.WaitSpiral;
			this.WorkingPictureBox.Location = new System.Drawing.Point(124, 48);
			this.WorkingPictureBox.Name = "WorkingPictureBox";
			this.WorkingPictureBox.Size = new System.Drawing.Size(36, 36);
			this.WorkingPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.WorkingPictureBox.TabIndex = 1;
			this.WorkingPictureBox.TabStop = false;
			// 
			// InformationLabel
			// 
			this.InformationLabel.AutoSize = true;
			this.InformationLabel.Location = new System.Drawing.Point(12, 9);
			this.InformationLabel.Name = "InformationLabel";
			this.InformationLabel.Size = new System.Drawing.Size(35, 13);
			this.InformationLabel.TabIndex = 2;
			this.InformationLabel.Text = "label1";
			// 
			// BuildingVisualisationDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 93);
			this.ControlBox = false;
			this.Controls.Add(this.InformationLabel);
			this.Controls.Add(this.WorkingPictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BuildingVisualisationDialog";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Building HMI Editor";
			((System.ComponentModel.ISupportInitialize)(this.WorkingPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
