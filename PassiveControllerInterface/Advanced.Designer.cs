namespace PassiveControllerInterface
{
    partial class Advanced
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Advanced));
            this.dgvSetpoints = new System.Windows.Forms.DataGridView();
            this.tclAdvanced = new System.Windows.Forms.TabControl();
            this.tpgSetpoints = new System.Windows.Forms.TabPage();
            this.tpgFeedbacks = new System.Windows.Forms.TabPage();
            this.dgvFeedbacks = new System.Windows.Forms.DataGridView();
            this.tpgPinned = new System.Windows.Forms.TabPage();
            this.spcPinned = new System.Windows.Forms.SplitContainer();
            this.gbxPinnedSetpoints = new System.Windows.Forms.GroupBox();
            this.dgvPinnedSP = new System.Windows.Forms.DataGridView();
            this.gbxPinnedFeedbacks = new System.Windows.Forms.GroupBox();
            this.dgvPinnedFB = new System.Windows.Forms.DataGridView();
            this.gbxAdvancedControls = new System.Windows.Forms.GroupBox();
            this.btnOpenTableLocation = new System.Windows.Forms.Button();
            this.lblTableLocation = new System.Windows.Forms.Label();
            this.tbxTableLocation = new System.Windows.Forms.TextBox();
            this.lblFrequency = new System.Windows.Forms.Label();
            this.tbxFrequency = new System.Windows.Forms.TextBox();
            this.lblVoltage = new System.Windows.Forms.Label();
            this.lblModel = new System.Windows.Forms.Label();
            this.lblSoftwareRev = new System.Windows.Forms.Label();
            this.tbxVoltage = new System.Windows.Forms.TextBox();
            this.tbxModel = new System.Windows.Forms.TextBox();
            this.tbxSoftwareRev = new System.Windows.Forms.TextBox();
            this.lblRating = new System.Windows.Forms.Label();
            this.cbxRating = new System.Windows.Forms.ComboBox();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnWriteAll = new System.Windows.Forms.Button();
            this.btnReadAll = new System.Windows.Forms.Button();
            this.bwRefresher = new System.ComponentModel.BackgroundWorker();
            this.clmName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmRequested = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmReadButtons = new System.Windows.Forms.DataGridViewButtonColumn();
            this.clmWriteButtons = new System.Windows.Forms.DataGridViewButtonColumn();
            this.clmSPPinned = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.clmFBPinned = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn3 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewButtonColumn4 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.clmPinnedSP = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.clmPinnedFB = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSetpoints)).BeginInit();
            this.tclAdvanced.SuspendLayout();
            this.tpgSetpoints.SuspendLayout();
            this.tpgFeedbacks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFeedbacks)).BeginInit();
            this.tpgPinned.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spcPinned)).BeginInit();
            this.spcPinned.Panel1.SuspendLayout();
            this.spcPinned.Panel2.SuspendLayout();
            this.spcPinned.SuspendLayout();
            this.gbxPinnedSetpoints.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPinnedSP)).BeginInit();
            this.gbxPinnedFeedbacks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPinnedFB)).BeginInit();
            this.gbxAdvancedControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvSetpoints
            // 
            this.dgvSetpoints.AllowUserToAddRows = false;
            this.dgvSetpoints.AllowUserToDeleteRows = false;
            this.dgvSetpoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSetpoints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmName,
            this.clmAddress,
            this.clmRequested,
            this.clmValue,
            this.clmReadButtons,
            this.clmWriteButtons,
            this.clmSPPinned});
            this.dgvSetpoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSetpoints.Location = new System.Drawing.Point(3, 3);
            this.dgvSetpoints.Name = "dgvSetpoints";
            this.dgvSetpoints.Size = new System.Drawing.Size(680, 448);
            this.dgvSetpoints.TabIndex = 0;
            this.dgvSetpoints.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.btnReadWritePin_Click);
            this.dgvSetpoints.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.RequestedVal_CellEndEdit);
            // 
            // tclAdvanced
            // 
            this.tclAdvanced.Controls.Add(this.tpgSetpoints);
            this.tclAdvanced.Controls.Add(this.tpgFeedbacks);
            this.tclAdvanced.Controls.Add(this.tpgPinned);
            this.tclAdvanced.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tclAdvanced.Location = new System.Drawing.Point(0, 0);
            this.tclAdvanced.Name = "tclAdvanced";
            this.tclAdvanced.SelectedIndex = 0;
            this.tclAdvanced.Size = new System.Drawing.Size(694, 480);
            this.tclAdvanced.TabIndex = 1;
            // 
            // tpgSetpoints
            // 
            this.tpgSetpoints.Controls.Add(this.dgvSetpoints);
            this.tpgSetpoints.Location = new System.Drawing.Point(4, 22);
            this.tpgSetpoints.Name = "tpgSetpoints";
            this.tpgSetpoints.Padding = new System.Windows.Forms.Padding(3);
            this.tpgSetpoints.Size = new System.Drawing.Size(686, 454);
            this.tpgSetpoints.TabIndex = 0;
            this.tpgSetpoints.Text = "Setpoints";
            this.tpgSetpoints.UseVisualStyleBackColor = true;
            // 
            // tpgFeedbacks
            // 
            this.tpgFeedbacks.Controls.Add(this.dgvFeedbacks);
            this.tpgFeedbacks.Location = new System.Drawing.Point(4, 22);
            this.tpgFeedbacks.Name = "tpgFeedbacks";
            this.tpgFeedbacks.Padding = new System.Windows.Forms.Padding(3);
            this.tpgFeedbacks.Size = new System.Drawing.Size(686, 454);
            this.tpgFeedbacks.TabIndex = 1;
            this.tpgFeedbacks.Text = "Feedbacks";
            this.tpgFeedbacks.UseVisualStyleBackColor = true;
            // 
            // dgvFeedbacks
            // 
            this.dgvFeedbacks.AllowUserToAddRows = false;
            this.dgvFeedbacks.AllowUserToDeleteRows = false;
            this.dgvFeedbacks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFeedbacks.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn4,
            this.dataGridViewButtonColumn1,
            this.clmFBPinned});
            this.dgvFeedbacks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFeedbacks.Location = new System.Drawing.Point(3, 3);
            this.dgvFeedbacks.Name = "dgvFeedbacks";
            this.dgvFeedbacks.Size = new System.Drawing.Size(680, 448);
            this.dgvFeedbacks.TabIndex = 1;
            this.dgvFeedbacks.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.btnReadWritePin_Click);
            // 
            // tpgPinned
            // 
            this.tpgPinned.Controls.Add(this.spcPinned);
            this.tpgPinned.Location = new System.Drawing.Point(4, 22);
            this.tpgPinned.Name = "tpgPinned";
            this.tpgPinned.Padding = new System.Windows.Forms.Padding(3);
            this.tpgPinned.Size = new System.Drawing.Size(686, 454);
            this.tpgPinned.TabIndex = 2;
            this.tpgPinned.Text = "Pinned";
            this.tpgPinned.UseVisualStyleBackColor = true;
            // 
            // spcPinned
            // 
            this.spcPinned.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spcPinned.Location = new System.Drawing.Point(3, 3);
            this.spcPinned.Name = "spcPinned";
            this.spcPinned.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spcPinned.Panel1.Controls.Add(this.gbxPinnedSetpoints);
            this.spcPinned.Panel2.Controls.Add(this.gbxPinnedFeedbacks);
            this.spcPinned.Size = new System.Drawing.Size(680, 448);
            this.spcPinned.SplitterDistance = 223;
            this.spcPinned.TabIndex = 2;
            // 
            // gbxPinnedSetpoints
            // 
            this.gbxPinnedSetpoints.Controls.Add(this.dgvPinnedSP);
            this.gbxPinnedSetpoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxPinnedSetpoints.Location = new System.Drawing.Point(0, 0);
            this.gbxPinnedSetpoints.Name = "gbxPinnedSetpoints";
            this.gbxPinnedSetpoints.Size = new System.Drawing.Size(680, 223);
            this.gbxPinnedSetpoints.TabIndex = 1;
            this.gbxPinnedSetpoints.TabStop = false;
            this.gbxPinnedSetpoints.Text = "Setpoints";
            // 
            // dgvPinnedSP
            // 
            this.dgvPinnedSP.AllowUserToAddRows = false;
            this.dgvPinnedSP.AllowUserToDeleteRows = false;
            this.dgvPinnedSP.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPinnedSP.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn9,
            this.dataGridViewTextBoxColumn10,
            this.dataGridViewTextBoxColumn11,
            this.dataGridViewTextBoxColumn12,
            this.dataGridViewButtonColumn3,
            this.dataGridViewButtonColumn4,
            this.clmPinnedSP});
            this.dgvPinnedSP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPinnedSP.Location = new System.Drawing.Point(3, 16);
            this.dgvPinnedSP.Name = "dgvPinnedSP";
            this.dgvPinnedSP.Size = new System.Drawing.Size(674, 204);
            this.dgvPinnedSP.TabIndex = 1;
            this.dgvPinnedSP.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.btnReadWritePin_Click);
            // 
            // gbxPinnedFeedbacks
            // 
            this.gbxPinnedFeedbacks.Controls.Add(this.dgvPinnedFB);
            this.gbxPinnedFeedbacks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxPinnedFeedbacks.Location = new System.Drawing.Point(0, 0);
            this.gbxPinnedFeedbacks.Name = "gbxPinnedFeedbacks";
            this.gbxPinnedFeedbacks.Size = new System.Drawing.Size(680, 221);
            this.gbxPinnedFeedbacks.TabIndex = 0;
            this.gbxPinnedFeedbacks.TabStop = false;
            this.gbxPinnedFeedbacks.Text = "Feedbacks";
            // 
            // dgvPinnedFB
            // 
            this.dgvPinnedFB.AllowUserToAddRows = false;
            this.dgvPinnedFB.AllowUserToDeleteRows = false;
            this.dgvPinnedFB.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPinnedFB.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn6,
            this.dataGridViewTextBoxColumn8,
            this.dataGridViewButtonColumn2,
            this.clmPinnedFB});
            this.dgvPinnedFB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPinnedFB.Location = new System.Drawing.Point(3, 16);
            this.dgvPinnedFB.Name = "dgvPinnedFB";
            this.dgvPinnedFB.Size = new System.Drawing.Size(674, 202);
            this.dgvPinnedFB.TabIndex = 2;
            this.dgvPinnedFB.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.btnReadWritePin_Click);
            // 
            // gbxAdvancedControls
            // 
            this.gbxAdvancedControls.Controls.Add(this.btnOpenTableLocation);
            this.gbxAdvancedControls.Controls.Add(this.lblTableLocation);
            this.gbxAdvancedControls.Controls.Add(this.tbxTableLocation);
            this.gbxAdvancedControls.Controls.Add(this.lblFrequency);
            this.gbxAdvancedControls.Controls.Add(this.tbxFrequency);
            this.gbxAdvancedControls.Controls.Add(this.lblVoltage);
            this.gbxAdvancedControls.Controls.Add(this.lblModel);
            this.gbxAdvancedControls.Controls.Add(this.lblSoftwareRev);
            this.gbxAdvancedControls.Controls.Add(this.tbxVoltage);
            this.gbxAdvancedControls.Controls.Add(this.tbxModel);
            this.gbxAdvancedControls.Controls.Add(this.tbxSoftwareRev);
            this.gbxAdvancedControls.Controls.Add(this.lblRating);
            this.gbxAdvancedControls.Controls.Add(this.cbxRating);
            this.gbxAdvancedControls.Controls.Add(this.btnLoad);
            this.gbxAdvancedControls.Controls.Add(this.btnWriteAll);
            this.gbxAdvancedControls.Controls.Add(this.btnReadAll);
            this.gbxAdvancedControls.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gbxAdvancedControls.Location = new System.Drawing.Point(0, 480);
            this.gbxAdvancedControls.Name = "gbxAdvancedControls";
            this.gbxAdvancedControls.Size = new System.Drawing.Size(694, 111);
            this.gbxAdvancedControls.TabIndex = 2;
            this.gbxAdvancedControls.TabStop = false;
            this.gbxAdvancedControls.Text = "Controls";
            // 
            // btnOpenTableLocation
            // 
            this.btnOpenTableLocation.Location = new System.Drawing.Point(543, 83);
            this.btnOpenTableLocation.Name = "btnOpenTableLocation";
            this.btnOpenTableLocation.Size = new System.Drawing.Size(60, 22);
            this.btnOpenTableLocation.TabIndex = 36;
            this.btnOpenTableLocation.Text = "Open";
            this.btnOpenTableLocation.UseVisualStyleBackColor = true;
            this.btnOpenTableLocation.Click += new System.EventHandler(this.btnOpenTableLocation_Click);
            // 
            // lblTableLocation
            // 
            this.lblTableLocation.AutoSize = true;
            this.lblTableLocation.Location = new System.Drawing.Point(128, 88);
            this.lblTableLocation.Name = "lblTableLocation";
            this.lblTableLocation.Size = new System.Drawing.Size(74, 13);
            this.lblTableLocation.TabIndex = 35;
            this.lblTableLocation.Text = "Current Table:";
            // 
            // tbxTableLocation
            // 
            this.tbxTableLocation.Location = new System.Drawing.Point(208, 85);
            this.tbxTableLocation.Name = "tbxTableLocation";
            this.tbxTableLocation.ReadOnly = true;
            this.tbxTableLocation.Size = new System.Drawing.Size(329, 20);
            this.tbxTableLocation.TabIndex = 34;
            this.tbxTableLocation.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblFrequency
            // 
            this.lblFrequency.AutoSize = true;
            this.lblFrequency.Location = new System.Drawing.Point(314, 29);
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.Size = new System.Drawing.Size(57, 13);
            this.lblFrequency.TabIndex = 32;
            this.lblFrequency.Text = "Frequency";
            // 
            // tbxFrequency
            // 
            this.tbxFrequency.Location = new System.Drawing.Point(317, 45);
            this.tbxFrequency.Name = "tbxFrequency";
            this.tbxFrequency.ReadOnly = true;
            this.tbxFrequency.Size = new System.Drawing.Size(61, 20);
            this.tbxFrequency.TabIndex = 31;
            this.tbxFrequency.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblVoltage
            // 
            this.lblVoltage.AutoSize = true;
            this.lblVoltage.Location = new System.Drawing.Point(253, 29);
            this.lblVoltage.Name = "lblVoltage";
            this.lblVoltage.Size = new System.Drawing.Size(43, 13);
            this.lblVoltage.TabIndex = 30;
            this.lblVoltage.Text = "Voltage";
            // 
            // lblModel
            // 
            this.lblModel.AutoSize = true;
            this.lblModel.Location = new System.Drawing.Point(191, 29);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(36, 13);
            this.lblModel.TabIndex = 29;
            this.lblModel.Text = "Model";
            // 
            // lblSoftwareRev
            // 
            this.lblSoftwareRev.AutoSize = true;
            this.lblSoftwareRev.Location = new System.Drawing.Point(128, 29);
            this.lblSoftwareRev.Name = "lblSoftwareRev";
            this.lblSoftwareRev.Size = new System.Drawing.Size(49, 13);
            this.lblSoftwareRev.TabIndex = 28;
            this.lblSoftwareRev.Text = "Software";
            // 
            // tbxVoltage
            // 
            this.tbxVoltage.Location = new System.Drawing.Point(256, 45);
            this.tbxVoltage.Name = "tbxVoltage";
            this.tbxVoltage.ReadOnly = true;
            this.tbxVoltage.Size = new System.Drawing.Size(55, 20);
            this.tbxVoltage.TabIndex = 27;
            this.tbxVoltage.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // tbxModel
            // 
            this.tbxModel.Location = new System.Drawing.Point(194, 45);
            this.tbxModel.Name = "tbxModel";
            this.tbxModel.ReadOnly = true;
            this.tbxModel.Size = new System.Drawing.Size(56, 20);
            this.tbxModel.TabIndex = 26;
            this.tbxModel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // tbxSoftwareRev
            // 
            this.tbxSoftwareRev.Location = new System.Drawing.Point(131, 45);
            this.tbxSoftwareRev.Name = "tbxSoftwareRev";
            this.tbxSoftwareRev.ReadOnly = true;
            this.tbxSoftwareRev.Size = new System.Drawing.Size(57, 20);
            this.tbxSoftwareRev.TabIndex = 25;
            this.tbxSoftwareRev.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblRating
            // 
            this.lblRating.AutoSize = true;
            this.lblRating.Location = new System.Drawing.Point(381, 29);
            this.lblRating.Name = "lblRating";
            this.lblRating.Size = new System.Drawing.Size(104, 13);
            this.lblRating.TabIndex = 24;
            this.lblRating.Text = "Rating (Horsepower)";
            // 
            // cbxRating
            // 
            this.cbxRating.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRating.FormattingEnabled = true;
            this.cbxRating.Location = new System.Drawing.Point(384, 45);
            this.cbxRating.Name = "cbxRating";
            this.cbxRating.Size = new System.Drawing.Size(153, 21);
            this.cbxRating.TabIndex = 23;
            this.cbxRating.MouseEnter += new System.EventHandler(this.cbxLoadParameterTable_MouseEnter);
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(543, 38);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(60, 35);
            this.btnLoad.TabIndex = 22;
            this.btnLoad.Text = "Load Table";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnWriteAll
            // 
            this.btnWriteAll.Location = new System.Drawing.Point(10, 58);
            this.btnWriteAll.Name = "btnWriteAll";
            this.btnWriteAll.Size = new System.Drawing.Size(105, 23);
            this.btnWriteAll.TabIndex = 21;
            this.btnWriteAll.Text = "Write All";
            this.btnWriteAll.UseVisualStyleBackColor = true;
            this.btnWriteAll.Click += new System.EventHandler(this.btnWriteAll_Click);
            // 
            // btnReadAll
            // 
            this.btnReadAll.Location = new System.Drawing.Point(10, 29);
            this.btnReadAll.Name = "btnReadAll";
            this.btnReadAll.Size = new System.Drawing.Size(105, 23);
            this.btnReadAll.TabIndex = 20;
            this.btnReadAll.Text = "Read All";
            this.btnReadAll.UseVisualStyleBackColor = true;
            this.btnReadAll.Click += new System.EventHandler(this.btnReadAll_Click);
            // 
            // bwRefresher
            // 
            this.bwRefresher.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwRefresher_DoWork);
            this.bwRefresher.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwRefresher_RunWorkerCompleted);
            // 
            // clmName
            // 
            this.clmName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmName.HeaderText = "Name";
            this.clmName.Name = "clmName";
            this.clmName.ReadOnly = true;
            this.clmName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // clmAddress
            // 
            this.clmAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.clmAddress.HeaderText = "Address";
            this.clmAddress.Name = "clmAddress";
            this.clmAddress.ReadOnly = true;
            this.clmAddress.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmAddress.Width = 70;
            // 
            // clmRequested
            // 
            this.clmRequested.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.clmRequested.HeaderText = "Requested";
            this.clmRequested.Name = "clmRequested";
            this.clmRequested.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmRequested.Width = 84;
            // 
            // clmValue
            // 
            this.clmValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.clmValue.HeaderText = "Value";
            this.clmValue.Name = "clmValue";
            this.clmValue.ReadOnly = true;
            this.clmValue.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmValue.Width = 59;
            // 
            // clmReadButtons
            // 
            this.clmReadButtons.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.clmReadButtons.HeaderText = "";
            this.clmReadButtons.Name = "clmReadButtons";
            this.clmReadButtons.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmReadButtons.Text = "read";
            this.clmReadButtons.Width = 5;
            // 
            // clmWriteButtons
            // 
            this.clmWriteButtons.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.clmWriteButtons.HeaderText = "";
            this.clmWriteButtons.Name = "clmWriteButtons";
            this.clmWriteButtons.ReadOnly = true;
            this.clmWriteButtons.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmWriteButtons.Width = 5;
            // 
            // clmSPPinned
            // 
            this.clmSPPinned.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.clmSPPinned.FalseValue = "0";
            this.clmSPPinned.HeaderText = "Pin";
            this.clmSPPinned.Name = "clmSPPinned";
            this.clmSPPinned.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmSPPinned.ToolTipText = "Pin setpoint";
            this.clmSPPinned.TrueValue = "1";
            this.clmSPPinned.Width = 28;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.HeaderText = "Name";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Address";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.HeaderText = "Value";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewButtonColumn1
            // 
            this.dataGridViewButtonColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.dataGridViewButtonColumn1.HeaderText = "";
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            this.dataGridViewButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewButtonColumn1.Text = "read";
            this.dataGridViewButtonColumn1.Width = 5;
            // 
            // clmFBPinned
            // 
            this.clmFBPinned.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.clmFBPinned.FalseValue = "0";
            this.clmFBPinned.HeaderText = "Pin";
            this.clmFBPinned.Name = "clmFBPinned";
            this.clmFBPinned.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmFBPinned.TrueValue = "1";
            this.clmFBPinned.Width = 28;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn9.HeaderText = "Name";
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.ReadOnly = true;
            this.dataGridViewTextBoxColumn9.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn10.HeaderText = "Address";
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.ReadOnly = true;
            this.dataGridViewTextBoxColumn10.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn10.Width = 70;
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn11.HeaderText = "Requested";
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            this.dataGridViewTextBoxColumn11.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn11.Width = 84;
            // 
            // dataGridViewTextBoxColumn12
            // 
            this.dataGridViewTextBoxColumn12.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn12.HeaderText = "Value";
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.ReadOnly = true;
            this.dataGridViewTextBoxColumn12.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn12.Width = 59;
            // 
            // dataGridViewButtonColumn3
            // 
            this.dataGridViewButtonColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.dataGridViewButtonColumn3.HeaderText = "";
            this.dataGridViewButtonColumn3.Name = "dataGridViewButtonColumn3";
            this.dataGridViewButtonColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewButtonColumn3.Text = "read";
            this.dataGridViewButtonColumn3.Width = 5;
            // 
            // dataGridViewButtonColumn4
            // 
            this.dataGridViewButtonColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.dataGridViewButtonColumn4.HeaderText = "";
            this.dataGridViewButtonColumn4.Name = "dataGridViewButtonColumn4";
            this.dataGridViewButtonColumn4.ReadOnly = true;
            this.dataGridViewButtonColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewButtonColumn4.Width = 5;
            // 
            // clmPinnedSP
            // 
            this.clmPinnedSP.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.clmPinnedSP.FalseValue = "0";
            this.clmPinnedSP.HeaderText = "Pin";
            this.clmPinnedSP.Name = "clmPinnedSP";
            this.clmPinnedSP.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmPinnedSP.TrueValue = "1";
            this.clmPinnedSP.Width = 28;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn5.HeaderText = "Name";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn6.HeaderText = "Address";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            this.dataGridViewTextBoxColumn6.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn6.Width = 70;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn8.HeaderText = "Value";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.ReadOnly = true;
            this.dataGridViewTextBoxColumn8.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn8.Width = 59;
            // 
            // dataGridViewButtonColumn2
            // 
            this.dataGridViewButtonColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.dataGridViewButtonColumn2.HeaderText = "";
            this.dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            this.dataGridViewButtonColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewButtonColumn2.Text = "read";
            this.dataGridViewButtonColumn2.Width = 5;
            // 
            // clmPinnedFB
            // 
            this.clmPinnedFB.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.clmPinnedFB.FalseValue = "0";
            this.clmPinnedFB.HeaderText = "Pin";
            this.clmPinnedFB.Name = "clmPinnedFB";
            this.clmPinnedFB.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmPinnedFB.TrueValue = "1";
            this.clmPinnedFB.Width = 28;
            // 
            // Advanced
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(694, 591);
            this.Controls.Add(this.tclAdvanced);
            this.Controls.Add(this.gbxAdvancedControls);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(710, 150);
            this.Name = "Advanced";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced";
            ((System.ComponentModel.ISupportInitialize)(this.dgvSetpoints)).EndInit();
            this.tclAdvanced.ResumeLayout(false);
            this.tpgSetpoints.ResumeLayout(false);
            this.tpgFeedbacks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFeedbacks)).EndInit();
            this.tpgPinned.ResumeLayout(false);
            this.spcPinned.Panel1.ResumeLayout(false);
            this.spcPinned.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spcPinned)).EndInit();
            this.spcPinned.ResumeLayout(false);
            this.gbxPinnedSetpoints.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPinnedSP)).EndInit();
            this.gbxPinnedFeedbacks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPinnedFB)).EndInit();
            this.gbxAdvancedControls.ResumeLayout(false);
            this.gbxAdvancedControls.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgvSetpoints;
        private System.Windows.Forms.TabControl tclAdvanced;
        private System.Windows.Forms.TabPage tpgSetpoints;
        private System.Windows.Forms.TabPage tpgFeedbacks;
        private System.Windows.Forms.GroupBox gbxAdvancedControls;
        private System.Windows.Forms.Button btnReadAll;
        private System.ComponentModel.BackgroundWorker bwRefresher;
        private System.Windows.Forms.DataGridView dgvFeedbacks;
        private System.Windows.Forms.TabPage tpgPinned;
        private System.Windows.Forms.GroupBox gbxPinnedFeedbacks;
        private System.Windows.Forms.GroupBox gbxPinnedSetpoints;
        private System.Windows.Forms.DataGridView dgvPinnedFB;
        private System.Windows.Forms.DataGridView dgvPinnedSP;
        private System.Windows.Forms.Label lblRating;
        private System.Windows.Forms.ComboBox cbxRating;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Button btnWriteAll;
        private System.Windows.Forms.Label lblFrequency;
        private System.Windows.Forms.TextBox tbxFrequency;
        private System.Windows.Forms.Label lblVoltage;
        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.Label lblSoftwareRev;
        private System.Windows.Forms.TextBox tbxVoltage;
        private System.Windows.Forms.TextBox tbxModel;
        private System.Windows.Forms.TextBox tbxSoftwareRev;
        private System.Windows.Forms.SplitContainer spcPinned;
        private System.Windows.Forms.Button btnOpenTableLocation;
        private System.Windows.Forms.Label lblTableLocation;
        private System.Windows.Forms.TextBox tbxTableLocation;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmName;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmRequested;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmValue;
        private System.Windows.Forms.DataGridViewButtonColumn clmReadButtons;
        private System.Windows.Forms.DataGridViewButtonColumn clmWriteButtons;
        private System.Windows.Forms.DataGridViewCheckBoxColumn clmSPPinned;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn clmFBPinned;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn3;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn4;
        private System.Windows.Forms.DataGridViewCheckBoxColumn clmPinnedSP;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn2;
        private System.Windows.Forms.DataGridViewCheckBoxColumn clmPinnedFB;
    }
}
