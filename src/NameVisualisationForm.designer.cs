namespace VisualisationGenerator
{
    partial class NameVisualisationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label VisualisationNameLabel;
        private System.Windows.Forms.TextBox VisualisationNameTextBox;
        private System.Windows.Forms.GroupBox DimensionsGroupBox;
        private System.Windows.Forms.Label NumberOfRowsLabel;
        private System.Windows.Forms.TextBox NumberOfRowsTextBox;
        private System.Windows.Forms.Label NumberOfColumnsLabel;
        private System.Windows.Forms.TextBox NumberOfColumnsTextBox;
        private System.Windows.Forms.Label RowHeightLabel;
        private System.Windows.Forms.TextBox RowHeightTextBox;
        private System.Windows.Forms.Label ColumnWidthLabel;
        private System.Windows.Forms.TextBox ColumnWidthTextBox;
        private System.Windows.Forms.Label HeaderColumnWidthLabel;
        private System.Windows.Forms.TextBox HeaderColumnWidthTextBox;
        private System.Windows.Forms.Button SelectFolderButton;
        private System.Windows.Forms.Label FolderLabel;
        private System.Windows.Forms.Button SetFontButton;
        private System.Windows.Forms.Label FontLabel;
        private System.Windows.Forms.Button OkayButton;
        private System.Windows.Forms.Button CancelFormButton;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.VisualisationNameLabel = new System.Windows.Forms.Label();
            this.VisualisationNameTextBox = new System.Windows.Forms.TextBox();
            this.DimensionsGroupBox = new System.Windows.Forms.GroupBox();
            this.NumberOfRowsLabel = new System.Windows.Forms.Label();
            this.NumberOfRowsTextBox = new System.Windows.Forms.TextBox();
            this.NumberOfColumnsLabel = new System.Windows.Forms.Label();
            this.NumberOfColumnsTextBox = new System.Windows.Forms.TextBox();
            this.RowHeightLabel = new System.Windows.Forms.Label();
            this.RowHeightTextBox = new System.Windows.Forms.TextBox();
            this.ColumnWidthLabel = new System.Windows.Forms.Label();
            this.ColumnWidthTextBox = new System.Windows.Forms.TextBox();
            this.HeaderColumnWidthLabel = new System.Windows.Forms.Label();
            this.HeaderColumnWidthTextBox = new System.Windows.Forms.TextBox();
            this.SelectFolderButton = new System.Windows.Forms.Button();
            this.FolderLabel = new System.Windows.Forms.Label();
            this.SetFontButton = new System.Windows.Forms.Button();
            this.FontLabel = new System.Windows.Forms.Label();
            this.OkayButton = new System.Windows.Forms.Button();
            this.CancelFormButton = new System.Windows.Forms.Button();
            this.DimensionsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // VisualisationNameLabel
            // 
            this.VisualisationNameLabel.AutoSize = true;
            this.VisualisationNameLabel.Location = new System.Drawing.Point(12, 15);
            this.VisualisationNameLabel.Name = "VisualisationNameLabel";
            this.VisualisationNameLabel.TabIndex = 0;
            this.VisualisationNameLabel.Text = "Visualisation Name:";
            // 
            // VisualisationNameTextBox
            // 
            this.VisualisationNameTextBox.Location = new System.Drawing.Point(216, 12);
            this.VisualisationNameTextBox.Name = "VisualisationNameTextBox";
            this.VisualisationNameTextBox.Size = new System.Drawing.Size(252, 20);
            this.VisualisationNameTextBox.TabIndex = 1;
            // 
            // DimensionsGroupBox
            // 
            this.DimensionsGroupBox.Controls.Add(this.NumberOfRowsLabel);
            this.DimensionsGroupBox.Controls.Add(this.NumberOfRowsTextBox);
            this.DimensionsGroupBox.Controls.Add(this.NumberOfColumnsLabel);
            this.DimensionsGroupBox.Controls.Add(this.NumberOfColumnsTextBox);
            this.DimensionsGroupBox.Controls.Add(this.RowHeightLabel);
            this.DimensionsGroupBox.Controls.Add(this.RowHeightTextBox);
            this.DimensionsGroupBox.Controls.Add(this.ColumnWidthLabel);
            this.DimensionsGroupBox.Controls.Add(this.ColumnWidthTextBox);
            this.DimensionsGroupBox.Controls.Add(this.HeaderColumnWidthLabel);
            this.DimensionsGroupBox.Controls.Add(this.HeaderColumnWidthTextBox);
            this.DimensionsGroupBox.Location = new System.Drawing.Point(12, 44);
            this.DimensionsGroupBox.Name = "DimensionsGroupBox";
            this.DimensionsGroupBox.Size = new System.Drawing.Size(456, 158);
            this.DimensionsGroupBox.TabIndex = 2;
            this.DimensionsGroupBox.TabStop = false;
            this.DimensionsGroupBox.Text = global::VisualisationGenerator.Properties.Resources.VisualisationBoxNumber;
            // 
            // NumberOfRowsLabel
            // 
            this.NumberOfRowsLabel.AutoSize = true;
            this.NumberOfRowsLabel.Location = new System.Drawing.Point(6, 25);
            this.NumberOfRowsLabel.Name = "NumberOfRowsLabel";
            this.NumberOfRowsLabel.TabIndex = 0;
            this.NumberOfRowsLabel.Text = "Number of Rows:";
            // 
            // NumberOfRowsTextBox
            // 
            this.NumberOfRowsTextBox.Location = new System.Drawing.Point(204, 22);
            this.NumberOfRowsTextBox.Name = "NumberOfRowsTextBox";
            this.NumberOfRowsTextBox.Size = new System.Drawing.Size(60, 20);
            this.NumberOfRowsTextBox.TabIndex = 1;
            // 
            // NumberOfColumnsLabel
            // 
            this.NumberOfColumnsLabel.AutoSize = true;
            this.NumberOfColumnsLabel.Location = new System.Drawing.Point(6, 51);
            this.NumberOfColumnsLabel.Name = "NumberOfColumnsLabel";
            this.NumberOfColumnsLabel.TabIndex = 2;
            this.NumberOfColumnsLabel.Text = "Number of Columns:";
            // 
            // NumberOfColumnsTextBox
            // 
            this.NumberOfColumnsTextBox.Location = new System.Drawing.Point(204, 48);
            this.NumberOfColumnsTextBox.Name = "NumberOfColumnsTextBox";
            this.NumberOfColumnsTextBox.Size = new System.Drawing.Size(60, 20);
            this.NumberOfColumnsTextBox.TabIndex = 3;
            this.NumberOfColumnsTextBox.Text = "8";
            // 
            // RowHeightLabel
            // 
            this.RowHeightLabel.AutoSize = true;
            this.RowHeightLabel.Location = new System.Drawing.Point(6, 77);
            this.RowHeightLabel.Name = "RowHeightLabel";
            this.RowHeightLabel.TabIndex = 4;
            this.RowHeightLabel.Text = "Row Height (pixels):";
            // 
            // RowHeightTextBox
            // 
            this.RowHeightTextBox.Location = new System.Drawing.Point(204, 74);
            this.RowHeightTextBox.Name = "RowHeightTextBox";
            this.RowHeightTextBox.Size = new System.Drawing.Size(60, 20);
            this.RowHeightTextBox.TabIndex = 5;
            this.RowHeightTextBox.Text = "30";
            // 
            // ColumnWidthLabel
            // 
            this.ColumnWidthLabel.AutoSize = true;
            this.ColumnWidthLabel.Location = new System.Drawing.Point(6, 103);
            this.ColumnWidthLabel.Name = "ColumnWidthLabel";
            this.ColumnWidthLabel.TabIndex = 6;
            this.ColumnWidthLabel.Text = "Column Width (pixels):";
            // 
            // ColumnWidthTextBox
            // 
            this.ColumnWidthTextBox.Location = new System.Drawing.Point(204, 100);
            this.ColumnWidthTextBox.Name = "ColumnWidthTextBox";
            this.ColumnWidthTextBox.Size = new System.Drawing.Size(60, 20);
            this.ColumnWidthTextBox.TabIndex = 7;
            this.ColumnWidthTextBox.Text = "80";
            // 
            // HeaderColumnWidthLabel
            // 
            this.HeaderColumnWidthLabel.AutoSize = true;
            this.HeaderColumnWidthLabel.Location = new System.Drawing.Point(6, 129);
            this.HeaderColumnWidthLabel.Name = "HeaderColumnWidthLabel";
            this.HeaderColumnWidthLabel.TabIndex = 8;
            this.HeaderColumnWidthLabel.Text = global::VisualisationGenerator.Properties.Resources.HeaderRowBoxText;
            // 
            // HeaderColumnWidthTextBox
            // 
            this.HeaderColumnWidthTextBox.Location = new System.Drawing.Point(204, 126);
            this.HeaderColumnWidthTextBox.Name = "HeaderColumnWidthTextBox";
            this.HeaderColumnWidthTextBox.Size = new System.Drawing.Size(60, 20);
            this.HeaderColumnWidthTextBox.TabIndex = 9;
            this.HeaderColumnWidthTextBox.Text = "120";
            // 
            // SelectFolderButton
            // 
            this.SelectFolderButton.Location = new System.Drawing.Point(12, 212);
            this.SelectFolderButton.Name = "SelectFolderButton";
            this.SelectFolderButton.Size = new System.Drawing.Size(198, 23);
            this.SelectFolderButton.TabIndex = 3;
            this.SelectFolderButton.Text = global::VisualisationGenerator.Properties.Resources.VisualisationComboBoxNumber;
            this.SelectFolderButton.UseVisualStyleBackColor = true;
            this.SelectFolderButton.Click += new System.EventHandler(this.SelectFolderButtonClick);
            // 
            // FolderLabel
            // 
            this.FolderLabel.AutoEllipsis = true;
            this.FolderLabel.Location = new System.Drawing.Point(216, 212);
            this.FolderLabel.Name = "FolderLabel";
            this.FolderLabel.Size = new System.Drawing.Size(252, 23);
            this.FolderLabel.TabIndex = 4;
            this.FolderLabel.Text = global::VisualisationGenerator.Properties.Resources.NoFolderSelected;
            this.FolderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SetFontButton
            // 
            this.SetFontButton.Location = new System.Drawing.Point(12, 241);
            this.SetFontButton.Name = "SetFontButton";
            this.SetFontButton.Size = new System.Drawing.Size(198, 23);
            this.SetFontButton.TabIndex = 5;
            this.SetFontButton.Text = "Set Font...";
            this.SetFontButton.UseVisualStyleBackColor = true;
            this.SetFontButton.Click += new System.EventHandler(this.SetFontButtonClick);
            // 
            // FontLabel
            // 
            this.FontLabel.AutoEllipsis = true;
            this.FontLabel.Location = new System.Drawing.Point(216, 241);
            this.FontLabel.Name = "FontLabel";
            this.FontLabel.Size = new System.Drawing.Size(252, 23);
            this.FontLabel.TabIndex = 6;
            this.FontLabel.Text = global::VisualisationGenerator.Properties.Resources.FontDisplayDefault;
            this.FontLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OkayButton
            // 
            this.OkayButton.Location = new System.Drawing.Point(312, 279);
            this.OkayButton.Name = "OkayButton";
            this.OkayButton.Size = new System.Drawing.Size(75, 23);
            this.OkayButton.TabIndex = 7;
            this.OkayButton.Text = "OK";
            this.OkayButton.UseVisualStyleBackColor = true;
            this.OkayButton.Click += new System.EventHandler(this.OkayButtonClick);
            // 
            // CancelFormButton
            // 
            this.CancelFormButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelFormButton.Location = new System.Drawing.Point(393, 279);
            this.CancelFormButton.Name = "CancelFormButton";
            this.CancelFormButton.Size = new System.Drawing.Size(75, 23);
            this.CancelFormButton.TabIndex = 8;
            this.CancelFormButton.Text = "Cancel";
            this.CancelFormButton.UseVisualStyleBackColor = true;
            // 
            // NameVisualisationForm
            // 
            this.AcceptButton = this.OkayButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelFormButton;
            this.ClientSize = new System.Drawing.Size(480, 314);
            this.Controls.Add(this.CancelFormButton);
            this.Controls.Add(this.OkayButton);
            this.Controls.Add(this.FontLabel);
            this.Controls.Add(this.SetFontButton);
            this.Controls.Add(this.FolderLabel);
            this.Controls.Add(this.SelectFolderButton);
            this.Controls.Add(this.DimensionsGroupBox);
            this.Controls.Add(this.VisualisationNameTextBox);
            this.Controls.Add(this.VisualisationNameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NameVisualisationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create Visualisation";
            this.DimensionsGroupBox.ResumeLayout(false);
            this.DimensionsGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
