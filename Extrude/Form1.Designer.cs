namespace Extrude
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
            this._View2D = new System.Windows.Forms.PictureBox();
            this._View3D = new System.Windows.Forms.PictureBox();
            this._EditGroup = new System.Windows.Forms.GroupBox();
            this._CameraRadio = new System.Windows.Forms.RadioButton();
            this._DeleteRadio = new System.Windows.Forms.RadioButton();
            this._MoveRadio = new System.Windows.Forms.RadioButton();
            this._AddRadio = new System.Windows.Forms.RadioButton();
            this._TexScaleText = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._ExtHeightText = new System.Windows.Forms.TextBox();
            this._ExtrudeButton = new System.Windows.Forms.Button();
            this._SaveOBJButton = new System.Windows.Forms.Button();
            this._SavePolyButton = new System.Windows.Forms.Button();
            this._LoadPolyButton = new System.Windows.Forms.Button();
            this._LoadTexButton = new System.Windows.Forms.Button();
            this._Timer = new System.Windows.Forms.Timer(this.components);
            this._OpenPolyDialog = new System.Windows.Forms.OpenFileDialog();
            this._SavePolyDialog = new System.Windows.Forms.SaveFileDialog();
            this._SaveOBJDialog = new System.Windows.Forms.SaveFileDialog();
            this._LoadTexDialog = new System.Windows.Forms.OpenFileDialog();
            this._SwapWButton = new System.Windows.Forms.Button();
            this._ClearButton = new System.Windows.Forms.Button();
            this._LoadBgButton = new System.Windows.Forms.Button();
            this._SnapCheck = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this._View2D)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._View3D)).BeginInit();
            this._EditGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // _View2D
            // 
            this._View2D.BackColor = System.Drawing.SystemColors.ControlDark;
            this._View2D.Location = new System.Drawing.Point(12, 12);
            this._View2D.Name = "_View2D";
            this._View2D.Size = new System.Drawing.Size(500, 300);
            this._View2D.TabIndex = 0;
            this._View2D.TabStop = false;
            this._View2D.MouseMove += new System.Windows.Forms.MouseEventHandler(this._View2D_MouseMove);
            this._View2D.MouseDown += new System.Windows.Forms.MouseEventHandler(this._View2D_MouseDown);
            this._View2D.MouseUp += new System.Windows.Forms.MouseEventHandler(this._View2D_MouseUp);
            // 
            // _View3D
            // 
            this._View3D.BackColor = System.Drawing.SystemColors.ControlDark;
            this._View3D.Location = new System.Drawing.Point(12, 327);
            this._View3D.Name = "_View3D";
            this._View3D.Size = new System.Drawing.Size(500, 300);
            this._View3D.TabIndex = 1;
            this._View3D.TabStop = false;
            this._View3D.MouseMove += new System.Windows.Forms.MouseEventHandler(this._View3D_MouseMove);
            this._View3D.MouseDown += new System.Windows.Forms.MouseEventHandler(this._View3D_MouseDown);
            this._View3D.MouseUp += new System.Windows.Forms.MouseEventHandler(this._View3D_MouseUp);
            // 
            // _EditGroup
            // 
            this._EditGroup.Controls.Add(this._CameraRadio);
            this._EditGroup.Controls.Add(this._DeleteRadio);
            this._EditGroup.Controls.Add(this._MoveRadio);
            this._EditGroup.Controls.Add(this._AddRadio);
            this._EditGroup.Location = new System.Drawing.Point(527, 12);
            this._EditGroup.Name = "_EditGroup";
            this._EditGroup.Size = new System.Drawing.Size(157, 127);
            this._EditGroup.TabIndex = 2;
            this._EditGroup.TabStop = false;
            this._EditGroup.Text = "Edit";
            // 
            // _CameraRadio
            // 
            this._CameraRadio.AutoSize = true;
            this._CameraRadio.Location = new System.Drawing.Point(16, 88);
            this._CameraRadio.Name = "_CameraRadio";
            this._CameraRadio.Size = new System.Drawing.Size(90, 17);
            this._CameraRadio.TabIndex = 3;
            this._CameraRadio.TabStop = true;
            this._CameraRadio.Text = "Move / Zoom";
            this._CameraRadio.UseVisualStyleBackColor = true;
            // 
            // _DeleteRadio
            // 
            this._DeleteRadio.AutoSize = true;
            this._DeleteRadio.Location = new System.Drawing.Point(16, 65);
            this._DeleteRadio.Name = "_DeleteRadio";
            this._DeleteRadio.Size = new System.Drawing.Size(56, 17);
            this._DeleteRadio.TabIndex = 2;
            this._DeleteRadio.TabStop = true;
            this._DeleteRadio.Text = "Delete";
            this._DeleteRadio.UseVisualStyleBackColor = true;
            // 
            // _MoveRadio
            // 
            this._MoveRadio.AutoSize = true;
            this._MoveRadio.Location = new System.Drawing.Point(16, 42);
            this._MoveRadio.Name = "_MoveRadio";
            this._MoveRadio.Size = new System.Drawing.Size(87, 17);
            this._MoveRadio.TabIndex = 1;
            this._MoveRadio.TabStop = true;
            this._MoveRadio.Text = "Move/Select";
            this._MoveRadio.UseVisualStyleBackColor = true;
            // 
            // _AddRadio
            // 
            this._AddRadio.AutoSize = true;
            this._AddRadio.Location = new System.Drawing.Point(16, 19);
            this._AddRadio.Name = "_AddRadio";
            this._AddRadio.Size = new System.Drawing.Size(44, 17);
            this._AddRadio.TabIndex = 0;
            this._AddRadio.TabStop = true;
            this._AddRadio.Text = "Add";
            this._AddRadio.UseVisualStyleBackColor = true;
            // 
            // _TexScaleText
            // 
            this._TexScaleText.Location = new System.Drawing.Point(527, 458);
            this._TexScaleText.Name = "_TexScaleText";
            this._TexScaleText.Size = new System.Drawing.Size(100, 20);
            this._TexScaleText.TabIndex = 3;
            this._TexScaleText.Text = "0.01";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(524, 442);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Texture Scale";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(524, 492);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Extrude Height";
            // 
            // _ExtHeightText
            // 
            this._ExtHeightText.Location = new System.Drawing.Point(527, 508);
            this._ExtHeightText.Name = "_ExtHeightText";
            this._ExtHeightText.Size = new System.Drawing.Size(100, 20);
            this._ExtHeightText.TabIndex = 5;
            this._ExtHeightText.Text = "100";
            // 
            // _ExtrudeButton
            // 
            this._ExtrudeButton.Location = new System.Drawing.Point(527, 545);
            this._ExtrudeButton.Name = "_ExtrudeButton";
            this._ExtrudeButton.Size = new System.Drawing.Size(75, 23);
            this._ExtrudeButton.TabIndex = 7;
            this._ExtrudeButton.Text = "Extrude";
            this._ExtrudeButton.UseVisualStyleBackColor = true;
            this._ExtrudeButton.Click += new System.EventHandler(this._ExtrudeButton_Click);
            // 
            // _SaveOBJButton
            // 
            this._SaveOBJButton.Location = new System.Drawing.Point(527, 575);
            this._SaveOBJButton.Name = "_SaveOBJButton";
            this._SaveOBJButton.Size = new System.Drawing.Size(75, 23);
            this._SaveOBJButton.TabIndex = 8;
            this._SaveOBJButton.Text = "Save OBJ ...";
            this._SaveOBJButton.UseVisualStyleBackColor = true;
            this._SaveOBJButton.Click += new System.EventHandler(this._SaveOBJButton_Click);
            // 
            // _SavePolyButton
            // 
            this._SavePolyButton.Location = new System.Drawing.Point(527, 289);
            this._SavePolyButton.Name = "_SavePolyButton";
            this._SavePolyButton.Size = new System.Drawing.Size(75, 23);
            this._SavePolyButton.TabIndex = 9;
            this._SavePolyButton.Text = "Save Poly ...";
            this._SavePolyButton.UseVisualStyleBackColor = true;
            this._SavePolyButton.Click += new System.EventHandler(this._SavePolyButton_Click);
            // 
            // _LoadPolyButton
            // 
            this._LoadPolyButton.Location = new System.Drawing.Point(527, 260);
            this._LoadPolyButton.Name = "_LoadPolyButton";
            this._LoadPolyButton.Size = new System.Drawing.Size(75, 23);
            this._LoadPolyButton.TabIndex = 10;
            this._LoadPolyButton.Text = "Load Poly ...";
            this._LoadPolyButton.UseVisualStyleBackColor = true;
            this._LoadPolyButton.Click += new System.EventHandler(this._LoadPolyButton_Click);
            // 
            // _LoadTexButton
            // 
            this._LoadTexButton.Location = new System.Drawing.Point(527, 604);
            this._LoadTexButton.Name = "_LoadTexButton";
            this._LoadTexButton.Size = new System.Drawing.Size(75, 23);
            this._LoadTexButton.TabIndex = 11;
            this._LoadTexButton.Text = "Load Tex ...";
            this._LoadTexButton.UseVisualStyleBackColor = true;
            this._LoadTexButton.Click += new System.EventHandler(this._LoadTexButton_Click);
            // 
            // _Timer
            // 
            this._Timer.Interval = 20;
            this._Timer.Tick += new System.EventHandler(this._Timer_Tick);
            // 
            // _OpenPolyDialog
            // 
            this._OpenPolyDialog.DefaultExt = "poly";
            this._OpenPolyDialog.Filter = "Polygon Files|*.poly";
            this._OpenPolyDialog.InitialDirectory = ".";
            // 
            // _SavePolyDialog
            // 
            this._SavePolyDialog.DefaultExt = "poly";
            this._SavePolyDialog.Filter = "Polygon Files|*.poly";
            this._SavePolyDialog.InitialDirectory = ".";
            // 
            // _SaveOBJDialog
            // 
            this._SaveOBJDialog.DefaultExt = "obj";
            this._SaveOBJDialog.Filter = "OBJ Files|*.obj";
            this._SaveOBJDialog.InitialDirectory = ".";
            // 
            // _LoadTexDialog
            // 
            this._LoadTexDialog.DefaultExt = "jpg";
            this._LoadTexDialog.Filter = "BMP Files|*.bmp|JPG Files|*.jpg|PNG Files|*.png";
            this._LoadTexDialog.InitialDirectory = ".";
            // 
            // _SwapWButton
            // 
            this._SwapWButton.Location = new System.Drawing.Point(527, 173);
            this._SwapWButton.Name = "_SwapWButton";
            this._SwapWButton.Size = new System.Drawing.Size(75, 23);
            this._SwapWButton.TabIndex = 12;
            this._SwapWButton.Text = "Swap W";
            this._SwapWButton.UseVisualStyleBackColor = true;
            this._SwapWButton.Click += new System.EventHandler(this._SwapWButton_Click);
            // 
            // _ClearButton
            // 
            this._ClearButton.Location = new System.Drawing.Point(527, 202);
            this._ClearButton.Name = "_ClearButton";
            this._ClearButton.Size = new System.Drawing.Size(75, 23);
            this._ClearButton.TabIndex = 13;
            this._ClearButton.Text = "Clear";
            this._ClearButton.UseVisualStyleBackColor = true;
            this._ClearButton.Click += new System.EventHandler(this._ClearButton_Click);
            // 
            // _LoadBgButton
            // 
            this._LoadBgButton.Location = new System.Drawing.Point(526, 231);
            this._LoadBgButton.Name = "_LoadBgButton";
            this._LoadBgButton.Size = new System.Drawing.Size(75, 23);
            this._LoadBgButton.TabIndex = 14;
            this._LoadBgButton.Text = "Load Bg ...";
            this._LoadBgButton.UseVisualStyleBackColor = true;
            this._LoadBgButton.Click += new System.EventHandler(this._LoadBgButton_Click);
            // 
            // _SnapCheck
            // 
            this._SnapCheck.AutoSize = true;
            this._SnapCheck.Checked = true;
            this._SnapCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this._SnapCheck.Location = new System.Drawing.Point(527, 145);
            this._SnapCheck.Name = "_SnapCheck";
            this._SnapCheck.Size = new System.Drawing.Size(51, 17);
            this._SnapCheck.TabIndex = 15;
            this._SnapCheck.Text = "Snap";
            this._SnapCheck.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(696, 640);
            this.Controls.Add(this._SnapCheck);
            this.Controls.Add(this._LoadBgButton);
            this.Controls.Add(this._ClearButton);
            this.Controls.Add(this._SwapWButton);
            this.Controls.Add(this._LoadTexButton);
            this.Controls.Add(this._LoadPolyButton);
            this.Controls.Add(this._SavePolyButton);
            this.Controls.Add(this._SaveOBJButton);
            this.Controls.Add(this._ExtrudeButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._ExtHeightText);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._TexScaleText);
            this.Controls.Add(this._EditGroup);
            this.Controls.Add(this._View3D);
            this.Controls.Add(this._View2D);
            this.Name = "Form1";
            this.Text = "Extrude";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this._View2D)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._View3D)).EndInit();
            this._EditGroup.ResumeLayout(false);
            this._EditGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox _View2D;
        private System.Windows.Forms.PictureBox _View3D;
        private System.Windows.Forms.GroupBox _EditGroup;
        private System.Windows.Forms.RadioButton _CameraRadio;
        private System.Windows.Forms.RadioButton _DeleteRadio;
        private System.Windows.Forms.RadioButton _MoveRadio;
        private System.Windows.Forms.RadioButton _AddRadio;
        private System.Windows.Forms.TextBox _TexScaleText;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox _ExtHeightText;
        private System.Windows.Forms.Button _ExtrudeButton;
        private System.Windows.Forms.Button _SaveOBJButton;
        private System.Windows.Forms.Button _SavePolyButton;
        private System.Windows.Forms.Button _LoadPolyButton;
        private System.Windows.Forms.Button _LoadTexButton;
        private System.Windows.Forms.Timer _Timer;
        private System.Windows.Forms.OpenFileDialog _OpenPolyDialog;
        private System.Windows.Forms.SaveFileDialog _SavePolyDialog;
        private System.Windows.Forms.SaveFileDialog _SaveOBJDialog;
        private System.Windows.Forms.OpenFileDialog _LoadTexDialog;
        private System.Windows.Forms.Button _SwapWButton;
        private System.Windows.Forms.Button _ClearButton;
        private System.Windows.Forms.Button _LoadBgButton;
        private System.Windows.Forms.CheckBox _SnapCheck;
    }
}
