namespace PRIRIRO
{
    partial class Agc
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Destructor();
                if (components != null)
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
            this.m_atten_label = new System.Windows.Forms.Label();
            this.m_power_label = new System.Windows.Forms.Label();
            this.m_atten = new System.Windows.Forms.NumericUpDown();
            this.m_power = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.m_sum = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.m_power_enable = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_atten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_power)).BeginInit();
            this.SuspendLayout();
            // 
            // m_atten_label
            // 
            this.m_atten_label.AutoSize = true;
            this.m_atten_label.Location = new System.Drawing.Point(23, 45);
            this.m_atten_label.Name = "m_atten_label";
            this.m_atten_label.Size = new System.Drawing.Size(89, 13);
            this.m_atten_label.TabIndex = 0;
            this.m_atten_label.Text = "DAC Attenuation:";
            // 
            // m_power_label
            // 
            this.m_power_label.AutoSize = true;
            this.m_power_label.Enabled = false;
            this.m_power_label.Location = new System.Drawing.Point(23, 19);
            this.m_power_label.Name = "m_power_label";
            this.m_power_label.Size = new System.Drawing.Size(64, 13);
            this.m_power_label.TabIndex = 1;
            this.m_power_label.Text = "Digital Gain:";
            // 
            // m_atten
            // 
            this.m_atten.Location = new System.Drawing.Point(123, 43);
            this.m_atten.Name = "m_atten";
            this.m_atten.ReadOnly = true;
            this.m_atten.Size = new System.Drawing.Size(70, 20);
            this.m_atten.TabIndex = 2;
            // 
            // m_power
            // 
            this.m_power.Enabled = false;
            this.m_power.Location = new System.Drawing.Point(123, 17);
            this.m_power.Name = "m_power";
            this.m_power.ReadOnly = true;
            this.m_power.Size = new System.Drawing.Size(70, 20);
            this.m_power.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(120, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(73, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "----------------------";
            // 
            // m_sum
            // 
            this.m_sum.AutoSize = true;
            this.m_sum.Location = new System.Drawing.Point(120, 79);
            this.m_sum.Name = "m_sum";
            this.m_sum.Size = new System.Drawing.Size(35, 13);
            this.m_sum.TabIndex = 5;
            this.m_sum.Text = "label4";
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(227, 102);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "Apply";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // m_power_enable
            // 
            this.m_power_enable.AutoSize = true;
            this.m_power_enable.Location = new System.Drawing.Point(199, 18);
            this.m_power_enable.Name = "m_power_enable";
            this.m_power_enable.Size = new System.Drawing.Size(104, 17);
            this.m_power_enable.TabIndex = 7;
            this.m_power_enable.Text = "Feature Enabled";
            this.m_power_enable.UseVisualStyleBackColor = true;
            // 
            // Agc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(314, 137);
            this.Controls.Add(this.m_power_enable);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.m_sum);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_power);
            this.Controls.Add(this.m_atten);
            this.Controls.Add(this.m_power_label);
            this.Controls.Add(this.m_atten_label);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(330, 175);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(330, 175);
            this.Name = "Agc";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Digital Gain Settings";
            ((System.ComponentModel.ISupportInitialize)(this.m_atten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_power)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label m_atten_label;
        private System.Windows.Forms.Label m_power_label;
        private System.Windows.Forms.NumericUpDown m_atten;
        private System.Windows.Forms.NumericUpDown m_power;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label m_sum;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox m_power_enable;
    }
}
