using System.Windows.Forms;

namespace CsDemo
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
            this.deviceListBox = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ReportList = new System.Windows.Forms.RichTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.writePanel1 = new CsDemo.WritePanel();
            this.SuspendLayout();
            // 
            // deviceListBox
            // 
            this.deviceListBox.BackColor = System.Drawing.SystemColors.Info;
            this.deviceListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.deviceListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deviceListBox.FormattingEnabled = true;
            this.deviceListBox.Location = new System.Drawing.Point(17, 22);
            this.deviceListBox.Name = "deviceListBox";
            this.deviceListBox.Size = new System.Drawing.Size(302, 54);
            this.deviceListBox.TabIndex = 0;
            this.deviceListBox.SelectedIndexChanged += new System.EventHandler(this.deviceListBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(14, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "IOWarriors";
            // 
            // ReportList
            // 
            this.ReportList.BackColor = System.Drawing.SystemColors.Info;
            this.ReportList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ReportList.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ReportList.Location = new System.Drawing.Point(17, 97);
            this.ReportList.Name = "ReportList";
            this.ReportList.Size = new System.Drawing.Size(302, 138);
            this.ReportList.TabIndex = 3;
            this.ReportList.Text = "";
            this.ReportList.WordWrap = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(14, 81);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Reports";
            // 
            // writePanel1
            // 
            this.writePanel1.Enabled = false;
            this.writePanel1.Location = new System.Drawing.Point(16, 243);
            this.writePanel1.Name = "writePanel1";
            this.writePanel1.Size = new System.Drawing.Size(303, 294);
            this.writePanel1.TabIndex = 5;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(333, 543);
            this.Controls.Add(this.writePanel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ReportList);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.deviceListBox);
            this.MaximumSize = new System.Drawing.Size(341, 577);
            this.MinimumSize = new System.Drawing.Size(341, 577);
            this.Name = "Form1";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "SimpleIow (demo)";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
