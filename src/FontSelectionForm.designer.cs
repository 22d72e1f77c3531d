using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VisualisationGenerator
{
	partial class FontSelectionForm
	{
		private System.Windows.Forms.ListBox FontListBox;
		private System.Windows.Forms.TextBox FontSelectionTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox FontStyleListBox;
		private System.Windows.Forms.TextBox FontStyleTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox FontSizeListBox;
		private System.Windows.Forms.TextBox FontSizeTextBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button OkayButton;
		private System.Windows.Forms.Button CancelFormButton;
		private System.Windows.Forms.GroupBox EffectsGroupBox;
		private System.Windows.Forms.CheckBox UnderlineCheckBox;
		private System.Windows.Forms.CheckBox StrikeoutCheckBox;
		private System.Windows.Forms.ComboBox ScriptComboBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox SampleGroupBox;
		private System.Windows.Forms.Label SampleLabel;
		private BindingSource selectionDataBinding;
		private BindingSource styleDataBinding;
		private BindingSource sizeDataBinding;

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
			this.FontListBox = new System.Windows.Forms.ListBox();
			this.FontSelectionTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.FontStyleListBox = new System.Windows.Forms.ListBox();
			this.FontStyleTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.FontSizeListBox = new System.Windows.Forms.ListBox();
			this.FontSizeTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.OkayButton = new System.Windows.Forms.Button();
			this.CancelFormButton = new System.Windows.Forms.Button();
			this.EffectsGroupBox = new System.Windows.Forms.GroupBox();
			this.UnderlineCheckBox = new System.Windows.Forms.CheckBox();
			this.StrikeoutCheckBox = new System.Windows.Forms.CheckBox();
			this.ScriptComboBox = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.SampleGroupBox = new System.Windows.Forms.GroupBox();
			this.SampleLabel = new System.Windows.Forms.Label();
			this.EffectsGroupBox.SuspendLayout();
			this.SampleGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// FontListBox
			// 
			this.FontListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.FontListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FontListBox.FormattingEnabled = true;
			this.FontListBox.Location = new System.Drawing.Point(22, 62);
			this.FontListBox.Name = "FontListBox";
			this.FontListBox.Size = new System.Drawing.Size(144, 95);
			this.FontListBox.TabIndex = 2;
			this.FontListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.FontListBoxDrawItem);
			this.FontListBox.SelectedValueChanged += new System.EventHandler(this.FontListBoxSelectedValueChanged);
			// 
			// FontSelectionTextBox
			// 
			this.FontSelectionTextBox.Location = new System.Drawing.Point(22, 36);
			this.FontSelectionTextBox.Name = "FontSelectionTextBox";
			this.FontSelectionTextBox.Size = new System.Drawing.Size(144, 20);
			this.FontSelectionTextBox.TabIndex = 1;
			this.FontSelectionTextBox.TextChanged += new System.EventHandler(this.FontSelectionTextBoxTextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(19, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(31, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Font:";
			// 
			// FontStyleListBox
			// 
			this.FontStyleListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.FontStyleListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FontStyleListBox.FormattingEnabled = true;
			this.FontStyleListBox.ItemHeight = 33;
			this.FontStyleListBox.Location = new System.Drawing.Point(172, 62);
			this.FontStyleListBox.Name = "FontStyleListBox";
			this.FontStyleListBox.Size = new System.Drawing.Size(107, 95);
			this.FontStyleListBox.TabIndex = 4;
			this.FontStyleListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.FontStyleListBoxDrawItem);
			this.FontStyleListBox.SelectedValueChanged += new System.EventHandler(this.FontStyleListBoxSelectedValueChanged);
			// 
			// FontStyleTextBox
			// 
			this.FontStyleTextBox.Location = new System.Drawing.Point(172, 36);
			this.FontStyleTextBox.Name = "FontStyleTextBox";
			this.FontStyleTextBox.Size = new System.Drawing.Size(107, 20);
			this.FontStyleTextBox.TabIndex = 3;
			this.FontStyleTextBox.TextChanged += new System.EventHandler(this.FontCharacteristicsTextBoxSelectionChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(169, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(57, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Font Style:";
			// 
			// FontSizeListBox
			// 
			this.FontSizeListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.FontSizeListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FontSizeListBox.FormattingEnabled = true;
			this.FontSizeListBox.Location = new System.Drawing.Point(285, 62);
			this.FontSizeListBox.Name = "FontSizeListBox";
			this.FontSizeListBox.Size = new System.Drawing.Size(56, 95);
			this.FontSizeListBox.TabIndex = 6;
			this.FontSizeListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.FontSizeListBoxDrawItem);
			this.FontSizeListBox.SelectedValueChanged += new System.EventHandler(this.FontSizeListBoxSelectedIndexChanged);
			// 
			// FontSizeTextBox
			// 
			this.FontSizeTextBox.Location = new System.Drawing.Point(285, 36);
			this.FontSizeTextBox.Name = "FontSizeTextBox";
			this.FontSizeTextBox.Size = new System.Drawing.Size(56, 20);
			this.FontSizeTextBox.TabIndex = 5;
			this.FontSizeTextBox.TextChanged += new System.EventHandler(this.FontCharacteristicsTextBoxSelectionChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(282, 9);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(30, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Size:";
			// 
			// OkayButton
			// 
			this.OkayButton.Location = new System.Drawing.Point(347, 34);
			this.OkayButton.Name = "OkayButton";
			this.OkayButton.Size = new System.Drawing.Size(76, 23);
			this.OkayButton.TabIndex = 7;
			this.OkayButton.Text = "OK";
			this.OkayButton.UseVisualStyleBackColor = true;
			this.OkayButton.Click += new System.EventHandler(this.OkayButtonClick);
			// 
			// CancelFormButton
			// 
			this.CancelFormButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelFormButton.Location = new System.Drawing.Point(347, 63);
			this.CancelFormButton.Name = "CancelFormButton";
			this.CancelFormButton.Size = new System.Drawing.Size(76, 23);
			this.CancelFormButton.TabIndex = 8;
			this.CancelFormButton.Text = "Cancel";
			this.CancelFormButton.UseVisualStyleBackColor = true;
			// 
			// EffectsGroupBox
			// 
			this.EffectsGroupBox.Controls.Add(this.UnderlineCheckBox);
			this.EffectsGroupBox.Controls.Add(this.StrikeoutCheckBox);
			this.EffectsGroupBox.Location = new System.Drawing.Point(22, 163);
			this.EffectsGroupBox.Name = "EffectsGroupBox";
			this.EffectsGroupBox.Size = new System.Drawing.Size(142, 124);
			this.EffectsGroupBox.TabIndex = 4;
			this.EffectsGroupBox.TabStop = false;
			this.EffectsGroupBox.Text = "Effects";
			// 
			// UnderlineCheckBox
			// 
			this.UnderlineCheckBox.AutoSize = true;
			this.UnderlineCheckBox.Enabled = false;
			this.UnderlineCheckBox.Location = new System.Drawing.Point(6, 42);
			this.UnderlineCheckBox.Name = "UnderlineCheckBox";
			this.UnderlineCheckBox.Size = new System.Drawing.Size(71, 17);
			this.UnderlineCheckBox.TabIndex = 0;
			this.UnderlineCheckBox.TabStop = false;
			this.UnderlineCheckBox.Text = "Underline";
			this.UnderlineCheckBox.UseVisualStyleBackColor = true;
			// 
			// StrikeoutCheckBox
			// 
			this.StrikeoutCheckBox.AutoSize = true;
			this.StrikeoutCheckBox.Enabled = false;
			this.StrikeoutCheckBox.Location = new System.Drawing.Point(6, 19);
			this.StrikeoutCheckBox.Name = "StrikeoutCheckBox";
			this.StrikeoutCheckBox.Size = new System.Drawing.Size(68, 17);
			this.StrikeoutCheckBox.TabIndex = 0;
			this.StrikeoutCheckBox.TabStop = false;
			this.StrikeoutCheckBox.Text = "Strikeout";
			this.StrikeoutCheckBox.UseVisualStyleBackColor = true;
			// 
			// ScriptComboBox
			// 
			this.ScriptComboBox.Enabled = false;
			this.ScriptComboBox.FormattingEnabled = true;
			this.ScriptComboBox.Location = new System.Drawing.Point(170, 266);
			this.ScriptComboBox.Name = "ScriptComboBox";
			this.ScriptComboBox.Size = new System.Drawing.Size(169, 21);
			this.ScriptComboBox.TabIndex = 5;
			this.ScriptComboBox.TabStop = false;
			this.ScriptComboBox.Text = "Western";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(167, 242);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(37, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Script:";
			// 
			// SampleGroupBox
			// 
			this.SampleGroupBox.Controls.Add(this.SampleLabel);
			this.SampleGroupBox.Location = new System.Drawing.Point(172, 163);
			this.SampleGroupBox.Name = "SampleGroupBox";
			this.SampleGroupBox.Size = new System.Drawing.Size(168, 76);
			this.SampleGroupBox.TabIndex = 7;
			this.SampleGroupBox.TabStop = false;
			this.SampleGroupBox.Text = "Sample";
			// 
			// SampleLabel
			// 
			this.SampleLabel.AutoSize = true;
			this.SampleLabel.Location = new System.Drawing.Point(50, 42);
			this.SampleLabel.Name = "SampleLabel";
			this.SampleLabel.Size = new System.Drawing.Size(57, 13);
			this.SampleLabel.TabIndex = 0;
			this.SampleLabel.Text = "AaBbYyZz";
			// 
			// FontSelectionForm
			// 
			this.AcceptButton = this.OkayButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.CancelFormButton;
			this.ClientSize = new System.Drawing.Size(435, 324);
			this.Controls.Add(this.SampleGroupBox);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.ScriptComboBox);
			this.Controls.Add(this.EffectsGroupBox);
			this.Controls.Add(this.CancelFormButton);
			this.Controls.Add(this.OkayButton);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.FontSizeTextBox);
			this.Controls.Add(this.FontStyleTextBox);
			this.Controls.Add(this.FontSelectionTextBox);
			this.Controls.Add(this.FontSizeListBox);
			this.Controls.Add(this.FontStyleListBox);
			this.Controls.Add(this.FontListBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FontSelectionForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Font";
			this.Load += new System.EventHandler(this.FontSelectionFormLoad);
			this.EffectsGroupBox.ResumeLayout(false);
			this.EffectsGroupBox.PerformLayout();
			this.SampleGroupBox.ResumeLayout(false);
			this.SampleGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
