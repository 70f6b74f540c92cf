namespace BRANODEX.UpdateManager
{
    partial class frmVirusWarning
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmVirusWarning));
            this.txtMsgX = new System.Windows.Forms.RichTextBox();
            this.chkHide = new System.Windows.Forms.CheckBox();
            this.btnJa = new System.Windows.Forms.Button();
            this.btnNee = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtMsgX
            // 
            this.txtMsgX.BackColor = System.Drawing.Color.White;
            this.txtMsgX.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMsgX.Enabled = false;
            this.txtMsgX.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMsgX.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.txtMsgX.Location = new System.Drawing.Point(39, 45);
            this.txtMsgX.Name = "txtMsgX";
            this.txtMsgX.ReadOnly = true;
            this.txtMsgX.Size = new System.Drawing.Size(527, 117);
            this.txtMsgX.TabIndex = 11;
            this.txtMsgX.Text = resources.GetString("txtMsgX.Text");
            // 
            // chkHide
            // 
            this.chkHide.AutoSize = true;
            this.chkHide.Location = new System.Drawing.Point(41, 174);
            this.chkHide.Name = "chkHide";
            this.chkHide.Size = new System.Drawing.Size(265, 17);
            this.chkHide.TabIndex = 12;
            this.chkHide.Text = "Deze waarschuwing in het vervolg niet meer tonen";
            this.chkHide.UseVisualStyleBackColor = true;
            // 
            // btnJa
            // 
            this.btnJa.Location = new System.Drawing.Point(312, 168);
            this.btnJa.Name = "btnJa";
            this.btnJa.Size = new System.Drawing.Size(124, 26);
            this.btnJa.TabIndex = 13;
            this.btnJa.Text = "Ja";
            this.btnJa.UseVisualStyleBackColor = true;
            this.btnJa.Click += new System.EventHandler(this.btnJa_Click);
            // 
            // btnNee
            // 
            this.btnNee.Location = new System.Drawing.Point(442, 168);
            this.btnNee.Name = "btnNee";
            this.btnNee.Size = new System.Drawing.Size(124, 26);
            this.btnNee.TabIndex = 14;
            this.btnNee.Text = "Nee";
            this.btnNee.UseVisualStyleBackColor = true;
            this.btnNee.Click += new System.EventHandler(this.btnNee_Click);
            // 
            // frmVirusWarning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(606, 248);
            this.ControlBox = false;
            this.Controls.Add(this.btnNee);
            this.Controls.Add(this.btnJa);
            this.Controls.Add(this.chkHide);
            this.Controls.Add(this.txtMsgX);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmVirusWarning";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Waarschuwing!";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RichTextBox txtMsgX;
        private System.Windows.Forms.CheckBox chkHide;
        private System.Windows.Forms.Button btnJa;
        private System.Windows.Forms.Button btnNee;
    }
}
