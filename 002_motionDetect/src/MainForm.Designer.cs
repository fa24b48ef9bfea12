using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AForge.Vision.Motion;

namespace motionDetect {
    partial class MainForm  {
        private IContainer components = null;
        #region Windows Form Designer generated code
        private TextBox text_Serial;
        private Label deviceSN;
        private Label DeviceMod;
        private TextBox text_Model;
        private TextBox text_Width;
        private TextBox text_Height;
        private Label ImageW;
        private Label ImageH;
        private ComboBox combo_dwnsmpl;
        private Label Downsampling;
        private Label label1;
        private Label label2;
        private TrackBar trackBar_exp;
        private TrackBar trackBar_gain;
        private TextBox text_exp;
        private TextBox text_gain;
        private System.Windows.Forms.GroupBox group_device;
        private System.Windows.Forms.TextBox text_devType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox group_img;
        private System.Windows.Forms.GroupBox group_motion;
        private System.Windows.Forms.Button button_run;
        private System.Windows.Forms.ComboBox combo_detect;
        private System.Windows.Forms.Label motionDetect;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox combo_process;
        #endregion


        protected override void Dispose(bool disposing)  {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
   
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.text_Serial = new System.Windows.Forms.TextBox();
            this.deviceSN = new System.Windows.Forms.Label();
            this.DeviceMod = new System.Windows.Forms.Label();
            this.text_Model = new System.Windows.Forms.TextBox();
            this.text_Width = new System.Windows.Forms.TextBox();
            this.text_Height = new System.Windows.Forms.TextBox();
            this.ImageW = new System.Windows.Forms.Label();
            this.ImageH = new System.Windows.Forms.Label();
            this.combo_dwnsmpl = new System.Windows.Forms.ComboBox();
            this.Downsampling = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.trackBar_exp = new System.Windows.Forms.TrackBar();
            this.trackBar_gain = new System.Windows.Forms.TrackBar();
            this.text_exp = new System.Windows.Forms.TextBox();
            this.text_gain = new System.Windows.Forms.TextBox();
            this.group_device = new System.Windows.Forms.GroupBox();
            this.text_devType = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.group_img = new System.Windows.Forms.GroupBox();
            this.button_run = new System.Windows.Forms.Button();
            this.group_motion = new System.Windows.Forms.GroupBox();
            this.combo_process = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.motionDetect = new System.Windows.Forms.Label();
            this.combo_detect = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_exp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_gain)).BeginInit();
            this.group_device.SuspendLayout();
            this.group_img.SuspendLayout();
            this.group_motion.SuspendLayout();
            this.SuspendLayout();
            // 
            // text_Serial
            // 
            this.text_Serial.Location = new System.Drawing.Point(96, 23);
            this.text_Serial.Name = "text_Serial";
            this.text_Serial.ReadOnly = true;
            this.text_Serial.Size = new System.Drawing.Size(119, 20);
            this.text_Serial.TabIndex = 0;
            // 
            // deviceSN
            // 
            this.deviceSN.AutoSize = true;
            this.deviceSN.Location = new System.Drawing.Point(11, 23);
            this.deviceSN.Name = "deviceSN";
            this.deviceSN.Size = new System.Drawing.Size(79, 13);
            this.deviceSN.TabIndex = 1;
            this.deviceSN.Text = "Serial Number :";
            // 
            // DeviceMod
            // 
            this.DeviceMod.AutoSize = true;
            this.DeviceMod.Location = new System.Drawing.Point(47, 53);
            this.DeviceMod.Name = "DeviceMod";
            this.DeviceMod.Size = new System.Drawing.Size(42, 13);
            this.DeviceMod.TabIndex = 2;
            this.DeviceMod.Text = "Model :";
            // 
            // text_Model
            // 
            this.text_Model.Location = new System.Drawing.Point(96, 49);
            this.text_Model.Name = "text_Model";
            this.text_Model.ReadOnly = true;
            this.text_Model.Size = new System.Drawing.Size(119, 20);
            this.text_Model.TabIndex = 3;
            // 
            // text_Width
            // 
            this.text_Width.Location = new System.Drawing.Point(57, 24);
            this.text_Width.Name = "text_Width";
            this.text_Width.ReadOnly = true;
            this.text_Width.Size = new System.Drawing.Size(56, 20);
            this.text_Width.TabIndex = 4;
            this.text_Width.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // text_Height
            // 
            this.text_Height.Location = new System.Drawing.Point(169, 24);
            this.text_Height.Name = "text_Height";
            this.text_Height.ReadOnly = true;
            this.text_Height.Size = new System.Drawing.Size(56, 20);
            this.text_Height.TabIndex = 5;
            this.text_Height.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ImageW
            // 
            this.ImageW.AutoSize = true;
            this.ImageW.Location = new System.Drawing.Point(12, 27);
            this.ImageW.Name = "ImageW";
            this.ImageW.Size = new System.Drawing.Size(41, 13);
            this.ImageW.TabIndex = 6;
            this.ImageW.Text = "Width :";
            this.ImageW.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ImageH
            // 
            this.ImageH.AutoSize = true;
            this.ImageH.Location = new System.Drawing.Point(122, 27);
            this.ImageH.Name = "ImageH";
            this.ImageH.Size = new System.Drawing.Size(44, 13);
            this.ImageH.TabIndex = 7;
            this.ImageH.Text = "Height :";
            this.ImageH.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // combo_dwnsmpl
            // 
            this.combo_dwnsmpl.FormattingEnabled = true;
            this.combo_dwnsmpl.Location = new System.Drawing.Point(94, 146);
            this.combo_dwnsmpl.Name = "combo_dwnsmpl";
            this.combo_dwnsmpl.Size = new System.Drawing.Size(39, 21);
            this.combo_dwnsmpl.TabIndex = 8;
            this.combo_dwnsmpl.SelectedIndexChanged += new System.EventHandler(this.combo_dwnsmpl_SelectedIndexChanged);
            // 
            // Downsampling
            // 
            this.Downsampling.AutoSize = true;
            this.Downsampling.Location = new System.Drawing.Point(9, 149);
            this.Downsampling.Name = "Downsampling";
            this.Downsampling.Size = new System.Drawing.Size(82, 13);
            this.Downsampling.TabIndex = 9;
            this.Downsampling.Text = "Downsampling :";
            this.Downsampling.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Exposure :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(30, 103);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Gain :";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // trackBar_exp
            // 
            this.trackBar_exp.Location = new System.Drawing.Point(71, 55);
            this.trackBar_exp.Name = "trackBar_exp";
            this.trackBar_exp.Size = new System.Drawing.Size(102, 45);
            this.trackBar_exp.TabIndex = 12;
            this.trackBar_exp.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_exp.ValueChanged += new System.EventHandler(this.trackBar_exp_ValueChanged);
            // 
            // trackBar_gain
            // 
            this.trackBar_gain.Location = new System.Drawing.Point(71, 99);
            this.trackBar_gain.Name = "trackBar_gain";
            this.trackBar_gain.Size = new System.Drawing.Size(102, 45);
            this.trackBar_gain.TabIndex = 13;
            this.trackBar_gain.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_gain.ValueChanged += new System.EventHandler(this.trackBar_gain_ValueChanged);
            // 
            // text_exp
            // 
            this.text_exp.Location = new System.Drawing.Point(174, 57);
            this.text_exp.Name = "text_exp";
            this.text_exp.ReadOnly = true;
            this.text_exp.Size = new System.Drawing.Size(50, 20);
            this.text_exp.TabIndex = 14;
            // 
            // text_gain
            // 
            this.text_gain.Location = new System.Drawing.Point(174, 100);
            this.text_gain.Name = "text_gain";
            this.text_gain.ReadOnly = true;
            this.text_gain.Size = new System.Drawing.Size(50, 20);
            this.text_gain.TabIndex = 15;
            // 
            // group_device
            // 
            this.group_device.Controls.Add(this.text_devType);
            this.group_device.Controls.Add(this.label4);
            this.group_device.Controls.Add(this.deviceSN);
            this.group_device.Controls.Add(this.DeviceMod);
            this.group_device.Controls.Add(this.text_Model);
            this.group_device.Controls.Add(this.text_Serial);
            this.group_device.Location = new System.Drawing.Point(12, 12);
            this.group_device.Name = "group_device";
            this.group_device.Size = new System.Drawing.Size(231, 108);
            this.group_device.TabIndex = 23;
            this.group_device.TabStop = false;
            this.group_device.Text = "Device info";
            // 
            // text_devType
            // 
            this.text_devType.Location = new System.Drawing.Point(96, 75);
            this.text_devType.Name = "text_devType";
            this.text_devType.ReadOnly = true;
            this.text_devType.Size = new System.Drawing.Size(119, 20);
            this.text_devType.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(47, 78);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(37, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Type :";
            // 
            // group_img
            // 
            this.group_img.Controls.Add(this.text_exp);
            this.group_img.Controls.Add(this.label1);
            this.group_img.Controls.Add(this.button_run);
            this.group_img.Controls.Add(this.trackBar_exp);
            this.group_img.Controls.Add(this.text_gain);
            this.group_img.Controls.Add(this.ImageH);
            this.group_img.Controls.Add(this.ImageW);
            this.group_img.Controls.Add(this.label2);
            this.group_img.Controls.Add(this.text_Height);
            this.group_img.Controls.Add(this.trackBar_gain);
            this.group_img.Controls.Add(this.text_Width);
            this.group_img.Controls.Add(this.combo_dwnsmpl);
            this.group_img.Controls.Add(this.Downsampling);
            this.group_img.Location = new System.Drawing.Point(12, 127);
            this.group_img.Name = "group_img";
            this.group_img.Size = new System.Drawing.Size(231, 177);
            this.group_img.TabIndex = 24;
            this.group_img.TabStop = false;
            this.group_img.Text = "Image properties";
            // 
            // button_run
            // 
            this.button_run.Location = new System.Drawing.Point(149, 146);
            this.button_run.Name = "button_run";
            this.button_run.Size = new System.Drawing.Size(75, 23);
            this.button_run.TabIndex = 0;
            this.button_run.Text = "Run";
            this.button_run.UseVisualStyleBackColor = true;
            this.button_run.Click += new System.EventHandler(this.button_run_Click);
            // 
            // group_motion
            // 
            this.group_motion.Controls.Add(this.combo_process);
            this.group_motion.Controls.Add(this.label5);
            this.group_motion.Controls.Add(this.motionDetect);
            this.group_motion.Controls.Add(this.combo_detect);
            this.group_motion.Location = new System.Drawing.Point(12, 310);
            this.group_motion.Name = "group_motion";
            this.group_motion.Size = new System.Drawing.Size(230, 112);
            this.group_motion.TabIndex = 25;
            this.group_motion.TabStop = false;
            this.group_motion.Text = "Motion detection";
            // 
            // combo_process
            // 
            this.combo_process.FormattingEnabled = true;
            this.combo_process.Location = new System.Drawing.Point(14, 84);
            this.combo_process.Name = "combo_process";
            this.combo_process.Size = new System.Drawing.Size(201, 21);
            this.combo_process.TabIndex = 25;
            this.combo_process.SelectedIndexChanged += new System.EventHandler(this.combo_process_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 64);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(144, 13);
            this.label5.TabIndex = 24;
            this.label5.Text = "Motion processing algorithm :";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // motionDetect
            // 
            this.motionDetect.AutoSize = true;
            this.motionDetect.Location = new System.Drawing.Point(11, 20);
            this.motionDetect.Name = "motionDetect";
            this.motionDetect.Size = new System.Drawing.Size(134, 13);
            this.motionDetect.TabIndex = 23;
            this.motionDetect.Text = "Motion detectior algorithm :";
            this.motionDetect.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // combo_detect
            // 
            this.combo_detect.FormattingEnabled = true;
            this.combo_detect.Location = new System.Drawing.Point(14, 38);
            this.combo_detect.Name = "combo_detect";
            this.combo_detect.Size = new System.Drawing.Size(201, 21);
            this.combo_detect.TabIndex = 23;
            this.combo_detect.SelectedIndexChanged += new System.EventHandler(this.combo_detect_SelectedIndexChanged);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(254, 428);
            this.Controls.Add(this.group_motion);
            this.Controls.Add(this.group_img);
            this.Controls.Add(this.group_device);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Text = "Motion detection";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_exp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_gain)).EndInit();
            this.group_device.ResumeLayout(false);
            this.group_device.PerformLayout();
            this.group_img.ResumeLayout(false);
            this.group_img.PerformLayout();
            this.group_motion.ResumeLayout(false);
            this.group_motion.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
