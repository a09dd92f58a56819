namespace AC6000
{
    partial class AC6000_Reflash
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AC6000_Reflash));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupStatus = new System.Windows.Forms.GroupBox();
            this.lblpercentcomplete = new System.Windows.Forms.Label();
            this.labelDownload = new System.Windows.Forms.Label();
            this.progressBarReflash = new System.Windows.Forms.ProgressBar();
            this.txtConsole = new System.Windows.Forms.RichTextBox();
            this.groupNetworkConfig = new System.Windows.Forms.GroupBox();
            this.btn_Go = new System.Windows.Forms.Button();
            this.maskedSubnetMask = new System.Windows.Forms.MaskedTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.maskedTextIPAddress = new System.Windows.Forms.MaskedTextBox();
            this.labelIPAddress = new System.Windows.Forms.Label();
            this.grpBoxReflashControl = new System.Windows.Forms.GroupBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonReflash = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.grpBoxController = new System.Windows.Forms.GroupBox();
            this.lbl_mpfs_system = new System.Windows.Forms.Label();
            this.lbl_mpfs_hexfile = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.chk_mpfs = new System.Windows.Forms.CheckBox();
            this.lblMpfs = new System.Windows.Forms.Label();
            this.chk_Boost = new System.Windows.Forms.CheckBox();
            this.chk_FPC = new System.Windows.Forms.CheckBox();
            this.chk_Monitor4 = new System.Windows.Forms.CheckBox();
            this.lbl_fpc_system = new System.Windows.Forms.Label();
            this.lbl_bms4_system = new System.Windows.Forms.Label();
            this.lbl_boost_system = new System.Windows.Forms.Label();
            this.lbl_boost_hexfile = new System.Windows.Forms.Label();
            this.lbl_bms1_system = new System.Windows.Forms.Label();
            this.lblBoost = new System.Windows.Forms.Label();
            this.lbl_bms3_system = new System.Windows.Forms.Label();
            this.lbl_bms2_system = new System.Windows.Forms.Label();
            this.lbl_bms_system = new System.Windows.Forms.Label();
            this.lbl_ui_system = new System.Windows.Forms.Label();
            this.lbl_sysctrl_system = new System.Windows.Forms.Label();
            this.lbl_fpc_hexfile = new System.Windows.Forms.Label();
            this.lbl_bms4_hexfile = new System.Windows.Forms.Label();
            this.lblBMSMonitor4 = new System.Windows.Forms.Label();
            this.lblBMSMonitor3 = new System.Windows.Forms.Label();
            this.lblBMSMonitor2 = new System.Windows.Forms.Label();
            this.lbl_bms1_hexfile = new System.Windows.Forms.Label();
            this.lbl_bms3_hexfile = new System.Windows.Forms.Label();
            this.lbl_bms2_hexfile = new System.Windows.Forms.Label();
            this.lbl_bms_hexfile = new System.Windows.Forms.Label();
            this.lbl_ui_hexfile = new System.Windows.Forms.Label();
            this.lbl_sysctrl_hexfile = new System.Windows.Forms.Label();
            this.chk_Monitor3 = new System.Windows.Forms.CheckBox();
            this.lblFPC = new System.Windows.Forms.Label();
            this.lblBMSMonitor1 = new System.Windows.Forms.Label();
            this.lblBMSControl = new System.Windows.Forms.Label();
            this.lblUI = new System.Windows.Forms.Label();
            this.lblSystemControl = new System.Windows.Forms.Label();
            this.chk_Monitor2 = new System.Windows.Forms.CheckBox();
            this.chk_Monitor1 = new System.Windows.Forms.CheckBox();
            this.chk_BMSControl = new System.Windows.Forms.CheckBox();
            this.chk_UI = new System.Windows.Forms.CheckBox();
            this.chk_SystemControl = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.grpLoginCredentials = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.label2 = new System.Windows.Forms.Label();
            this.maskedUsername = new System.Windows.Forms.MaskedTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.maskedPassword = new System.Windows.Forms.MaskedTextBox();
            this.rdb_English = new System.Windows.Forms.RadioButton();
            this.rdb_German = new System.Windows.Forms.RadioButton();
            this.menuStrip1.SuspendLayout();
            this.groupStatus.SuspendLayout();
            this.groupNetworkConfig.SuspendLayout();
            this.grpBoxReflashControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.grpBoxController.SuspendLayout();
            this.grpLoginCredentials.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(485, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(93, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // groupStatus
            // 
            this.groupStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupStatus.Controls.Add(this.lblpercentcomplete);
            this.groupStatus.Controls.Add(this.labelDownload);
            this.groupStatus.Controls.Add(this.progressBarReflash);
            this.groupStatus.Controls.Add(this.txtConsole);
            this.groupStatus.Location = new System.Drawing.Point(12, 409);
            this.groupStatus.Name = "groupStatus";
            this.groupStatus.Size = new System.Drawing.Size(461, 171);
            this.groupStatus.TabIndex = 3;
            this.groupStatus.TabStop = false;
            this.groupStatus.Text = "Status";
            // 
            // lblpercentcomplete
            // 
            this.lblpercentcomplete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblpercentcomplete.AutoSize = true;
            this.lblpercentcomplete.Location = new System.Drawing.Point(401, 24);
            this.lblpercentcomplete.Name = "lblpercentcomplete";
            this.lblpercentcomplete.Size = new System.Drawing.Size(21, 13);
            this.lblpercentcomplete.TabIndex = 9;
            this.lblpercentcomplete.Text = "0%";
            // 
            // labelDownload
            // 
            this.labelDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDownload.AutoSize = true;
            this.labelDownload.Location = new System.Drawing.Point(351, 24);
            this.labelDownload.Name = "labelDownload";
            this.labelDownload.Size = new System.Drawing.Size(47, 13);
            this.labelDownload.TabIndex = 8;
            this.labelDownload.Text = "Percent:";
            // 
            // progressBarReflash
            // 
            this.progressBarReflash.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarReflash.Location = new System.Drawing.Point(7, 18);
            this.progressBarReflash.Name = "progressBarReflash";
            this.progressBarReflash.Size = new System.Drawing.Size(338, 23);
            this.progressBarReflash.TabIndex = 1;
            // 
            // txtConsole
            // 
            this.txtConsole.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConsole.BackColor = System.Drawing.SystemColors.Window;
            this.txtConsole.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.txtConsole.Location = new System.Drawing.Point(8, 47);
            this.txtConsole.Name = "txtConsole";
            this.txtConsole.ReadOnly = true;
            this.txtConsole.Size = new System.Drawing.Size(448, 114);
            this.txtConsole.TabIndex = 0;
            this.txtConsole.Text = "";
            // 
            // groupNetworkConfig
            // 
            this.groupNetworkConfig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupNetworkConfig.Controls.Add(this.btn_Go);
            this.groupNetworkConfig.Controls.Add(this.maskedSubnetMask);
            this.groupNetworkConfig.Controls.Add(this.label1);
            this.groupNetworkConfig.Controls.Add(this.maskedTextIPAddress);
            this.groupNetworkConfig.Controls.Add(this.labelIPAddress);
            this.groupNetworkConfig.Location = new System.Drawing.Point(200, 22);
            this.groupNetworkConfig.Name = "groupNetworkConfig";
            this.groupNetworkConfig.Size = new System.Drawing.Size(273, 69);
            this.groupNetworkConfig.TabIndex = 4;
            this.groupNetworkConfig.TabStop = false;
            this.groupNetworkConfig.Text = "Network Configuration";
            // 
            // btn_Go
            // 
            this.btn_Go.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.btn_Go.Location = new System.Drawing.Point(199, 19);
            this.btn_Go.Name = "btn_Go";
            this.btn_Go.Size = new System.Drawing.Size(51, 22);
            this.btn_Go.TabIndex = 47;
            this.btn_Go.Text = "Go";
            this.btn_Go.UseVisualStyleBackColor = true;
            this.btn_Go.Click += new System.EventHandler(this.btn_Go_Click);
            // 
            // maskedSubnetMask
            // 
            this.maskedSubnetMask.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.maskedSubnetMask.Location = new System.Drawing.Point(93, 45);
            this.maskedSubnetMask.Name = "maskedSubnetMask";
            this.maskedSubnetMask.Size = new System.Drawing.Size(100, 20);
            this.maskedSubnetMask.TabIndex = 4;
            this.maskedSubnetMask.Text = "255.255.255.0";
            this.maskedSubnetMask.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Subnet Mask:";
            this.label1.Visible = false;
            // 
            // maskedTextIPAddress
            // 
            this.maskedTextIPAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.maskedTextIPAddress.Location = new System.Drawing.Point(93, 19);
            this.maskedTextIPAddress.Name = "maskedTextIPAddress";
            this.maskedTextIPAddress.Size = new System.Drawing.Size(100, 20);
            this.maskedTextIPAddress.TabIndex = 2;
            // 
            // labelIPAddress
            // 
            this.labelIPAddress.AutoSize = true;
            this.labelIPAddress.Location = new System.Drawing.Point(6, 22);
            this.labelIPAddress.Name = "labelIPAddress";
            this.labelIPAddress.Size = new System.Drawing.Size(61, 13);
            this.labelIPAddress.TabIndex = 0;
            this.labelIPAddress.Text = "IP Address:";
            // 
            // grpBoxReflashControl
            // 
            this.grpBoxReflashControl.Controls.Add(this.buttonCancel);
            this.grpBoxReflashControl.Controls.Add(this.buttonReflash);
            this.grpBoxReflashControl.Enabled = false;
            this.grpBoxReflashControl.Location = new System.Drawing.Point(12, 347);
            this.grpBoxReflashControl.Name = "grpBoxReflashControl";
            this.grpBoxReflashControl.Size = new System.Drawing.Size(182, 56);
            this.grpBoxReflashControl.TabIndex = 5;
            this.grpBoxReflashControl.TabStop = false;
            this.grpBoxReflashControl.Text = "Reflash Control";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Enabled = false;
            this.buttonCancel.Location = new System.Drawing.Point(88, 27);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonReflash
            // 
            this.buttonReflash.Location = new System.Drawing.Point(7, 27);
            this.buttonReflash.Name = "buttonReflash";
            this.buttonReflash.Size = new System.Drawing.Size(75, 23);
            this.buttonReflash.TabIndex = 0;
            this.buttonReflash.Text = "Reflash";
            this.buttonReflash.UseVisualStyleBackColor = true;
            this.buttonReflash.Click += new System.EventHandler(this.buttonReflash_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::AC6000.Properties.Resources.BRAVEREX_Logo;
            this.pictureBox1.Location = new System.Drawing.Point(47, 19);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(88, 70);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // grpBoxController
            // 
            this.grpBoxController.Controls.Add(this.lbl_mpfs_system);
            this.grpBoxController.Controls.Add(this.lbl_mpfs_hexfile);
            this.grpBoxController.Controls.Add(this.btnClear);
            this.grpBoxController.Controls.Add(this.chk_mpfs);
            this.grpBoxController.Controls.Add(this.lblMpfs);
            this.grpBoxController.Controls.Add(this.chk_Boost);
            this.grpBoxController.Controls.Add(this.chk_FPC);
            this.grpBoxController.Controls.Add(this.chk_Monitor4);
            this.grpBoxController.Controls.Add(this.lbl_fpc_system);
            this.grpBoxController.Controls.Add(this.lbl_bms4_system);
            this.grpBoxController.Controls.Add(this.lbl_boost_system);
            this.grpBoxController.Controls.Add(this.lbl_boost_hexfile);
            this.grpBoxController.Controls.Add(this.lbl_bms1_system);
            this.grpBoxController.Controls.Add(this.lblBoost);
            this.grpBoxController.Controls.Add(this.lbl_bms3_system);
            this.grpBoxController.Controls.Add(this.lbl_bms2_system);
            this.grpBoxController.Controls.Add(this.lbl_bms_system);
            this.grpBoxController.Controls.Add(this.lbl_ui_system);
            this.grpBoxController.Controls.Add(this.lbl_sysctrl_system);
            this.grpBoxController.Controls.Add(this.lbl_fpc_hexfile);
            this.grpBoxController.Controls.Add(this.lbl_bms4_hexfile);
            this.grpBoxController.Controls.Add(this.lblBMSMonitor4);
            this.grpBoxController.Controls.Add(this.lblBMSMonitor3);
            this.grpBoxController.Controls.Add(this.lblBMSMonitor2);
            this.grpBoxController.Controls.Add(this.lbl_bms1_hexfile);
            this.grpBoxController.Controls.Add(this.lbl_bms3_hexfile);
            this.grpBoxController.Controls.Add(this.lbl_bms2_hexfile);
            this.grpBoxController.Controls.Add(this.lbl_bms_hexfile);
            this.grpBoxController.Controls.Add(this.lbl_ui_hexfile);
            this.grpBoxController.Controls.Add(this.lbl_sysctrl_hexfile);
            this.grpBoxController.Controls.Add(this.chk_Monitor3);
            this.grpBoxController.Controls.Add(this.lblFPC);
            this.grpBoxController.Controls.Add(this.lblBMSMonitor1);
            this.grpBoxController.Controls.Add(this.lblBMSControl);
            this.grpBoxController.Controls.Add(this.lblUI);
            this.grpBoxController.Controls.Add(this.lblSystemControl);
            this.grpBoxController.Controls.Add(this.chk_Monitor2);
            this.grpBoxController.Controls.Add(this.chk_Monitor1);
            this.grpBoxController.Controls.Add(this.chk_BMSControl);
            this.grpBoxController.Controls.Add(this.chk_UI);
            this.grpBoxController.Controls.Add(this.chk_SystemControl);
            this.grpBoxController.Controls.Add(this.label6);
            this.grpBoxController.Controls.Add(this.label5);
            this.grpBoxController.Controls.Add(this.label4);
            this.grpBoxController.Location = new System.Drawing.Point(12, 99);
            this.grpBoxController.Name = "grpBoxController";
            this.grpBoxController.Size = new System.Drawing.Size(461, 243);
            this.grpBoxController.TabIndex = 7;
            this.grpBoxController.TabStop = false;
            // 
            // lbl_mpfs_system
            // 
            this.lbl_mpfs_system.AutoSize = true;
            this.lbl_mpfs_system.Location = new System.Drawing.Point(347, 215);
            this.lbl_mpfs_system.Name = "lbl_mpfs_system";
            this.lbl_mpfs_system.Size = new System.Drawing.Size(0, 13);
            this.lbl_mpfs_system.TabIndex = 43;
            // 
            // lbl_mpfs_hexfile
            // 
            this.lbl_mpfs_hexfile.AutoSize = true;
            this.lbl_mpfs_hexfile.Location = new System.Drawing.Point(224, 215);
            this.lbl_mpfs_hexfile.Name = "lbl_mpfs_hexfile";
            this.lbl_mpfs_hexfile.Size = new System.Drawing.Size(0, 13);
            this.lbl_mpfs_hexfile.TabIndex = 42;
            // 
            // btnClear
            // 
            this.btnClear.Enabled = false;
            this.btnClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnClear.Location = new System.Drawing.Point(88, 10);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(51, 22);
            this.btnClear.TabIndex = 1;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // chk_mpfs
            // 
            this.chk_mpfs.AutoSize = true;
            this.chk_mpfs.Enabled = false;
            this.chk_mpfs.Location = new System.Drawing.Point(105, 215);
            this.chk_mpfs.Name = "chk_mpfs";
            this.chk_mpfs.Size = new System.Drawing.Size(15, 14);
            this.chk_mpfs.TabIndex = 41;
            this.chk_mpfs.UseVisualStyleBackColor = true;
            this.chk_mpfs.CheckedChanged += new System.EventHandler(this.chk_UI_CheckedChanged);
            // 
            // lblMpfs
            // 
            this.lblMpfs.AutoSize = true;
            this.lblMpfs.Location = new System.Drawing.Point(6, 215);
            this.lblMpfs.Name = "lblMpfs";
            this.lblMpfs.Size = new System.Drawing.Size(30, 13);
            this.lblMpfs.TabIndex = 40;
            this.lblMpfs.Text = "Mpfs";
            // 
            // chk_Boost
            // 
            this.chk_Boost.AutoSize = true;
            this.chk_Boost.Enabled = false;
            this.chk_Boost.Location = new System.Drawing.Point(105, 94);
            this.chk_Boost.Name = "chk_Boost";
            this.chk_Boost.Size = new System.Drawing.Size(15, 14);
            this.chk_Boost.TabIndex = 17;
            this.chk_Boost.UseVisualStyleBackColor = true;
            this.chk_Boost.CheckedChanged += new System.EventHandler(this.chk_UI_CheckedChanged);
            // 
            // chk_FPC
            // 
            this.chk_FPC.AutoSize = true;
            this.chk_FPC.Enabled = false;
            this.chk_FPC.Location = new System.Drawing.Point(105, 54);
            this.chk_FPC.Name = "chk_FPC";
            this.chk_FPC.Size = new System.Drawing.Size(15, 14);
            this.chk_FPC.TabIndex = 9;
            this.chk_FPC.UseVisualStyleBackColor = true;
            this.chk_FPC.CheckedChanged += new System.EventHandler(this.chk_UI_CheckedChanged);
            // 
            // chk_Monitor4
            // 
            this.chk_Monitor4.AutoSize = true;
            this.chk_Monitor4.Enabled = false;
            this.chk_Monitor4.Location = new System.Drawing.Point(105, 195);
            this.chk_Monitor4.Name = "chk_Monitor4";
            this.chk_Monitor4.Size = new System.Drawing.Size(15, 14);
            this.chk_Monitor4.TabIndex = 37;
            this.chk_Monitor4.UseVisualStyleBackColor = true;
            this.chk_Monitor4.CheckedChanged += new System.EventHandler(this.chk_UI_CheckedChanged);
            // 
            // lbl_fpc_system
            // 
            this.lbl_fpc_system.AutoSize = true;
            this.lbl_fpc_system.Location = new System.Drawing.Point(347, 54);
            this.lbl_fpc_system.Name = "lbl_fpc_system";
            this.lbl_fpc_system.Size = new System.Drawing.Size(0, 13);
            this.lbl_fpc_system.TabIndex = 11;
            // 
            // lbl_bms4_system
            // 
            this.lbl_bms4_system.AutoSize = true;
            this.lbl_bms4_system.Location = new System.Drawing.Point(347, 195);
            this.lbl_bms4_system.Name = "lbl_bms4_system";
            this.lbl_bms4_system.Size = new System.Drawing.Size(0, 13);
            this.lbl_bms4_system.TabIndex = 39;
            // 
            // lbl_boost_system
            // 
            this.lbl_boost_system.AutoSize = true;
            this.lbl_boost_system.Location = new System.Drawing.Point(347, 94);
            this.lbl_boost_system.Name = "lbl_boost_system";
            this.lbl_boost_system.Size = new System.Drawing.Size(0, 13);
            this.lbl_boost_system.TabIndex = 19;
            // 
            // lbl_boost_hexfile
            // 
            this.lbl_boost_hexfile.AutoSize = true;
            this.lbl_boost_hexfile.Location = new System.Drawing.Point(224, 94);
            this.lbl_boost_hexfile.Name = "lbl_boost_hexfile";
            this.lbl_boost_hexfile.Size = new System.Drawing.Size(0, 13);
            this.lbl_boost_hexfile.TabIndex = 18;
            // 
            // lbl_bms1_system
            // 
            this.lbl_bms1_system.AutoSize = true;
            this.lbl_bms1_system.Location = new System.Drawing.Point(347, 135);
            this.lbl_bms1_system.Name = "lbl_bms1_system";
            this.lbl_bms1_system.Size = new System.Drawing.Size(0, 13);
            this.lbl_bms1_system.TabIndex = 27;
            // 
            // lblBoost
            // 
            this.lblBoost.AutoSize = true;
            this.lblBoost.Location = new System.Drawing.Point(6, 94);
            this.lblBoost.Name = "lblBoost";
            this.lblBoost.Size = new System.Drawing.Size(34, 13);
            this.lblBoost.TabIndex = 16;
            this.lblBoost.Text = "Boost";
            // 
            // lbl_bms3_system
            // 
            this.lbl_bms3_system.AutoSize = true;
            this.lbl_bms3_system.Location = new System.Drawing.Point(347, 175);
            this.lbl_bms3_system.Name = "lbl_bms3_system";
            this.lbl_bms3_system.Size = new System.Drawing.Size(0, 13);
            this.lbl_bms3_system.TabIndex = 35;
            // 
            // lbl_bms2_system
            // 
            this.lbl_bms2_system.AutoSize = true;
            this.lbl_bms2_system.Location = new System.Drawing.Point(347, 155);
            this.lbl_bms2_system.Name = "lbl_bms2_system";
            this.lbl_bms2_system.Size = new System.Drawing.Size(0, 13);
            this.lbl_bms2_system.TabIndex = 31;
            // 
            // lbl_bms_system
            // 
            this.lbl_bms_system.AutoSize = true;
            this.lbl_bms_system.Location = new System.Drawing.Point(347, 115);
            this.lbl_bms_system.Name = "lbl_bms_system";
            this.lbl_bms_system.Size = new System.Drawing.Size(0, 13);
            this.lbl_bms_system.TabIndex = 23;
            // 
            // lbl_ui_system
            // 
            this.lbl_ui_system.AutoSize = true;
            this.lbl_ui_system.Location = new System.Drawing.Point(347, 35);
            this.lbl_ui_system.Name = "lbl_ui_system";
            this.lbl_ui_system.Size = new System.Drawing.Size(0, 13);
            this.lbl_ui_system.TabIndex = 7;
            // 
            // lbl_sysctrl_system
            // 
            this.lbl_sysctrl_system.AutoSize = true;
            this.lbl_sysctrl_system.Location = new System.Drawing.Point(347, 74);
            this.lbl_sysctrl_system.Name = "lbl_sysctrl_system";
            this.lbl_sysctrl_system.Size = new System.Drawing.Size(0, 13);
            this.lbl_sysctrl_system.TabIndex = 15;
            // 
            // lbl_fpc_hexfile
            // 
            this.lbl_fpc_hexfile.AutoSize = true;
            this.lbl_fpc_hexfile.Location = new System.Drawing.Point(224, 54);
            this.lbl_fpc_hexfile.Name = "lbl_fpc_hexfile";
            this.lbl_fpc_hexfile.Size = new System.Drawing.Size(0, 13);
            this.lbl_fpc_hexfile.TabIndex = 10;
            // 
            // lbl_bms4_hexfile
            // 
            this.lbl_bms4_hexfile.AutoSize = true;
            this.lbl_bms4_hexfile.Location = new System.Drawing.Point(224, 195);
            this.lbl_bms4_hexfile.Name = "lbl_bms4_hexfile";
            this.lbl_bms4_hexfile.Size = new System.Drawing.Size(0, 13);
            this.lbl_bms4_hexfile.TabIndex = 38;
            // 
            // lblBMSMonitor4
            // 
            this.lblBMSMonitor4.AutoSize = true;
            this.lblBMSMonitor4.Location = new System.Drawing.Point(6, 195);
            this.lblBMSMonitor4.Name = "lblBMSMonitor4";
            this.lblBMSMonitor4.Size = new System.Drawing.Size(83, 13);
            this.lblBMSMonitor4.TabIndex = 36;
            this.lblBMSMonitor4.Text = "BMS Monitor - 4";
            // 
            // lblBMSMonitor3
            // 
            this.lblBMSMonitor3.AutoSize = true;
            this.lblBMSMonitor3.Location = new System.Drawing.Point(6, 175);
            this.lblBMSMonitor3.Name = "lblBMSMonitor3";
            this.lblBMSMonitor3.Size = new System.Drawing.Size(83, 13);
            this.lblBMSMonitor3.TabIndex = 32;
            this.lblBMSMonitor3.Text = "BMS Monitor - 3";
            // 
            // lblBMSMonitor2
            // 
            this.lblBMSMonitor2.AutoSize = true;
            this.lblBMSMonitor2.Location = new System.Drawing.Point(6, 155);
            this.lblBMSMonitor2.Name = "lblBMSMonitor2";
            this.lblBMSMonitor2.Size = new System.Drawing.Size(83, 13);
            this.lblBMSMonitor2.TabIndex = 28;
            this.lblBMSMonitor2.Text = "BMS Monitor - 2";
            // 
            // lbl_bms1_hexfile
            // 
            this.lbl_bms1_hexfile.AutoSize = true;
            this.lbl_bms1_hexfile.Location = new System.Drawing.Point(224, 135);
            this.lbl_bms1_hexfile.Name = "lbl_bms1_hexfile";
            this.lbl_bms1_hexfile.Size = new System.Drawing.Size(0, 13);
            this.lbl_bms1_hexfile.TabIndex = 26;
            // 
            // lbl_bms3_hexfile
            // 
            this.lbl_bms3_hexfile.AutoSize = true;
            this.lbl_bms3_hexfile.Location = new System.Drawing.Point(224, 175);
            this.lbl_bms3_hexfile.Name = "lbl_bms3_hexfile";
            this.lbl_bms3_hexfile.Size = new System.Drawing.Size(0, 13);
            this.lbl_bms3_hexfile.TabIndex = 34;
            // 
            // lbl_bms2_hexfile
            // 
            this.lbl_bms2_hexfile.AutoSize = true;
            this.lbl_bms2_hexfile.Location = new System.Drawing.Point(224, 155);
            this.lbl_bms2_hexfile.Name = "lbl_bms2_hexfile";
            this.lbl_bms2_hexfile.Size = new System.Drawing.Size(0, 13);
            this.lbl_bms2_hexfile.TabIndex = 30;
            // 
            // lbl_bms_hexfile
            // 
            this.lbl_bms_hexfile.AutoSize = true;
            this.lbl_bms_hexfile.Location = new System.Drawing.Point(224, 115);
            this.lbl_bms_hexfile.Name = "lbl_bms_hexfile";
            this.lbl_bms_hexfile.Size = new System.Drawing.Size(0, 13);
            this.lbl_bms_hexfile.TabIndex = 22;
            // 
            // lbl_ui_hexfile
            // 
            this.lbl_ui_hexfile.AutoSize = true;
            this.lbl_ui_hexfile.Location = new System.Drawing.Point(224, 35);
            this.lbl_ui_hexfile.Name = "lbl_ui_hexfile";
            this.lbl_ui_hexfile.Size = new System.Drawing.Size(0, 13);
            this.lbl_ui_hexfile.TabIndex = 6;
            // 
            // lbl_sysctrl_hexfile
            // 
            this.lbl_sysctrl_hexfile.AutoSize = true;
            this.lbl_sysctrl_hexfile.Location = new System.Drawing.Point(224, 74);
            this.lbl_sysctrl_hexfile.Name = "lbl_sysctrl_hexfile";
            this.lbl_sysctrl_hexfile.Size = new System.Drawing.Size(0, 13);
            this.lbl_sysctrl_hexfile.TabIndex = 14;
            // 
            // chk_Monitor3
            // 
            this.chk_Monitor3.AutoSize = true;
            this.chk_Monitor3.Enabled = false;
            this.chk_Monitor3.Location = new System.Drawing.Point(105, 175);
            this.chk_Monitor3.Name = "chk_Monitor3";
            this.chk_Monitor3.Size = new System.Drawing.Size(15, 14);
            this.chk_Monitor3.TabIndex = 33;
            this.chk_Monitor3.UseVisualStyleBackColor = true;
            this.chk_Monitor3.CheckedChanged += new System.EventHandler(this.chk_UI_CheckedChanged);
            // 
            // lblFPC
            // 
            this.lblFPC.AutoSize = true;
            this.lblFPC.Location = new System.Drawing.Point(6, 54);
            this.lblFPC.Name = "lblFPC";
            this.lblFPC.Size = new System.Drawing.Size(27, 13);
            this.lblFPC.TabIndex = 8;
            this.lblFPC.Text = "FPC";
            // 
            // lblBMSMonitor1
            // 
            this.lblBMSMonitor1.AutoSize = true;
            this.lblBMSMonitor1.Location = new System.Drawing.Point(6, 135);
            this.lblBMSMonitor1.Name = "lblBMSMonitor1";
            this.lblBMSMonitor1.Size = new System.Drawing.Size(83, 13);
            this.lblBMSMonitor1.TabIndex = 24;
            this.lblBMSMonitor1.Text = "BMS Monitor - 1";
            // 
            // lblBMSControl
            // 
            this.lblBMSControl.AutoSize = true;
            this.lblBMSControl.Location = new System.Drawing.Point(6, 115);
            this.lblBMSControl.Name = "lblBMSControl";
            this.lblBMSControl.Size = new System.Drawing.Size(66, 13);
            this.lblBMSControl.TabIndex = 20;
            this.lblBMSControl.Text = "BMS Control";
            // 
            // lblUI
            // 
            this.lblUI.AutoSize = true;
            this.lblUI.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUI.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUI.Location = new System.Drawing.Point(6, 35);
            this.lblUI.Name = "lblUI";
            this.lblUI.Size = new System.Drawing.Size(18, 13);
            this.lblUI.TabIndex = 4;
            this.lblUI.Text = "UI";
            // 
            // lblSystemControl
            // 
            this.lblSystemControl.AutoSize = true;
            this.lblSystemControl.Location = new System.Drawing.Point(6, 74);
            this.lblSystemControl.Name = "lblSystemControl";
            this.lblSystemControl.Size = new System.Drawing.Size(77, 13);
            this.lblSystemControl.TabIndex = 12;
            this.lblSystemControl.Text = "System Control";
            // 
            // chk_Monitor2
            // 
            this.chk_Monitor2.AutoSize = true;
            this.chk_Monitor2.Enabled = false;
            this.chk_Monitor2.Location = new System.Drawing.Point(105, 155);
            this.chk_Monitor2.Name = "chk_Monitor2";
            this.chk_Monitor2.Size = new System.Drawing.Size(15, 14);
            this.chk_Monitor2.TabIndex = 29;
            this.chk_Monitor2.UseVisualStyleBackColor = true;
            this.chk_Monitor2.CheckedChanged += new System.EventHandler(this.chk_UI_CheckedChanged);
            // 
            // chk_Monitor1
            // 
            this.chk_Monitor1.AutoSize = true;
            this.chk_Monitor1.Enabled = false;
            this.chk_Monitor1.Location = new System.Drawing.Point(105, 135);
            this.chk_Monitor1.Name = "chk_Monitor1";
            this.chk_Monitor1.Size = new System.Drawing.Size(15, 14);
            this.chk_Monitor1.TabIndex = 25;
            this.chk_Monitor1.UseVisualStyleBackColor = true;
            this.chk_Monitor1.CheckedChanged += new System.EventHandler(this.chk_UI_CheckedChanged);
            // 
            // chk_BMSControl
            // 
            this.chk_BMSControl.AutoSize = true;
            this.chk_BMSControl.Enabled = false;
            this.chk_BMSControl.Location = new System.Drawing.Point(105, 115);
            this.chk_BMSControl.Name = "chk_BMSControl";
            this.chk_BMSControl.Size = new System.Drawing.Size(15, 14);
            this.chk_BMSControl.TabIndex = 21;
            this.chk_BMSControl.UseVisualStyleBackColor = true;
            this.chk_BMSControl.CheckedChanged += new System.EventHandler(this.chk_UI_CheckedChanged);
            // 
            // chk_UI
            // 
            this.chk_UI.AutoSize = true;
            this.chk_UI.Enabled = false;
            this.chk_UI.Location = new System.Drawing.Point(105, 35);
            this.chk_UI.Name = "chk_UI";
            this.chk_UI.Size = new System.Drawing.Size(15, 14);
            this.chk_UI.TabIndex = 5;
            this.chk_UI.UseVisualStyleBackColor = true;
            this.chk_UI.CheckedChanged += new System.EventHandler(this.chk_UI_CheckedChanged);
            // 
            // chk_SystemControl
            // 
            this.chk_SystemControl.AutoSize = true;
            this.chk_SystemControl.Enabled = false;
            this.chk_SystemControl.Location = new System.Drawing.Point(105, 74);
            this.chk_SystemControl.Name = "chk_SystemControl";
            this.chk_SystemControl.Size = new System.Drawing.Size(15, 14);
            this.chk_SystemControl.TabIndex = 13;
            this.chk_SystemControl.UseVisualStyleBackColor = true;
            this.chk_SystemControl.CheckedChanged += new System.EventHandler(this.chk_UI_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(342, 10);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(47, 13);
            this.label6.TabIndex = 3;
            this.label6.Text = "System";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(216, 10);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Hex File";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(6, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(61, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Controller";
            // 
            // grpLoginCredentials
            // 
            this.grpLoginCredentials.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpLoginCredentials.Controls.Add(this.splitContainer1);
            this.grpLoginCredentials.Location = new System.Drawing.Point(198, 347);
            this.grpLoginCredentials.Name = "grpLoginCredentials";
            this.grpLoginCredentials.Size = new System.Drawing.Size(273, 56);
            this.grpLoginCredentials.TabIndex = 8;
            this.grpLoginCredentials.TabStop = false;
            this.grpLoginCredentials.Text = "Login Credentials";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 16);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.maskedUsername);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.label3);
            this.splitContainer1.Panel2.Controls.Add(this.maskedPassword);
            this.splitContainer1.Size = new System.Drawing.Size(267, 37);
            this.splitContainer1.SplitterDistance = 132;
            this.splitContainer1.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, -2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Username:";
            // 
            // maskedUsername
            // 
            this.maskedUsername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.maskedUsername.Location = new System.Drawing.Point(3, 14);
            this.maskedUsername.Name = "maskedUsername";
            this.maskedUsername.Size = new System.Drawing.Size(125, 20);
            this.maskedUsername.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(-2, -2);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Password:";
            // 
            // maskedPassword
            // 
            this.maskedPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.maskedPassword.Location = new System.Drawing.Point(1, 14);
            this.maskedPassword.Name = "maskedPassword";
            this.maskedPassword.PasswordChar = '*';
            this.maskedPassword.Size = new System.Drawing.Size(127, 20);
            this.maskedPassword.TabIndex = 7;
            // 
            // rdb_English
            // 
            this.rdb_English.AutoSize = true;
            this.rdb_English.Location = new System.Drawing.Point(19, 85);
            this.rdb_English.Name = "rdb_English";
            this.rdb_English.Size = new System.Drawing.Size(59, 17);
            this.rdb_English.TabIndex = 47;
            this.rdb_English.TabStop = true;
            this.rdb_English.Text = "English";
            this.rdb_English.UseVisualStyleBackColor = true;
            this.rdb_English.CheckedChanged += new System.EventHandler(this.rdb_English_CheckedChanged);
            // 
            // rdb_German
            // 
            this.rdb_German.AutoSize = true;
            this.rdb_German.Location = new System.Drawing.Point(113, 85);
            this.rdb_German.Name = "rdb_German";
            this.rdb_German.Size = new System.Drawing.Size(62, 17);
            this.rdb_German.TabIndex = 48;
            this.rdb_German.TabStop = true;
            this.rdb_German.Text = "German";
            this.rdb_German.UseVisualStyleBackColor = true;
            this.rdb_German.CheckedChanged += new System.EventHandler(this.rdb_German_CheckedChanged);
            // 
            // AC6000_Reflash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(485, 582);
            this.Controls.Add(this.rdb_German);
            this.Controls.Add(this.rdb_English);
            this.Controls.Add(this.grpLoginCredentials);
            this.Controls.Add(this.grpBoxController);
            this.Controls.Add(this.grpBoxReflashControl);
            this.Controls.Add(this.groupNetworkConfig);
            this.Controls.Add(this.groupStatus);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(450, 400);
            this.Name = "AC6000_Reflash";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AC6000 Reflash V 1.0.7";
            this.Load += new System.EventHandler(this.AC6000_Reflash_Load);
            this.Shown += new System.EventHandler(this.Unit_Reflash_Shown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupStatus.ResumeLayout(false);
            this.groupStatus.PerformLayout();
            this.groupNetworkConfig.ResumeLayout(false);
            this.groupNetworkConfig.PerformLayout();
            this.grpBoxReflashControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.grpBoxController.ResumeLayout(false);
            this.grpBoxController.PerformLayout();
            this.grpLoginCredentials.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupStatus;
        private System.Windows.Forms.GroupBox groupNetworkConfig;
        private System.Windows.Forms.Label labelIPAddress;
        private System.Windows.Forms.Label lblpercentcomplete;
        private System.Windows.Forms.Label labelDownload;
        private System.Windows.Forms.ProgressBar progressBarReflash;
        private System.Windows.Forms.RichTextBox txtConsole;
        public System.Windows.Forms.MaskedTextBox maskedTextIPAddress;
        private System.Windows.Forms.MaskedTextBox maskedSubnetMask;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grpBoxReflashControl;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonReflash;
        private System.Windows.Forms.GroupBox grpBoxController;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblSystemControl;
        private System.Windows.Forms.CheckBox chk_Monitor2;
        private System.Windows.Forms.CheckBox chk_Monitor1;
        private System.Windows.Forms.CheckBox chk_BMSControl;
        private System.Windows.Forms.CheckBox chk_UI;
        private System.Windows.Forms.CheckBox chk_SystemControl;
        private System.Windows.Forms.Label lblUI;
        private System.Windows.Forms.Label lblBMSControl;
        private System.Windows.Forms.Label lblBMSMonitor1;
        private System.Windows.Forms.Label lblFPC;
        private System.Windows.Forms.Label lblBoost;
        private System.Windows.Forms.CheckBox chk_Monitor3;
        private System.Windows.Forms.Label lbl_bms1_hexfile;
        private System.Windows.Forms.Label lbl_bms3_hexfile;
        private System.Windows.Forms.Label lbl_bms2_hexfile;
        private System.Windows.Forms.Label lbl_bms_hexfile;
        private System.Windows.Forms.Label lbl_ui_hexfile;
        private System.Windows.Forms.Label lbl_sysctrl_hexfile;
        private System.Windows.Forms.GroupBox grpLoginCredentials;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.MaskedTextBox maskedUsername;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.MaskedTextBox maskedPassword;
        private System.Windows.Forms.Label lblBMSMonitor2;
        private System.Windows.Forms.Label lblBMSMonitor3;
        private System.Windows.Forms.Label lblBMSMonitor4;
        private System.Windows.Forms.Label lbl_boost_hexfile;
        private System.Windows.Forms.Label lbl_fpc_hexfile;
        private System.Windows.Forms.Label lbl_bms4_hexfile;
        private System.Windows.Forms.Label lbl_boost_system;
        private System.Windows.Forms.Label lbl_fpc_system;
        private System.Windows.Forms.Label lbl_bms4_system;
        private System.Windows.Forms.Label lbl_bms1_system;
        private System.Windows.Forms.Label lbl_bms3_system;
        private System.Windows.Forms.Label lbl_bms2_system;
        private System.Windows.Forms.Label lbl_bms_system;
        private System.Windows.Forms.Label lbl_ui_system;
        private System.Windows.Forms.Label lbl_sysctrl_system;
        private System.Windows.Forms.CheckBox chk_Boost;
        private System.Windows.Forms.CheckBox chk_FPC;
        private System.Windows.Forms.CheckBox chk_Monitor4;
        private System.Windows.Forms.Label lblMpfs;
        private System.Windows.Forms.CheckBox chk_mpfs;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.RadioButton rdb_German;
        private System.Windows.Forms.RadioButton rdb_English;
        private System.Windows.Forms.Button btn_Go;
        private System.Windows.Forms.Label lbl_mpfs_system;
        private System.Windows.Forms.Label lbl_mpfs_hexfile;
    }
}
