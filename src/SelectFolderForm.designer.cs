namespace VisualisationGenerator
{
	partial class SelectFolderForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TreeView FolderTreeView;
        private System.Windows.Forms.Button CancelFormButton;
        private System.Windows.Forms.Button OkayButton;
        private System.Windows.Forms.Button ShowAllFoldersButton;
        private System.Windows.Forms.ImageList IconsImageList;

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
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectFolderForm));
            this.FolderTreeView = new System.Windows.Forms.TreeView();
            this.IconsImageList = new System.Windows.Forms.ImageList(this.components);
            this.CancelFormButton = new System.Windows.Forms.Button();
            this.OkayButton = new System.Windows.Forms.Button();
            this.ShowAllFoldersButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // FolderTreeView
            // 
            this.FolderTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FolderTreeView.ImageIndex = 0;
            this.FolderTreeView.ImageList = this.IconsImageList;
            this.FolderTreeView.Location = new System.Drawing.Point(22, 17);
            this.FolderTreeView.Name = "FolderTreeView";
            this.FolderTreeView.SelectedImageIndex = 0;
            this.FolderTreeView.Size = new System.Drawing.Size(355, 272);
            this.FolderTreeView.TabIndex = 0;
            this.FolderTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.FolderTreeViewAfterSelect);
            // 
            // IconsImageList
            // 
            this.IconsImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IconsImageList.ImageStream")));
            this.IconsImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.IconsImageList.Images.SetKeyName(0, "ApplicationIconSmall.png");
            this.IconsImageList.Images.SetKeyName(1, "DeviceIconSmall.png");
            this.IconsImageList.Images.SetKeyName(2, "FolderIconSmall.png");
            this.IconsImageList.Images.SetKeyName(3, "NoDevice.png");
            // 
            // CancelFormButton
            // 
            this.CancelFormButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelFormButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelFormButton.Location = new System.Drawing.Point(302, 295);
            this.CancelFormButton.Name = "CancelFormButton";
            this.CancelFormButton.Size = new System.Drawing.Size(75, 23);
            this.CancelFormButton.TabIndex = 1;
            this.CancelFormButton.Text = "Cancel";
            this.CancelFormButton.UseVisualStyleBackColor = true;
            // 
            // OkayButton
            // 
            this.OkayButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OkayButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkayButton.Location = new System.Drawing.Point(221, 295);
            this.OkayButton.Name = "OkayButton";
            this.OkayButton.Size = new System.Drawing.Size(75, 23);
            this.OkayButton.TabIndex = 1;
            this.OkayButton.Text = "OK";
            this.OkayButton.UseVisualStyleBackColor = true;
            this.OkayButton.Click += new System.EventHandler(this.OkayButtonClick);
            // 
            // ShowAllFoldersButton
            // 
            this.ShowAllFoldersButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ShowAllFoldersButton.Location = new System.Drawing.Point(22, 295);
            this.ShowAllFoldersButton.Name = "ShowAllFoldersButton";
            this.ShowAllFoldersButton.Size = new System.Drawing.Size(98, 23);
            this.ShowAllFoldersButton.TabIndex = 2;
            this.ShowAllFoldersButton.Text = "Show All Folders";
            this.ShowAllFoldersButton.UseVisualStyleBackColor = true;
            this.ShowAllFoldersButton.Click += new System.EventHandler(this.ShowAllFoldersButtonClick);
            // 
            // SelectFolderForm
            // 
            this.AcceptButton = this.OkayButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelFormButton;
            this.ClientSize = new System.Drawing.Size(403, 325);
            this.Controls.Add(this.ShowAllFoldersButton);
            this.Controls.Add(this.OkayButton);
            this.Controls.Add(this.CancelFormButton);
            this.Controls.Add(this.FolderTreeView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(200, 200);
            this.Name = "SelectFolderForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Folder";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
