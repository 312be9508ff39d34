namespace XMLScene
{
    partial class Form1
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._MenuStrip = new System.Windows.Forms.MenuStrip();
            this._FileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._FileOpenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._SceneTree = new System.Windows.Forms.TreeView();
            this._SceneView = new System.Windows.Forms.PictureBox();
            this._Timer = new System.Windows.Forms.Timer(this.components);
            this._OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this._MenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SceneView)).BeginInit();
            this.SuspendLayout();
            // 
            // _MenuStrip
            // 
            this._MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._FileMenuItem});
            this._MenuStrip.Location = new System.Drawing.Point(0, 0);
            this._MenuStrip.Name = "_MenuStrip";
            this._MenuStrip.Size = new System.Drawing.Size(801, 24);
            this._MenuStrip.TabIndex = 0;
            this._MenuStrip.Text = "menuStrip1";
            // 
            // _FileMenuItem
            // 
            this._FileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._FileOpenMenuItem});
            this._FileMenuItem.Name = "_FileMenuItem";
            this._FileMenuItem.Size = new System.Drawing.Size(35, 20);
            this._FileMenuItem.Text = "File";
            // 
            // _FileOpenMenuItem
            // 
            this._FileOpenMenuItem.Name = "_FileOpenMenuItem";
            this._FileOpenMenuItem.Size = new System.Drawing.Size(126, 22);
            this._FileOpenMenuItem.Text = "Open ...";
            this._FileOpenMenuItem.Click += new System.EventHandler(this._FileOpenMenuItem_Click);
            // 
            // _SceneTree
            // 
            this._SceneTree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this._SceneTree.Location = new System.Drawing.Point(12, 36);
            this._SceneTree.Name = "_SceneTree";
            this._SceneTree.Size = new System.Drawing.Size(177, 511);
            this._SceneTree.TabIndex = 1;
            // 
            // _SceneView
            // 
            this._SceneView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._SceneView.BackColor = System.Drawing.Color.Black;
            this._SceneView.Location = new System.Drawing.Point(195, 36);
            this._SceneView.Name = "_SceneView";
            this._SceneView.Size = new System.Drawing.Size(594, 511);
            this._SceneView.TabIndex = 2;
            this._SceneView.TabStop = false;
            this._SceneView.MouseMove += new System.Windows.Forms.MouseEventHandler(this._SceneView_MouseMove);
            this._SceneView.MouseDown += new System.Windows.Forms.MouseEventHandler(this._SceneView_MouseDown);
            this._SceneView.MouseUp += new System.Windows.Forms.MouseEventHandler(this._SceneView_MouseUp);
            // 
            // _Timer
            // 
            this._Timer.Interval = 25;
            this._Timer.Tick += new System.EventHandler(this._Timer_Tick);
            // 
            // _OpenFileDialog
            // 
            this._OpenFileDialog.DefaultExt = "xml";
            this._OpenFileDialog.Filter = "XML Files|*.xml|OBJ Files|*.obj";
            this._OpenFileDialog.InitialDirectory = ".";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(801, 559);
            this.Controls.Add(this._SceneView);
            this.Controls.Add(this._SceneTree);
            this.Controls.Add(this._MenuStrip);
            this.MainMenuStrip = this._MenuStrip;
            this.Name = "Form1";
            this.Text = "XML Scene ";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this._MenuStrip.ResumeLayout(false);
            this._MenuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SceneView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip _MenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _FileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _FileOpenMenuItem;
        private System.Windows.Forms.TreeView _SceneTree;
        private System.Windows.Forms.PictureBox _SceneView;
        private System.Windows.Forms.Timer _Timer;
        private System.Windows.Forms.OpenFileDialog _OpenFileDialog;
    }
}
