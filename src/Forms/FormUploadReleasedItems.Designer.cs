namespace TELRERIX.Forms
{
    /// <summary>
    /// Dialog form to support upload of the released files associated with a partrequest.
    /// </summary>
    public partial class FormUploadReleasedItems
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonuploadFPX;
        private System.Windows.Forms.Button buttonuploadZIP;
        private System.Windows.Forms.Button buttonDone;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelfnameZIP;
        private System.Windows.Forms.Label labelfnameFPX;
        private System.Windows.Forms.PictureBox pictureBoxfpx;
        private System.Windows.Forms.PictureBox pictureBoxzip;
        private System.Windows.Forms.Panel panelFpx;
        private System.Windows.Forms.Panel panelZip;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonuploadFPX = new System.Windows.Forms.Button();
            this.buttonuploadZIP = new System.Windows.Forms.Button();
            this.buttonDone = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelfnameZIP = new System.Windows.Forms.Label();
            this.labelfnameFPX = new System.Windows.Forms.Label();
            this.pictureBoxfpx = new System.Windows.Forms.PictureBox();
            this.pictureBoxzip = new System.Windows.Forms.PictureBox();
            this.panelFpx = new System.Windows.Forms.Panel();
            this.panelZip = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxfpx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxzip)).BeginInit();
            this.panelFpx.SuspendLayout();
            this.panelZip.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(27, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Upload FPX";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(27, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(133, 17);
            this.label2.TabIndex = 0;
            this.label2.Text = "Upload Release Zip";
            // 
            // buttonuploadFPX
            // 
            this.buttonuploadFPX.Location = new System.Drawing.Point(240, 10);
            this.buttonuploadFPX.Name = "buttonuploadFPX";
            this.buttonuploadFPX.Size = new System.Drawing.Size(75, 23);
            this.buttonuploadFPX.TabIndex = 1;
            this.buttonuploadFPX.Text = "Upload";
            this.buttonuploadFPX.UseVisualStyleBackColor = true;
            this.buttonuploadFPX.Click += new System.EventHandler(this.ButtonUploadFpxClick);
            // 
            // buttonuploadZIP
            // 
            this.buttonuploadZIP.Location = new System.Drawing.Point(240, 10);
            this.buttonuploadZIP.Name = "buttonuploadZIP";
            this.buttonuploadZIP.Size = new System.Drawing.Size(75, 23);
            this.buttonuploadZIP.TabIndex = 2;
            this.buttonuploadZIP.Text = "Upload";
            this.buttonuploadZIP.UseVisualStyleBackColor = true;
            this.buttonuploadZIP.Click += new System.EventHandler(this.ButtonUploadZipClick);
            // 
            // buttonDone
            // 
            this.buttonDone.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonDone.Enabled = false;
            this.buttonDone.Location = new System.Drawing.Point(248, 144);
            this.buttonDone.Name = "buttonDone";
            this.buttonDone.Size = new System.Drawing.Size(75, 23);
            this.buttonDone.TabIndex = 2;
            this.buttonDone.Text = "Done";
            this.buttonDone.UseVisualStyleBackColor = true;
            this.buttonDone.Click += new System.EventHandler(this.ButtonDoneClick);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(162, 144);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
            // 
            // labelfnameZIP
            // 
            this.labelfnameZIP.AutoSize = true;
            this.labelfnameZIP.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelfnameZIP.Location = new System.Drawing.Point(340, 60);
            this.labelfnameZIP.Name = "labelfnameZIP";
            this.labelfnameZIP.Size = new System.Drawing.Size(0, 20);
            this.labelfnameZIP.TabIndex = 4;
            // 
            // labelfnameFPX
            // 
            this.labelfnameFPX.AutoSize = true;
            this.labelfnameFPX.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelfnameFPX.Location = new System.Drawing.Point(340, 20);
            this.labelfnameFPX.Name = "labelfnameFPX";
            this.labelfnameFPX.Size = new System.Drawing.Size(0, 20);
            this.labelfnameFPX.TabIndex = 5;
            // 
            // pictureBoxfpx
            // 
            this.pictureBoxfpx.Location = new System.Drawing.Point(3, 3);
            this.pictureBoxfpx.Name = "pictureBoxfpx";
            this.pictureBoxfpx.Size = new System.Drawing.Size(24, 26);
            this.pictureBoxfpx.TabIndex = 6;
            this.pictureBoxfpx.TabStop = false;
            // 
            // pictureBoxzip
            // 
            this.pictureBoxzip.Location = new System.Drawing.Point(3, 3);
            this.pictureBoxzip.Name = "pictureBoxzip";
            this.pictureBoxzip.Size = new System.Drawing.Size(24, 26);
            this.pictureBoxzip.TabIndex = 7;
            this.pictureBoxzip.TabStop = false;
            // 
            // panelFpx
            // 
            this.panelFpx.Controls.Add(this.pictureBoxfpx);
            this.panelFpx.Controls.Add(this.label1);
            this.panelFpx.Controls.Add(this.buttonuploadFPX);
            this.panelFpx.Location = new System.Drawing.Point(3, 3);
            this.panelFpx.Name = "panelFpx";
            this.panelFpx.Size = new System.Drawing.Size(318, 35);
            this.panelFpx.TabIndex = 8;
            // 
            // panelZip
            // 
            this.panelZip.Controls.Add(this.pictureBoxzip);
            this.panelZip.Controls.Add(this.buttonuploadZIP);
            this.panelZip.Controls.Add(this.label2);
            this.panelZip.Location = new System.Drawing.Point(3, 44);
            this.panelZip.Name = "panelZip";
            this.panelZip.Size = new System.Drawing.Size(318, 35);
            this.panelZip.TabIndex = 9;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.panelFpx);
            this.flowLayoutPanel1.Controls.Add(this.panelZip);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(-1, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(335, 85);
            this.flowLayoutPanel1.TabIndex = 10;
            // 
            // FormUploadReleasedItems
            // 
            this.AcceptButton = this.buttonDone;
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(687, 174);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.labelfnameZIP);
            this.Controls.Add(this.labelfnameFPX);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonDone);
            this.Name = "FormUploadReleasedItems";
            this.ShowIcon = false;
            this.Text = "FormUploadReleasedItems";
            this.Load += new System.EventHandler(this.FormUploadReleasedItems_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FormUploadReleasedItems_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.FormUploadReleasedItemsDragEnter);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxfpx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxzip)).EndInit();
            this.panelFpx.ResumeLayout(false);
            this.panelFpx.PerformLayout();
            this.panelZip.ResumeLayout(false);
            this.panelZip.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
