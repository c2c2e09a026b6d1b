using System.Drawing;
using System.Windows.Forms;

namespace PRIRIRO
{
    partial class Form1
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
        /// One panel per view fills the window; panel8 (start view) lies at the back and shows
        /// whenever no other view is visible. Plot panels get a fixed size because the plots lay
        /// themselves out from it when the tabs are built.
        /// </summary>
        private void InitializeComponent()
        {
            const AnchorStyles TL = AnchorStyles.Top | AnchorStyles.Left;
            const AnchorStyles TLR = TL | AnchorStyles.Right;
            const AnchorStyles ALL = TLR | AnchorStyles.Bottom;
            this.components = new System.ComponentModel.Container();
            this.helpProvider1 = new HelpProvider();
            this.helpProvider1.HelpNamespace = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "help", "table_of_content.htm");
            this.menuStrip1 = new MenuStrip();
            StatusStrip statusStrip1 = new StatusStrip();
            this.toolStripProgressBar1 = new ToolStripProgressBar();
            this.toolStripProgressBar1.Visible = false;
            this.toolStripStatusLabel1 = new ToolStripStatusLabel("Ready");
            statusStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripProgressBar1, this.toolStripStatusLabel1 });
            this.SuspendLayout();
            // 
            // views
            // 
            this.panel8 = new Panel();
            this.panel7 = new Panel();
            this.panel4 = new Panel();
            this.panel1 = new Panel();
            this.panel10 = new Panel();
            this.panel3 = new Panel();
            this.panel2 = new Panel();
            this.panel17 = new Panel();
            Panel[] views = { this.panel7, this.panel4, this.panel1, this.panel10, this.panel3, this.panel2, this.panel17, this.panel8 };
            // Each container gets its full size before its children are placed, so that their
            // anchors keep the right distances when the window is resized.
            foreach (Panel view in views)
            {
                view.Size = new Size(1000, 674);
                view.Dock = DockStyle.Fill;
                this.Controls.Add(view);
            }
            // 
            // start (panel8)
            // 
            // Centred, not filling: a file dropped on the start view lands on panel8.
            this.pictureBox3 = put(this.panel8, new PictureBox(), 260, 177, 480, 320, null, AnchorStyles.None);
            this.pictureBox3.SizeMode = PictureBoxSizeMode.CenterImage;
            this.panel8.BackColor = Color.White;
            // 
            // device selection (panel7)
            // 
            this.listBox2 = put(this.panel7, new ListBox(), 10, 10, 300, 600, null, TL | AnchorStyles.Bottom);
            this.pictureBox1 = put(this.panel7, new PictureBox(), 320, 10, 400, 400, null, TL);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.button6 = put(this.panel7, new Button(), 320, 420, 100, 28, "OK", TL);
            this.button4 = put(this.panel7, new Button(), 430, 420, 100, 28, "Auto-detect", TL);
            // 
            // device configuration (panel4), its reference-transponder editor (panel18) and the
            // transponder database editor (panel22), both shown over it
            // 
            this.panel18 = put(this.panel4, new Panel(), 0, 0, 0, 0, null, TL);
            this.panel22 = put(this.panel4, new Panel(), 0, 0, 0, 0, null, TL);
            this.panel18.Size = this.panel22.Size = this.panel4.Size;
            this.panel18.Dock = DockStyle.Fill;
            this.panel22.Dock = DockStyle.Fill;
            this.pictureBox2 = put(this.panel4, new PictureBox(), 10, 10, 120, 90, null, TL);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
            this.label61 = put(this.panel4, new Label(), 140, 10, 440, 20, null, TL);
            this.checkBox5 = put(this.panel4, new CheckBox(), 140, 32, 440, 22, null, TL);
            this.checkBox5.Visible = false; // the configuration tab gives it no use
            this.panel9 = put(this.panel4, new Panel(), 140, 58, 660, 44, null, TL);
            this.pictureBox6 = put(this.panel9, new PictureBox(), 0, 4, 36, 36, null, TL);
            this.label15 = put(this.panel9, new Label(), 40, 14, 176, 20, null, TL);
            this.pictureBox4 = put(this.panel9, new PictureBox(), 220, 4, 36, 36, null, TL);
            this.label13 = put(this.panel9, new Label(), 260, 14, 176, 20, null, TL);
            this.pictureBox5 = put(this.panel9, new PictureBox(), 440, 4, 36, 36, null, TL);
            this.label14 = put(this.panel9, new Label(), 480, 14, 176, 20, null, TL);
            foreach (PictureBox input in new PictureBox[] { this.pictureBox4, this.pictureBox5, this.pictureBox6 })
                input.SizeMode = PictureBoxSizeMode.Zoom;
            this.button5 = put(this.panel4, new Button(), 600, 10, 120, 28, "Save to File", TL);
            this.button7 = put(this.panel4, new Button(), 730, 10, 120, 28, "To Programmer", TL);
            this.button8 = put(this.panel4, new Button(), 860, 10, 120, 28, "To Device", TL);
            this.button9 = put(this.panel4, new Button(), 10, 110, 120, 26, "Output 1", TL);
            this.dataGridView3 = grid(this.panel4, 10, 140, 600, 240, TL);
            this.panel5 = put(this.panel4, new Panel(), 620, 140, 360, 240, null, TL);
            this.button10 = put(this.panel4, new Button(), 10, 390, 120, 26, "Output 2", TL);
            this.dataGridView4 = grid(this.panel4, 10, 420, 600, 240, TL);
            this.panel6 = put(this.panel4, new Panel(), 620, 420, 360, 240, null, TL);
            this.dataGridView3.Columns.AddRange(new DataGridViewColumn[] {
                this.channelizerDataGridViewTextBoxColumn = col(new DataGridViewTextBoxColumn(), "Channelizer", "Channelizer"),
                this.standardDataGridViewComboBoxColumn = col(new DataGridViewComboBoxColumn(), "Standard", "Standard"),
                this.eN50494DataGridViewTextBoxColumn = col(new DataGridViewTextBoxColumn(), "EN50494", "EN 50494"),
                this.eN50607DataGridViewTextBoxColumn = col(new DataGridViewTextBoxColumn(), "EN50607", "EN 50607"),
                this.indexDataGridViewComboBoxColumn = col(new DataGridViewComboBoxColumn(), "Index", "EN 50607"),
                this.frequencyDataGridViewTextBoxColumn2 = col(new DataGridViewTextBoxColumn(), "Frequency", "Frequency"),
                this.transponderDataGridViewTextBoxColumn1 = col(new DataGridViewTextBoxColumn(), "Transponder", "Transponder"),
                this.positionDataGridViewComboBoxColumn1 = col(new DataGridViewComboBoxColumn(), "Position", "Position"),
                this.polarizationDataGridViewComboBoxColumn1 = col(new DataGridViewComboBoxColumn(), "Polarization", "Polarization"),
                this.bandwidthDataGridViewTextBoxColumn = col(new DataGridViewTextBoxColumn(), "Bandwidth", "Bandwidth"),
                this.powerDataGridViewTextBoxColumn = col(new DataGridViewTextBoxColumn(), "Power", "Power"),
                this.aGCDataGridViewTextBoxColumn = col(new DataGridViewTextBoxColumn(), "AGC", "AGC"),
                this.pinDataGridViewComboBoxColumn1 = col(new DataGridViewComboBoxColumn(), "Pin", "Pin"),
                this.checkedDataGridViewImageColumn = col(new DataGridViewImageColumn(), "Checked", "")});
            this.dataGridView4.Columns.AddRange(new DataGridViewColumn[] {
                this.dataGridViewTextBoxColumn4 = col(new DataGridViewTextBoxColumn(), "Channelizer", "Channelizer"),
                this.dataGridViewComboBoxColumn2 = col(new DataGridViewComboBoxColumn(), "Standard", "Standard"),
                this.dataGridViewTextBoxColumn5 = col(new DataGridViewTextBoxColumn(), "EN50494", "EN 50494"),
                this.dataGridViewTextBoxColumn6 = col(new DataGridViewTextBoxColumn(), "EN50607", "EN 50607"),
                this.dataGridViewComboBoxColumn6 = col(new DataGridViewComboBoxColumn(), "Index", "EN 50607"),
                this.dataGridViewTextBoxColumn7 = col(new DataGridViewTextBoxColumn(), "Frequency", "Frequency"),
                this.dataGridViewTextBoxColumn8 = col(new DataGridViewTextBoxColumn(), "Transponder", "Transponder"),
                this.dataGridViewComboBoxColumn3 = col(new DataGridViewComboBoxColumn(), "Position", "Position"),
                this.dataGridViewComboBoxColumn4 = col(new DataGridViewComboBoxColumn(), "Polarization", "Polarization"),
                this.dataGridViewTextBoxColumn9 = col(new DataGridViewTextBoxColumn(), "Bandwidth", "Bandwidth"),
                this.dataGridViewTextBoxColumn10 = col(new DataGridViewTextBoxColumn(), "Power", "Power"),
                this.dataGridViewTextBoxColumn11 = col(new DataGridViewTextBoxColumn(), "AGC", "AGC"),
                this.dataGridViewComboBoxColumn5 = col(new DataGridViewComboBoxColumn(), "Pin", "Pin"),
                this.dataGridViewImageColumn1 = col(new DataGridViewImageColumn(), "Checked", "")});
            // reference transponders (panel18)
            this.comboBox1 = put(this.panel18, new ComboBox(), 10, 12, 100, 24, null, TL);
            this.comboBox2 = put(this.panel18, new ComboBox(), 120, 12, 260, 24, null, TL);
            this.comboBox1.DropDownStyle = this.comboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.button24 = put(this.panel18, new Button(), 390, 10, 140, 28, null, TL);
            this.button24.TextImageRelation = TextImageRelation.ImageBeforeText;
            text(this.panel18, "Channelizer:", 550, 15);
            this.comboBox3 = put(this.panel18, new ComboBox(), 630, 12, 120, 24, null, TL);
            this.comboBox3.DropDownStyle = ComboBoxStyle.DropDownList;
            this.button25 = put(this.panel18, new Button(), 860, 10, 120, 28, null, TL);
            this.button25.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.groupBox15 = put(this.panel18, new GroupBox(), 10, 44, 180, 50, "Satellite", TL);
            this.radioButton23 = put(this.groupBox15, new RadioButton(), 10, 20, 75, 22, null, TL);
            this.radioButton24 = put(this.groupBox15, new RadioButton(), 90, 20, 75, 22, null, TL);
            GroupBox polarization = put(this.panel18, new GroupBox(), 200, 44, 200, 50, "Polarization", TL);
            this.radioButton21 = put(polarization, new RadioButton(), 10, 20, 85, 22, null, TL);
            this.radioButton22 = put(polarization, new RadioButton(), 100, 20, 95, 22, null, TL);
            text(this.panel18, "Transponder:", 410, 62);
            this.numericUpDown24 = put(this.panel18, new NumericUpDown(), 490, 60, 70, 22, null, TL);
            text(this.panel18, "Frequency:", 570, 62);
            this.numericUpDown25 = put(this.panel18, new NumericUpDown(), 640, 60, 70, 22, null, TL);
            text(this.panel18, "Bandwidth:", 720, 62);
            this.numericUpDown26 = put(this.panel18, new NumericUpDown(), 790, 60, 70, 22, null, TL);
            this.panel19 = put(this.panel18, new Panel(), 10, 104, 970, 270, null, TL);
            this.panel21 = put(this.panel18, new Panel(), 10, 384, 970, 270, null, TL);
            // transponder database (panel22)
            ToolStrip toolStrip1 = new ToolStrip();
            this.toolStripComboBox1 = new ToolStripComboBox();
            this.toolStripComboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.toolStripComboBox1.Size = new Size(300, 25);
            this.toolStripButton1 = new ToolStripButton("Add");
            this.toolStripButton2 = new ToolStripButton("Delete");
            this.toolStripButton3 = new ToolStripButton("Edit");
            this.toolStripButton4 = new ToolStripButton("Copy");
            toolStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripComboBox1, this.toolStripButton1, this.toolStripButton2, this.toolStripButton3, this.toolStripButton4 });
            this.panel22.Controls.Add(toolStrip1);
            this.panel23 = put(this.panel22, new Panel(), 10, 32, 970, 32, null, TLR);
            this.textBox1 = put(this.panel23, new TextBox(), 0, 4, 300, 22, null, TL);
            this.button26 = put(this.panel23, new Button(), 310, 2, 30, 26, null, TL);
            this.button27 = put(this.panel23, new Button(), 345, 2, 30, 26, null, TL);
            this.button29 = put(this.panel23, new Button(), 385, 2, 180, 26, null, TL);
            this.dataGridView5 = grid(this.panel22, 10, 70, 970, 540, ALL);
            this.dataGridView5.AllowUserToAddRows = false;
            this.dataGridView5.RowHeadersVisible = true;
            this.dataGridView5.Columns.AddRange(new DataGridViewColumn[] {
                this.frequencyDataGridViewTextBoxColumn3 = col(new DataGridViewTextBoxColumn(), "Frequency", "Frequency"),
                this.countryDataGridViewTextBoxColumn = col(new DataGridViewTextBoxColumn(), "Country", "Country"),
                this.providerDataGridViewTextBoxColumn = col(new DataGridViewTextBoxColumn(), "Provider", "Provider"),
                this.polarizationDataGridViewTextBoxColumn = col(new DataGridViewComboBoxColumn(), "Polarization", "Polarization"),
                this.rollOffDataGridViewTextBoxColumn = col(new DataGridViewTextBoxColumn(), "RollOff", "Roll-off"),
                this.symbolRateDataGridViewTextBoxColumn = col(new DataGridViewTextBoxColumn(), "SymbolRate", "Symbol rate")});
            AnchorStyles BL = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button31 = put(this.panel22, new Button(), 10, 620, 150, 28, null, BL);
            this.button32 = put(this.panel22, new Button(), 170, 620, 150, 28, null, BL);
            this.button30 = put(this.panel22, new Button(), 670, 620, 150, 28, null, BL);
            this.button28 = put(this.panel22, new Button(), 830, 620, 150, 28, null, BL);
            foreach (Button b in new Button[] { this.button26, this.button27, this.button29, this.button31, this.button32, this.button30, this.button28 })
                b.TextImageRelation = TextImageRelation.ImageBeforeText;
            // 
            // device status (panel1)
            // 
            Label[] status = new Label[8];
            for (int i = 0; i < status.Length; i++)
                status[i] = put(this.panel1, new Label(), 10 + (i % 2) * 160, 10 + (i / 2) * 22, (i % 2 == 0) ? 150 : 400, 20, null, TL);
            this.label1 = status[0]; this.label2 = status[1]; this.label3 = status[2]; this.label4 = status[3];
            this.label5 = status[4]; this.label6 = status[5]; this.label7 = status[6]; this.label8 = status[7];
            this.checkBox16 = put(this.panel1, new CheckBox(), 10, 100, 300, 22, null, TL);
            this.dataGridView1 = grid(this.panel1, 10, 130, 970, 530, ALL);
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
                this.uBDataGridViewTextBoxColumn = col(new DataGridViewTextBoxColumn(), "UB", "UB"),
                this.availableDataGridViewImageColumn = col(new DataGridViewImageColumn(), "Available", "Available"),
                this.usedDataGridViewImageColumn = col(new DataGridViewImageColumn(), "Used", "Used"),
                this.protectedDataGridViewImageColumn = col(new DataGridViewImageColumn(), "Protected", "Protected"),
                this.frequencyDataGridViewTextBoxColumn = col(new DataGridViewTextBoxColumn(), "Frequency", "Frequency"),
                this.switchesDataGridViewTextBoxColumn = col(new DataGridViewTextBoxColumn(), "Switches", "Switches")});
            // 
            // self-test (panel10)
            // 
            this.radioButton5 = put(this.panel10, new RadioButton(), 10, 10, 130, 22, "Burn-in", TL);
            this.radioButton6 = put(this.panel10, new RadioButton(), 10, 34, 130, 22, "Long term log", TL);
            this.radioButton7 = put(this.panel10, new RadioButton(), 10, 58, 130, 22, "Spectrum", TL);
            this.button11 = put(this.panel10, new Button(), 10, 90, 120, 28, "Read", TL);
            // burn-in run (panel12) and spectrum run (panel14) share a place, as do the burn-in
            // and long-term-log status panels (panel13, panel15)
            this.panel12 = put(this.panel10, new Panel(), 150, 6, 430, 124, null, TL);
            this.radioButton1 = put(this.panel12, new RadioButton(), 0, 4, 130, 22, "Continuously", TL);
            this.radioButton2 = put(this.panel12, new RadioButton(), 0, 28, 130, 22, "Sequence", TL);
            this.checkBox14 = put(this.panel12, new CheckBox(), 0, 52, 130, 22, "Delay", TL);
            this.checkBox13 = put(this.panel12, new CheckBox(), 0, 76, 130, 22, "Halt on error", TL);
            text(this.panel12, "Duration:", 140, 7);
            this.numericUpDown14 = put(this.panel12, new NumericUpDown(), 220, 4, 80, 22, null, TL);
            text(this.panel12, "Errors:", 140, 31);
            this.numericUpDown13 = put(this.panel12, new NumericUpDown(), 220, 28, 80, 22, null, TL);
            this.button17 = put(this.panel12, new Button(), 320, 4, 100, 28, "Start", TL);
            this.button16 = put(this.panel12, new Button(), 320, 36, 100, 28, "Stop", TL);
            this.panel14 = put(this.panel10, new Panel(), 150, 6, 430, 124, null, TL);
            text(this.panel14, "Start (MHz):", 0, 7);
            this.numericUpDown18 = put(this.panel14, new NumericUpDown(), 80, 4, 70, 22, null, TL);
            text(this.panel14, "Stop (MHz):", 0, 31);
            this.numericUpDown17 = put(this.panel14, new NumericUpDown(), 80, 28, 70, 22, null, TL);
            text(this.panel14, "Samples:", 0, 55);
            this.numericUpDown16 = put(this.panel14, new NumericUpDown(), 80, 52, 70, 22, null, TL);
            this.checkBox15 = put(this.panel14, new CheckBox(), 0, 78, 150, 22, "Wideband", TL);
            this.button18 = put(this.panel14, new Button(), 0, 100, 100, 24, "Start", TL);
            Panel position = put(this.panel14, new Panel(), 160, 0, 60, 100, null, TL);
            this.radioButton10 = put(position, new RadioButton(), 0, 4, 58, 22, "A", TL);
            this.radioButton11 = put(position, new RadioButton(), 0, 28, 58, 22, "B", TL);
            this.radioButton12 = put(position, new RadioButton(), 0, 52, 58, 22, "C", TL);
            this.radioButton13 = put(position, new RadioButton(), 0, 76, 58, 22, "D", TL);
            this.groupBox6 = put(this.panel14, new GroupBox(), 226, 0, 200, 100, "Band", TL);
            Panel pol = put(this.groupBox6, new Panel(), 6, 18, 95, 76, null, TL);
            this.radioButton3 = put(pol, new RadioButton(), 0, 4, 92, 22, "Vertical", TL);
            this.radioButton4 = put(pol, new RadioButton(), 0, 28, 92, 22, "Horizontal", TL);
            Panel band = put(this.groupBox6, new Panel(), 104, 18, 90, 76, null, TL);
            this.radioButton8 = put(band, new RadioButton(), 0, 4, 88, 22, "Low", TL);
            this.radioButton9 = put(band, new RadioButton(), 0, 28, 88, 22, "High", TL);
            this.panel13 = put(this.panel10, new Panel(), 590, 6, 390, 124, null, TL);
            this.checkBox12 = put(this.panel13, new CheckBox(), 0, 4, 120, 22, "Set", TL);
            this.checkBox11 = put(this.panel13, new CheckBox(), 0, 28, 120, 22, "Completed", TL);
            this.checkBox10 = put(this.panel13, new CheckBox(), 0, 52, 120, 22, "Failed", TL);
            text(this.panel13, "Reboots:", 130, 7);
            this.label20 = put(this.panel13, new Label(), 200, 7, 80, 20, null, TL);
            text(this.panel13, "Samples:", 130, 31);
            this.label19 = put(this.panel13, new Label(), 200, 31, 80, 20, null, TL);
            this.button12 = put(this.panel13, new Button(), 290, 4, 100, 28, "Update", TL);
            this.panel15 = put(this.panel10, new Panel(), 590, 6, 390, 124, null, TL);
            text(this.panel15, "Hours:", 0, 7);
            this.label39 = put(this.panel15, new Label(), 100, 7, 80, 20, null, TL);
            text(this.panel15, "Reboots:", 0, 31);
            this.label40 = put(this.panel15, new Label(), 100, 31, 80, 20, null, TL);
            text(this.panel15, "T min (°C):", 0, 55);
            this.label45 = put(this.panel15, new Label(), 100, 55, 80, 20, null, TL);
            text(this.panel15, "T max (°C):", 0, 79);
            this.label44 = put(this.panel15, new Label(), 100, 79, 80, 20, null, TL);
            this.button13 = put(this.panel15, new Button(), 290, 4, 100, 28, "Update", TL);
            // display scales (panel11)
            this.panel11 = put(this.panel10, new Panel(), 10, 134, 970, 64, null, TL);
            string[] heads = { "Origin", "Graduation", "Step", "Min", "Max" };
            for (int i = 0; i < heads.Length; i++)
                text(this.panel11, heads[i], 200 + i * 90, 0);
            NumericUpDown[] scale = new NumericUpDown[10];
            for (int i = 0; i < scale.Length; i++)
                scale[i] = put(this.panel11, new NumericUpDown(), 200 + (i % 5) * 90, 16 + (i / 5) * 24, 84, 22, null, TL);
            this.checkBox7 = put(this.panel11, new CheckBox(), 0, 16, 90, 22, "X axis", TL);
            this.checkBox8 = put(this.panel11, new CheckBox(), 95, 16, 100, 22, "Autoscale", TL);
            this.checkBox6 = put(this.panel11, new CheckBox(), 0, 40, 90, 22, "Y axis", TL);
            this.checkBox9 = put(this.panel11, new CheckBox(), 95, 40, 100, 22, "Autoscale", TL);
            this.numericUpDown3 = scale[0]; this.numericUpDown4 = scale[1]; this.numericUpDown5 = scale[2];
            this.numericUpDown6 = scale[3]; this.numericUpDown7 = scale[4];
            this.numericUpDown12 = scale[5]; this.numericUpDown11 = scale[6]; this.numericUpDown10 = scale[7];
            this.numericUpDown9 = scale[8]; this.numericUpDown8 = scale[9];
            this.panel16 = put(this.panel10, new Panel(), 10, 204, 970, 460, null, TL);
            // 
            // user band commands (panel3)
            // 
            this.checkedListBox3 = put(this.panel3, new CheckedListBox(), 10, 10, 180, 60, null, TL);
            this.checkedListBox2 = put(this.panel3, new CheckedListBox(), 200, 10, 220, 60, null, TL);
            this.button2 = put(this.panel3, new Button(), 440, 10, 170, 28, null, TL);
            this.button3 = put(this.panel3, new Button(), 620, 10, 150, 28, null, TL);
            this.button23 = put(this.panel3, new Button(), 780, 10, 100, 28, null, TL);
            this.dataGridView2 = grid(this.panel3, 10, 80, 970, 580, ALL);
            this.dataGridView2.Columns.AddRange(new DataGridViewColumn[] {
                this.selectedDataGridViewCheckBoxColumn = col(new DataGridViewCheckBoxColumn(), "Selected", ""),
                this.uBDataGridViewTextBoxColumn1 = col(new DataGridViewTextBoxColumn(), "UB", "UB"),
                this.availableDataGridViewImageColumn1 = col(new DataGridViewImageColumn(), "Available", "Available"),
                this.usedDataGridViewImageColumn1 = col(new DataGridViewImageColumn(), "Used", "Used"),
                this.protectedDataGridViewImageColumn1 = col(new DataGridViewImageColumn(), "Protected", "Protected"),
                this.frequencyDataGridViewTextBoxColumn1 = col(new DataGridViewTextBoxColumn(), "Frequency", "Frequency"),
                this.transponderDataGridViewTextBoxColumn = col(new DataGridViewTextBoxColumn(), "Transponder", "Transponder"),
                this.polarizationDataGridViewComboBoxColumn = col(new DataGridViewComboBoxColumn(), "Polarization", "Polarization"),
                this.positionDataGridViewComboBoxColumn = col(new DataGridViewComboBoxColumn(), "Position", "Position"),
                this.pinDataGridViewComboBoxColumn = col(new DataGridViewComboBoxColumn(), "Pin", "Pin"),
                this.switchOnDataGridViewButtonColumn = col(new DataGridViewButtonColumn(), null, "Switch on"),
                this.switchOffDataGridViewButtonColumn = col(new DataGridViewButtonColumn(), null, "Switch off")});
            // 
            // frame generator (panel2)
            // 
            this.checkedListBox1 = put(this.panel2, new CheckedListBox(), 10, 10, 300, 150, null, TL);
            this.listBox1 = put(this.panel2, new ListBox(), 10, 170, 300, 490, null, TL | AnchorStyles.Bottom);
            this.propertyGrid1 = put(this.panel2, new PropertyGrid(), 320, 10, 230, 650, null, TL | AnchorStyles.Bottom);
            this.checkBox4 = put(this.panel2, new CheckBox(), 560, 10, 120, 22, "Manual frame", TL);
            text(this.panel2, "Bytes to send:", 560, 40);
            this.numericUpDown1 = put(this.panel2, new NumericUpDown(), 660, 38, 60, 22, null, TL);
            text(this.panel2, "Bytes to receive:", 740, 40);
            this.numericUpDown2 = put(this.panel2, new NumericUpDown(), 850, 38, 60, 22, null, TL);
            this.flowLayoutPanel1 = put(this.panel2, new FlowLayoutPanel(), 560, 68, 420, 90, null, TL);
            this.button22 = put(this.panel2, new Button(), 560, 164, 120, 28, null, TL);
            this.checkBox1 = put(this.panel2, new CheckBox(), 560, 200, 120, 22, "Toggle", TL);
            this.checkBox2 = put(this.panel2, new CheckBox(), 690, 200, 120, 22, "13 V to 18 V", TL);
            this.checkBox3 = put(this.panel2, new CheckBox(), 820, 200, 120, 22, "18 V to 13 V", TL);
            text(this.panel2, "Sleep (ms):", 560, 232);
            this.numericUpDown23 = put(this.panel2, new NumericUpDown(), 660, 230, 80, 22, null, TL);
            this.button1 = put(this.panel2, new Button(), 860, 228, 120, 28, "Send", TL);
            text(this.panel2, "Answer:", 560, 266);
            this.richTextBox1 = put(this.panel2, new RichTextBox(), 560, 284, 420, 200, null, TL);
            this.richTextBox1.ReadOnly = true;
            // 
            // programmer (panel17)
            // 
            GroupBox timings = put(this.panel17, new GroupBox(), 10, 10, 330, 200, "Timings", TL);
            NumericUpDown[] timing = new NumericUpDown[5];
            for (int i = 0; i < timing.Length; i++)
            {
                text(timings, "Timing " + (i + 1) + " (ms):", 10, 24 + i * 26);
                timing[i] = put(timings, new NumericUpDown(), 120, 22 + i * 26, 80, 22, null, TL);
            }
            this.numericUpDown19 = timing[0]; this.numericUpDown15 = timing[1]; this.numericUpDown22 = timing[2];
            this.numericUpDown21 = timing[3]; this.numericUpDown20 = timing[4];
            this.button14 = put(timings, new Button(), 210, 20, 110, 40, null, TL);
            this.button15 = put(timings, new Button(), 210, 66, 110, 28, null, TL);
            this.button19 = put(timings, new Button(), 210, 160, 110, 28, null, TL);
            GroupBox state = put(this.panel17, new GroupBox(), 350, 10, 400, 200, "Status", TL);
            string[] inputs = { "DC input:", "LNB input:", "LNB loop:" };
            for (int i = 0; i < inputs.Length; i++)
                text(state, inputs[i], 10, 24 + i * 24);
            this.label57 = put(state, new Label(), 90, 24, 80, 20, null, TL);
            this.label58 = put(state, new Label(), 90, 48, 80, 20, null, TL);
            this.label59 = put(state, new Label(), 90, 72, 80, 20, null, TL);
            GroupBox voltage = put(state, new GroupBox(), 180, 14, 210, 44, "LNB voltage", TL);
            this.radioButton14 = put(voltage, new RadioButton(), 8, 16, 60, 22, null, TL);
            this.radioButton15 = put(voltage, new RadioButton(), 72, 16, 64, 22, null, TL);
            this.radioButton16 = put(voltage, new RadioButton(), 140, 16, 64, 22, null, TL);
            GroupBox tone = put(state, new GroupBox(), 180, 62, 210, 44, "22 kHz", TL);
            this.radioButton17 = put(tone, new RadioButton(), 8, 16, 60, 22, null, TL);
            this.radioButton18 = put(tone, new RadioButton(), 72, 16, 60, 22, null, TL);
            GroupBox loop = put(state, new GroupBox(), 180, 110, 210, 44, "Loop", TL);
            this.radioButton19 = put(loop, new RadioButton(), 8, 16, 60, 22, null, TL);
            this.radioButton20 = put(loop, new RadioButton(), 72, 16, 60, 22, null, TL);
            this.button20 = put(state, new Button(), 10, 160, 100, 28, null, TL);
            this.button21 = put(state, new Button(), 290, 160, 100, 28, null, TL);
            // 
            // Form1
            // 
            this.Controls.Add(statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(1000, 720);
            this.MinimumSize = new Size(1016, 758);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "Form1";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private static T put<T>(Control parent, T control, int x, int y, int width, int height, string text, AnchorStyles anchor) where T : Control
        {
            control.SetBounds(x, y, width, height);
            control.Anchor = anchor;
            if (text != null)
                control.Text = text;
            parent.Controls.Add(control);
            return control;
        }

        private static Label text(Control parent, string text, int x, int y)
        {
            Label label = put(parent, new Label(), x, y, 0, 0, text, AnchorStyles.Top | AnchorStyles.Left);
            label.AutoSize = true;
            return label;
        }

        private static DataGridView grid(Control parent, int x, int y, int width, int height, AnchorStyles anchor)
        {
            DataGridView grid = put(parent, new DataGridView(), x, y, width, height, null, anchor);
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            return grid;
        }

        private static T col<T>(T column, string property, string header) where T : DataGridViewColumn
        {
            column.DataPropertyName = property;
            column.HeaderText = header;
            return column;
        }
        #endregion

        private PictureBox pictureBox3;
        private MenuStrip menuStrip1;
        private HelpProvider helpProvider1;
        private ToolStripProgressBar toolStripProgressBar1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        // device status
        private Panel panel1;
        private DataGridView dataGridView1;
        private Label label1, label2, label3, label4, label5, label6, label7, label8;
        private CheckBox checkBox16;
        private DataGridViewTextBoxColumn uBDataGridViewTextBoxColumn, frequencyDataGridViewTextBoxColumn, switchesDataGridViewTextBoxColumn;
        private DataGridViewImageColumn availableDataGridViewImageColumn, usedDataGridViewImageColumn, protectedDataGridViewImageColumn;
        // frame generator
        private Panel panel2;
        private CheckedListBox checkedListBox1;
        private ListBox listBox1;
        private NumericUpDown numericUpDown1, numericUpDown2, numericUpDown23;
        private FlowLayoutPanel flowLayoutPanel1;
        private RichTextBox richTextBox1;
        private CheckBox checkBox1, checkBox2, checkBox3, checkBox4;
        private Button button22, button1;
        private PropertyGrid propertyGrid1;
        // user band commands
        private Panel panel3;
        private DataGridView dataGridView2;
        private CheckedListBox checkedListBox3, checkedListBox2;
        private Button button2, button3, button23;
        private DataGridViewCheckBoxColumn selectedDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn uBDataGridViewTextBoxColumn1, frequencyDataGridViewTextBoxColumn1, transponderDataGridViewTextBoxColumn;
        private DataGridViewImageColumn availableDataGridViewImageColumn1, usedDataGridViewImageColumn1, protectedDataGridViewImageColumn1;
        private DataGridViewComboBoxColumn polarizationDataGridViewComboBoxColumn, positionDataGridViewComboBoxColumn, pinDataGridViewComboBoxColumn;
        private DataGridViewButtonColumn switchOnDataGridViewButtonColumn, switchOffDataGridViewButtonColumn;
        // device configuration
        private Panel panel4, panel9, panel5, panel6, panel18, panel19, panel21, panel22, panel23;
        private PictureBox pictureBox2, pictureBox4, pictureBox5, pictureBox6;
        private Button button5, button7, button8, button9, button10, button24, button25, button26, button27, button29, button31, button32, button30, button28;
        private CheckBox checkBox5;
        private Label label61, label13, label14, label15;
        private DataGridView dataGridView3, dataGridView4, dataGridView5;
        private DataGridViewTextBoxColumn channelizerDataGridViewTextBoxColumn, eN50494DataGridViewTextBoxColumn, eN50607DataGridViewTextBoxColumn,
            frequencyDataGridViewTextBoxColumn2, transponderDataGridViewTextBoxColumn1, bandwidthDataGridViewTextBoxColumn, powerDataGridViewTextBoxColumn,
            aGCDataGridViewTextBoxColumn, dataGridViewTextBoxColumn4, dataGridViewTextBoxColumn5, dataGridViewTextBoxColumn6, dataGridViewTextBoxColumn7,
            dataGridViewTextBoxColumn8, dataGridViewTextBoxColumn9, dataGridViewTextBoxColumn10, dataGridViewTextBoxColumn11,
            frequencyDataGridViewTextBoxColumn3, countryDataGridViewTextBoxColumn, providerDataGridViewTextBoxColumn, rollOffDataGridViewTextBoxColumn,
            symbolRateDataGridViewTextBoxColumn;
        private DataGridViewComboBoxColumn standardDataGridViewComboBoxColumn, indexDataGridViewComboBoxColumn, positionDataGridViewComboBoxColumn1,
            polarizationDataGridViewComboBoxColumn1, pinDataGridViewComboBoxColumn1, dataGridViewComboBoxColumn2, dataGridViewComboBoxColumn6,
            dataGridViewComboBoxColumn3, dataGridViewComboBoxColumn4, dataGridViewComboBoxColumn5, polarizationDataGridViewTextBoxColumn;
        private DataGridViewImageColumn checkedDataGridViewImageColumn, dataGridViewImageColumn1;
        private ComboBox comboBox1, comboBox2, comboBox3;
        private GroupBox groupBox15;
        private RadioButton radioButton23, radioButton24, radioButton21, radioButton22;
        private NumericUpDown numericUpDown24, numericUpDown25, numericUpDown26;
        private ToolStripComboBox toolStripComboBox1;
        private ToolStripButton toolStripButton1, toolStripButton2, toolStripButton3, toolStripButton4;
        private TextBox textBox1;
        // device selection, start
        private Panel panel7;
        private ListBox listBox2;
        private PictureBox pictureBox1;
        private Button button6, button4;
        private Panel panel8;
        // self-test
        private Panel panel10, panel16, panel12, panel13, panel15, panel14, panel11;
        private RadioButton radioButton5, radioButton6, radioButton7, radioButton1, radioButton2, radioButton10, radioButton11, radioButton12,
            radioButton13, radioButton3, radioButton4, radioButton8, radioButton9;
        private Button button11, button17, button16, button12, button13, button18;
        private NumericUpDown numericUpDown14, numericUpDown13, numericUpDown18, numericUpDown17, numericUpDown16, numericUpDown3, numericUpDown4,
            numericUpDown5, numericUpDown6, numericUpDown7, numericUpDown12, numericUpDown11, numericUpDown10, numericUpDown9, numericUpDown8;
        private CheckBox checkBox14, checkBox13, checkBox12, checkBox11, checkBox10, checkBox15, checkBox7, checkBox8, checkBox6, checkBox9;
        private Label label20, label19, label39, label40, label45, label44;
        private GroupBox groupBox6;
        // programmer
        private Panel panel17;
        private NumericUpDown numericUpDown19, numericUpDown15, numericUpDown22, numericUpDown21, numericUpDown20;
        private Button button14, button15, button19, button20, button21;
        private Label label57, label58, label59;
        private RadioButton radioButton14, radioButton15, radioButton16, radioButton17, radioButton18, radioButton19, radioButton20;
    }
}
