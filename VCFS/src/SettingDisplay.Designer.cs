namespace Sony.PELVOVAN.Utility.VCFS
{
    partial class SettingDisplay
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingDisplay));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.Description1 = new System.Windows.Forms.Label();
            this.listBox = new System.Windows.Forms.ListBox();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.Description3 = new System.Windows.Forms.Label();
            this.Description2 = new System.Windows.Forms.Label();
            this.treeView = new ThreeStateTreeView();
            this.listboxcontextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ContextMenuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.listboxcontextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.AccessibleDescription = null;
            this.splitContainer1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BackgroundImage = null;
            this.splitContainer1.Font = null;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AccessibleDescription = null;
            this.splitContainer1.Panel1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.BackgroundImage = null;
            this.splitContainer1.Panel1.Controls.Add(this.Description1);
            this.splitContainer1.Panel1.Controls.Add(this.listBox);
            this.splitContainer1.Panel1.Font = null;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AccessibleDescription = null;
            this.splitContainer1.Panel2.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.BackgroundImage = null;
            this.splitContainer1.Panel2.Controls.Add(this.pictureBox);
            this.splitContainer1.Panel2.Controls.Add(this.Description3);
            this.splitContainer1.Panel2.Controls.Add(this.Description2);
            this.splitContainer1.Panel2.Controls.Add(this.treeView);
            this.splitContainer1.Panel2.Font = null;
            this.splitContainer1.TabStop = false;
            // 
            // Description1
            // 
            this.Description1.AccessibleDescription = null;
            this.Description1.AccessibleName = null;
            resources.ApplyResources(this.Description1, "Description1");
            this.Description1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Description1.Name = "Description1";
            // 
            // listBox
            // 
            this.listBox.AccessibleDescription = null;
            this.listBox.AccessibleName = null;
            resources.ApplyResources(this.listBox, "listBox");
            this.listBox.BackgroundImage = null;
            this.listBox.FormattingEnabled = true;
            this.listBox.MinimumSize = new System.Drawing.Size(12, 4);
            this.listBox.Name = "listBox";
            this.listBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBox_MouseDoubleClick);
            this.listBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBox_MouseDown);
            this.listBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBox_KeyDown);
            // 
            // pictureBox
            // 
            this.pictureBox.AccessibleDescription = null;
            this.pictureBox.AccessibleName = null;
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.BackgroundImage = null;
            this.pictureBox.Font = null;
            this.pictureBox.ImageLocation = null;
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            // 
            // Description3
            // 
            this.Description3.AccessibleDescription = null;
            this.Description3.AccessibleName = null;
            resources.ApplyResources(this.Description3, "Description3");
            this.Description3.Name = "Description3";
            // 
            // Description2
            // 
            this.Description2.AccessibleDescription = null;
            this.Description2.AccessibleName = null;
            resources.ApplyResources(this.Description2, "Description2");
            this.Description2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Description2.Name = "Description2";
            // 
            // treeView
            // 
            this.treeView.AccessibleDescription = null;
            this.treeView.AccessibleName = null;
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.BackgroundImage = null;
            this.treeView.HideSelection = false;
            this.treeView.Name = "treeView";
            this.treeView.UseThreeStateCheckBoxes = ThreeStateTreeViewCheckBoxs.HideCheckBoxsWithoutThreeState;
            this.treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeExpand);
            this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
            // 
            // listboxcontextMenuStrip
            // 
            this.listboxcontextMenuStrip.AccessibleDescription = null;
            this.listboxcontextMenuStrip.AccessibleName = null;
            resources.ApplyResources(this.listboxcontextMenuStrip, "listboxcontextMenuStrip");
            this.listboxcontextMenuStrip.BackgroundImage = null;
            this.listboxcontextMenuStrip.Font = null;
            this.listboxcontextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ContextMenuDelete});
            this.listboxcontextMenuStrip.Name = "listboxcontextMenuStrip";
            // 
            // ContextMenuDelete
            // 
            this.ContextMenuDelete.AccessibleDescription = null;
            this.ContextMenuDelete.AccessibleName = null;
            resources.ApplyResources(this.ContextMenuDelete, "ContextMenuDelete");
            this.ContextMenuDelete.BackgroundImage = null;
            this.ContextMenuDelete.Name = "ContextMenuDelete";
            this.ContextMenuDelete.ShortcutKeyDisplayString = null;
            this.ContextMenuDelete.Click += new System.EventHandler(this.ContextMenuDelete_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.AccessibleDescription = null;
            this.buttonOK.AccessibleName = null;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackgroundImage = null;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonApply
            // 
            this.buttonApply.AccessibleDescription = null;
            this.buttonApply.AccessibleName = null;
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.BackgroundImage = null;
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // SettingDisplay
            // 
            this.Text = StringTable.TIP_TITLE;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImage = null;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonApply);
            this.Name = "SettingDisplay";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SettingDisplay_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SettingDisplay_FormClosing);
            this.Load += new System.EventHandler(this.SettingDisplay_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.listboxcontextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox listBox;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ContextMenuStrip listboxcontextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem ContextMenuDelete;
        private System.Windows.Forms.Label Description1;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Label Description3;
        private System.Windows.Forms.Label Description2;
        private ThreeStateTreeView treeView;
    }
}
