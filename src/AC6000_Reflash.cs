/*
 * Reads the firmware versions installed on a unit from its web page, compares them with .hex and
 * .bin images found under the working directory, and sends the selected images to each controller.
 * Pressing Go calls CallWebPages, which fills the "system" labels; choosing a language then scans
 * local files into the "hex file" labels and ticks every controller whose two labels differ.
 * Reflash starts a BackgroundWorker whose DoWork calls reflash(). reflash() builds
 * m_local_reflash_list from the ticked boxes, can power the system off over HTTP, and hands each
 * entry in turn to Reflash_class, then runs the mpfs_upload web-image step and a factory restore.
 * Code on the worker thread reaches controls through BeginInvoke and through
 * m_control_write_console, which the Shown handler creates before any button can be pressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AC6000.Properties;
using System.Configuration;


namespace AC6000
{
    public partial class AC6000_Reflash : Form
    {
        /// <summary>
        /// Set from the IP box each time Go is pressed, just before CallWebPages runs. Being public
        /// and static, the last address entered is shared by every instance and visible outside
        /// this form.
        /// </summary>
        public static string ipaddress;
        //Array of Reflash entries
        public struct reflash_controller_entry
        {
            /// <summary>
            /// reflash() uses substring matches on this name to pick the label that turns green and
            /// to decide the pauses after an entry. Changing a name string therefore changes that
            /// logic as well as the console text.
            /// </summary>
            public String controller_name;
            /// <summary>
            /// UDP port handed to Configure_reflash. Every entry built in this class uses the same
            /// port value.
            /// </summary>
            public int port_number;
            /// <summary>
            /// Device ID handed to Configure_reflash. Zero sends the entry through Ethernet_Client,
            /// and any other value sends it through CAN_Client.
            /// </summary>
            public UInt16 can_id;
            /// <summary>
            /// Only printed to the console. The image actually sent is chosen by matching file
            /// names against the version text in the hex-file labels, not by this string.
            /// </summary>
            public String version_number;
            /// <summary>
            /// Image to send. In the default table it is a MemoryStream over an embedded resource;
            /// in a run it is a FileStream opened by reflash(). It stays null when no matching .hex
            /// file is found. reflash() closes every non-null stream of the previous table before
            /// it rebuilds the list.
            /// </summary>
            public System.IO.Stream file_stream;
        }
        /// <summary>
        /// Nine slots, one per controller. reflash() fills them from index 0 in a fixed order, so
        /// only the first valid_entry_count slots hold data and the rest keep default values.
        /// </summary>
        public reflash_controller_entry[] m_local_reflash_list;


        //local Instance of Reflash class
        private Reflash_class m_local_reflash_class;
        /// <summary>
        /// Created anew at the start of each reflash() run, so it is null until the first run. The
        /// Clear_Cancel and Cancel calls on it in the button handlers sit inside catch-all blocks
        /// that absorb a failure at that point.
        /// </summary>
        private mpfs_upload m_local_reflash_mpfs;
        /// <summary>
        /// Reset to false at the start of each run. It becomes true when any ticked controller
        /// other than UI and FPC is in the run. When true, it triggers the power-off prompt and
        /// request, and it makes the pause after the FPC entry 40 seconds.
        /// </summary>
        private bool turnOff_system = false;
        /// <summary>
        /// Round-trip time in milliseconds of the last SystemInformation request made by
        /// CallWebPages, measured around GetResponse.
        /// </summary>
        public double pingTime;
        /// <summary>
        /// Created in the Shown handler over txtConsole. Every status line, in both reflash() and
        /// CallWebPages, goes through this writer, some in colour.
        /// </summary>
        public ControlWriter m_control_write_console;//Control writer for writing the status to the console.
        /// <summary>
        /// Set true in the Shown handler, then overwritten by reflash() from chk_mpfs before it is
        /// read. The web-image step therefore always follows the checkbox during a run.
        /// </summary>
        private bool update_mpfs = false;
        /// <summary>
        /// Chooses the English or German file-name patterns in reflash() and in the two language
        /// handlers. Only those two radio handlers assign it.
        /// </summary>
        private Boolean IS_english;
        /// <summary>
        /// Reset by both language handlers and set when a matching mpfs .bin image is found in the
        /// scan. While it stays false, the web-image checkbox is disabled.
        /// </summary>
        private Boolean Is_MPFS_Exist = false;
        
        //constructor for the class.
        public AC6000_Reflash()
        {
            // Must run first because the next lines write into the masked text boxes it creates.
            InitializeComponent();
            // Prefills the address and username from the app settings file. CallWebPages writes
            // both values back to that file after a successful, fast connection, so the last
            // working values reappear on the next start.
            maskedTextIPAddress.Text = ConfigurationManager.AppSettings["ipaddress"];
            maskedUsername.Text = ConfigurationManager.AppSettings["username"];

            // KeyPreview makes the form see key presses before the focused control, so Enter typed
            // in any field reaches Form_KeyDown.
            this.KeyPreview = true;
            this.KeyDown +=
               new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
        }

        private void Form_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter acts as a shortcut for Reflash. PerformClick raises Click only when the button
            // can be selected, which needs it to be enabled, so Enter cannot start a run before a
            // box is ticked or while the button is locked.
            if (e.KeyCode == Keys.Enter)
            {
                buttonReflash.Focus();
                this.buttonReflash.PerformClick();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //Entire programs can exit with this command
            Application.Exit();
        }

        //debug function not really used.
        private void Print_Reflash_Table(reflash_controller_entry[] m_table)
        {
            // Writes, in black, each table entry's index, name, version text, port and ID, with a
            // blank separator after each entry.
            m_control_write_console.WriteLine("Finished Loading Reflash List...",Color.Black);
            for (int i = 0; i < m_table.Length; i++)
            {
                m_control_write_console.WriteLine("Entry: " + i.ToString(), Color.Black);
                m_control_write_console.WriteLine("Controller: " + m_table[i].controller_name, Color.Black);
                m_control_write_console.WriteLine("New Version: " + m_table[i].version_number, Color.Black);
                m_control_write_console.WriteLine("UDP Port: " + m_table[i].port_number.ToString(), Color.Black);
                m_control_write_console.WriteLine("Internal ID: " + m_table[i].can_id.ToString(), Color.Black);
                m_control_write_console.WriteLine("\r\r",Color.Black);
            }
        }

        /// <summary>
        /// Subscribed to the OnProgressUpdate events of Reflash_class and mpfs_upload, so it is
        /// usually called on the worker thread. Values outside 0 to 100 are dropped, which keeps
        /// them inside the ProgressBar's default range, where out-of-range values would throw.
        /// </summary>
        void ProgressUpdate(float a_Progress,float bps)
        {
            //Shortcut to allow us to call back from the worker to update the Progress bar.
            if(a_Progress < 0 || a_Progress > 100)
                return;

            // Off the UI thread, each update is queued with BeginInvoke instead of Invoke, so the
            // worker never waits for the UI. Convert.ToInt32 rounds to the nearest integer: 33.6
            // shows as 34 on the bar and as "34%" on the label.
            if (progressBarReflash.InvokeRequired)
            {
                progressBarReflash.BeginInvoke(new Action(delegate {
                    progressBarReflash.Value = Convert.ToInt32(a_Progress);
                })
                );
                lblpercentcomplete.BeginInvoke(new Action(delegate
                {
                    lblpercentcomplete.Text = Convert.ToString(Convert.ToInt32(a_Progress)) + "%" ;
                })
                );
            }
            else
            {
                progressBarReflash.Value = Convert.ToInt32(a_Progress);
                lblpercentcomplete.Text = Convert.ToString(Convert.ToInt32(a_Progress)) + "%";
            }
        }

        /// <summary>
        /// Runs when the form first appears. It builds a default nine-entry table from embedded
        /// resources, creates the console writer and the Reflash_class instance, and wires the
        /// worker. reflash() closes these MemoryStreams and replaces the table on its first run, so
        /// the defaults are not what gets flashed.
        /// </summary>
        private void Unit_Reflash_Shown(object sender, EventArgs e)
        {
            uint i = 0;
            // The writer has to exist before CallWebPages or reflash() print anything. Shown is
            // raised before the user can press Go or Reflash.
            m_control_write_console = new ControlWriter(txtConsole);
            //Load Static Reflash Table From Program memory
            m_local_reflash_list = new reflash_controller_entry[9];

            //Main Panel Display Controller
            m_local_reflash_list[i].can_id = 0;
            // The UI entry is the only default entry with device ID 0, which is the value
            // reflash() sends through the Ethernet path instead of CAN.
            m_local_reflash_list[i].controller_name = "UI Controller";
            m_local_reflash_list[i].version_number = "v1.6.1";
            m_local_reflash_list[i].port_number = 6234;
            m_local_reflash_list[i].file_stream = new MemoryStream(AC6000.Properties.Resources.uicontroller);
            i++;

            //Main Control
            m_local_reflash_list[i].can_id = 1555;
            m_local_reflash_list[i].controller_name = "Main Controller";
            m_local_reflash_list[i].version_number = "v1.7.2";
            m_local_reflash_list[i].port_number = 6234;
            m_local_reflash_list[i].file_stream = new MemoryStream(AC6000.Properties.Resources.maincontroller);
            i++;

            //Boost Controller
            m_local_reflash_list[i].can_id = 1557;
            m_local_reflash_list[i].controller_name = "Boost Controller";
            m_local_reflash_list[i].version_number = "v1.3.1";
            m_local_reflash_list[i].port_number = 6234;
            m_local_reflash_list[i].file_stream = new MemoryStream(AC6000.Properties.Resources.boostcontroller);
            i++;

            //Front Panel Display Controller
            m_local_reflash_list[i].can_id = 1556;
            m_local_reflash_list[i].controller_name = "Front Panel Controller";
            m_local_reflash_list[i].version_number = "v1.8.1";
            m_local_reflash_list[i].port_number = 6234;
            m_local_reflash_list[i].file_stream = new MemoryStream(AC6000.Properties.Resources.frontpanelcontroller);
            i++;

            //BMS Master Controller
            m_local_reflash_list[i].can_id = 1554;
            m_local_reflash_list[i].controller_name = "BMS Controller";
            m_local_reflash_list[i].version_number = "v2.7.4";
            m_local_reflash_list[i].port_number = 6234;
            m_local_reflash_list[i].file_stream = new MemoryStream(AC6000.Properties.Resources.bmscontroller);
            i++;

            //Stack 1
            m_local_reflash_list[i].can_id = 1569;
            m_local_reflash_list[i].controller_name = "BMS Monitor 1";
            m_local_reflash_list[i].version_number = "v2.1.4";
            m_local_reflash_list[i].port_number = 6234;
            // The four monitor entries each wrap the same resource bytes in their own
            // MemoryStream, so each has its own position and closing one leaves the others usable.
            m_local_reflash_list[i].file_stream = new MemoryStream(AC6000.Properties.Resources.bmsmonitor);
            i++;

            //Stack 2
            m_local_reflash_list[i].can_id = 1570;
            m_local_reflash_list[i].controller_name = "BMS Monitor 2";
            m_local_reflash_list[i].version_number = "v2.1.4";
            m_local_reflash_list[i].port_number = 6234;
            m_local_reflash_list[i].file_stream = new MemoryStream(AC6000.Properties.Resources.bmsmonitor);
            i++;

            //Stack 3
            m_local_reflash_list[i].can_id = 1571;
            m_local_reflash_list[i].controller_name = "BMS Monitor 3";
            m_local_reflash_list[i].version_number = "v2.1.4";
            m_local_reflash_list[i].port_number = 6234;
            m_local_reflash_list[i].file_stream = new MemoryStream(AC6000.Properties.Resources.bmsmonitor);
            i++;

            //Stack 4
            m_local_reflash_list[i].can_id = 1572;
            m_local_reflash_list[i].controller_name = "BMS Monitor 4";
            m_local_reflash_list[i].version_number = "v2.1.4";
            m_local_reflash_list[i].port_number = 6234;
            m_local_reflash_list[i].file_stream = new MemoryStream(AC6000.Properties.Resources.bmsmonitor);
            i++;

            // Starting value only. reflash() sets it again from chk_mpfs before reading it.
            update_mpfs = true;

            //Create Instance of the Reflash Class.
            m_local_reflash_class = new Reflash_class(m_control_write_console);
            //Attach progress update callbacks.
            m_local_reflash_class.OnProgressUpdate += ProgressUpdate;

            //Set Console Writing to the Redirect TextBox Console
            Console.SetOut(new ControlWriter(txtConsole));

            //Configure Worker Thread
            m_worker.WorkerSupportsCancellation = true;
            // DoWork is attached here once. Shown is raised only the first time the form is
            // displayed, so reflash() is not subscribed twice.
            m_worker.DoWork += new DoWorkEventHandler(DoWork);
        }

        /// <summary>
        /// One worker is shared by the Reflash and Cancel buttons. Its IsBusy flag is what stops a
        /// second run from starting while one is active.
        /// </summary>
        private BackgroundWorker m_worker = new BackgroundWorker();

        /// <summary>
        /// Writes the bar directly, so it must run on the UI thread. BackgroundWorker raises
        /// ProgressChanged on the thread that started it when that is the UI thread.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarReflash.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Switches the Clear button and all ten controller checkboxes together. The language
        /// handlers and CallWebPages later narrow which boxes stay enabled.
        /// </summary>
        public void EnableControls(bool enabled)
        {
            btnClear.Enabled = enabled;
            chk_UI.Enabled = enabled;
            chk_FPC.Enabled = enabled;
            chk_SystemControl.Enabled = enabled;
            chk_Boost.Enabled = enabled;
            chk_BMSControl.Enabled = enabled;
            chk_Monitor1.Enabled = enabled;
            chk_Monitor2.Enabled = enabled;
            chk_Monitor3.Enabled = enabled;
            chk_Monitor4.Enabled = enabled;
            chk_mpfs.Enabled = enabled;
        }

        //Start the reflash Process
        public void reflash()
        {

            // Counts ticked controllers. entry_index ends the filling step equal to this count and
            // then counts down while flashing, so their difference gives the current slot.
            int valid_entry_count = 0;						//Count how many entries we have
            bool error_occured = false;

            turnOff_system = false;

            // reflash() runs on the worker thread, so the inputs are locked through BeginInvoke.
            // The lock is queued to the UI thread, not waited for.
            this.BeginInvoke(new Action(delegate
            {
                groupNetworkConfig.Enabled = false;
                this.EnableControls(false);
                grpLoginCredentials.Enabled = false;
                rdb_English.Enabled = false;
                rdb_German.Enabled = false;
            }));


            // Resets the bar and the percentage label to zero before a new run.
            ProgressUpdate(0, 0);

            //Get the entered ip address.
            m_local_reflash_mpfs = new mpfs_upload(m_control_write_console);
            String local_ip;
            String local_username;
            String local_password;

            

            try
            {
                // The address and credentials are read once and used for the whole run. The HTTP
                // power-off request and the mpfs step use these same copies, apart from the
                // address box read again for the request URL.
                local_ip = maskedTextIPAddress.Text;
                local_username = maskedUsername.Text;
                local_password = maskedPassword.Text;
            }
            catch (Exception e)
            {
                m_control_write_console.WriteLine("Reflash Failed", Color.Red);
                m_control_write_console.WriteLine(e.ToString(), Color.Red);
                return;
            }          

            uint entry_index = 0;

            //Count the number of controllers that need to be reflashed, after closing the files of the last run.
            foreach (reflash_controller_entry entry in m_local_reflash_list)
            {
                // Closes the streams from the previous table, or the embedded defaults on the
                // first run, so the .hex files a previous run held open can be opened again below.
                if (entry.file_stream != null)
                    entry.file_stream.Close();
            }
            // A fresh array replaces the old one. Slots not claimed by a ticked box keep null
            // names and streams.
            m_local_reflash_list = new reflash_controller_entry[9];
            // Placeholder array. GetFiles replaces it with every .hex file in the working
            // directory and all its subfolders.
            FileInfo[] files = new FileInfo[9];
            DirectoryInfo dinfo = new DirectoryInfo(System.Environment.CurrentDirectory);
            if (dinfo != null)
            {
                files = dinfo.GetFiles("*.hex", SearchOption.AllDirectories);
            }

                // Each ticked box claims the next free slot, so flashing order is fixed: UI, FPC,
                // Main, Boost, BMS Controller, then Monitors 1 to 4. For example, ticking FPC and
                // Monitor 2 puts FPC in slot 0 and Monitor 2 in slot 1, with entry_index ending at
                // 2.
                if (chk_UI.Checked == true)
                {
                    valid_entry_count++;
                    m_local_reflash_list[entry_index].can_id = 0;
                    m_local_reflash_list[entry_index].controller_name = "UI Controller";
                    m_local_reflash_list[entry_index].version_number = "v1.6.1";
                    m_local_reflash_list[entry_index].port_number = 6234;
                    // Takes the first .hex whose name holds the language's UI prefix and also
                    // contains the version text shown in lbl_ui_hexfile, then stops searching. If
                    // none matches, the slot's stream stays null.
                    for (int i = 0; i < files.Length; i++)
                    {
                        // IS_english, set by the radio buttons, decides whether the English or
                        // German UI image name is required.
                        if (IS_english)
                        {
                            if (files[i].Name.Contains("AC6000_Harmony.X.production v") && files[i].Name.Contains(lbl_ui_hexfile.Text))
                            {
                                m_local_reflash_list[entry_index].file_stream = new FileStream(Application.StartupPath + '\\' + files[i].Name, FileMode.Open);
                                break;
                            }
                        }
                        else
                        {
                            if (files[i].Name.Contains("AC6000_Harmony.X.production_german v") && files[i].Name.Contains(lbl_ui_hexfile.Text))
                            {
                                m_local_reflash_list[entry_index].file_stream = new FileStream(Application.StartupPath + '\\' + files[i].Name, FileMode.Open);
                                break;
                            }
                        }
                    }
                    entry_index++;
                }
                // FPC works like the UI entry, with a language-specific image name matched
                // together with lbl_fpc_hexfile.
                if (chk_FPC.Checked == true)
                {
                    valid_entry_count++;
                    m_local_reflash_list[entry_index].can_id = 1556;
                    m_local_reflash_list[entry_index].controller_name = "Front Panel Controller";
                    m_local_reflash_list[entry_index].version_number = "v1.8.1";
                    m_local_reflash_list[entry_index].port_number = 6234;
                    for (int i = 0; i < files.Length; i++)
                    {
                        if (IS_english)
                        {
                            if (files[i].Name.Contains("FPC_PIC18F46K80.X.production v") && files[i].Name.Contains(lbl_fpc_hexfile.Text))
                            {
                                m_local_reflash_list[entry_index].file_stream = new FileStream(Application.StartupPath + '\\' + files[i].Name, FileMode.Open);
                                break;
                            }
                        }
                        else
                        {
                            if (files[i].Name.Contains("FPC_PIC18F46K80.X.production_german v") && files[i].Name.Contains(lbl_fpc_hexfile.Text))
                            {
                                m_local_reflash_list[entry_index].file_stream = new FileStream(Application.StartupPath + '\\' + files[i].Name, FileMode.Open);
                                break;
                            }
                        }
                    }

                    entry_index++;
                }

                // Main Controller and every controller after it set turnOff_system, while UI and
                // FPC do not. A run with only those two skips the power-off prompt and request.
                if (chk_SystemControl.Checked == true)
                {
                    turnOff_system = true;
                    valid_entry_count++;
                    m_local_reflash_list[entry_index].can_id = 1555;
                    m_local_reflash_list[entry_index].controller_name = "Main Controller";
                    m_local_reflash_list[entry_index].version_number = "v1.7.2";
                    m_local_reflash_list[entry_index].port_number = 6234;
                    for (int i = 0; i < files.Length; i++)
                    {
                        // Main Controller images match on "Dev Board", the same pattern the
                        // language handlers use to fill lbl_sysctrl_hexfile. The image name is the
                        // same for both languages.
                        if (files[i].Name.Contains("Dev Board") && files[i].Name.Contains(lbl_sysctrl_hexfile.Text))
                        {
                            m_local_reflash_list[entry_index].file_stream = new FileStream(Application.StartupPath + '\\' + files[i].Name, FileMode.Open);
                            break;
                        }
                    }
                    entry_index++;
                }

                if (chk_Boost.Checked == true)
                {
                    turnOff_system = true;
                    valid_entry_count++;
                    m_local_reflash_list[entry_index].can_id = 1557;
                    m_local_reflash_list[entry_index].controller_name = "Boost Controller";
                    m_local_reflash_list[entry_index].version_number = "v1.3.1";
                    m_local_reflash_list[entry_index].port_number = 6234;
                    for (int i = 0; i < files.Length; i++)
                    {
                        // Boost and BMS Controller images are matched by name fragment plus label
                        // version, with no language distinction.
                        if (files[i].Name.Contains("Boost_Controller") && files[i].Name.Contains(lbl_boost_hexfile.Text))
                        {
                            m_local_reflash_list[entry_index].file_stream = new FileStream(Application.StartupPath + '\\' + files[i].Name, FileMode.Open);
                            break;
                        }
                    }
                    entry_index++;
                }

                if (chk_BMSControl.Checked == true)
                {                    
                    turnOff_system = true;
                    valid_entry_count++;
                    m_local_reflash_list[entry_index].can_id = 1554;
                    m_local_reflash_list[entry_index].controller_name = "BMS Controller";
                    m_local_reflash_list[entry_index].version_number = "v2.7.4";
                    m_local_reflash_list[entry_index].port_number = 6234;
                    for (int i = 0; i < files.Length; i++)
                    {
                        if (files[i].Name.Contains("BMS_control") && files[i].Name.Contains(lbl_bms_hexfile.Text))
                        {
                            m_local_reflash_list[entry_index].file_stream = new FileStream(Application.StartupPath + '\\' + files[i].Name, FileMode.Open);
                            break;
                        }
                    }
                    entry_index++;
                }

                if (chk_Monitor1.Checked == true)
                {
                    turnOff_system = true;
                    valid_entry_count++;
                    m_local_reflash_list[entry_index].can_id = 1569;
                    m_local_reflash_list[entry_index].controller_name = "BMS Monitor 1";
                    m_local_reflash_list[entry_index].version_number = "v2.1.4";
                    m_local_reflash_list[entry_index].port_number = 6234;
                    for (int i = 0; i < files.Length; i++)
                    {
                        if (files[i].Name.Contains("BMS_Monitor_") && files[i].Name.Contains(lbl_bms1_hexfile.Text))
                        {
                            // Monitor images open with read/write sharing. All four monitor slots
                            // can match the same BMS_Monitor_ file, and each slot opens its own
                            // stream on it.
                            m_local_reflash_list[entry_index].file_stream = new FileStream(Application.StartupPath + '\\' + files[i].Name, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                            break;
                        }
                    }
                    entry_index++;
                }

                if (chk_Monitor2.Checked == true)
                {
                    turnOff_system = true;
                    valid_entry_count++;
                    m_local_reflash_list[entry_index].can_id = 1570;
                    m_local_reflash_list[entry_index].controller_name = "BMS Monitor 2";
                    m_local_reflash_list[entry_index].version_number = "v2.1.4";
                    m_local_reflash_list[entry_index].port_number = 6234;
                    for (int i = 0; i < files.Length; i++)
                    {
                        if (files[i].Name.Contains("BMS_Monitor_") && files[i].Name.Contains(lbl_bms2_hexfile.Text))
                        {
                            m_local_reflash_list[entry_index].file_stream = new FileStream(Application.StartupPath + '\\' + files[i].Name, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                            break;
                        }
                    }
                    entry_index++;
                }

                if (chk_Monitor3.Checked == true)
                {
                    turnOff_system = true;
                    valid_entry_count++;
                    m_local_reflash_list[entry_index].can_id = 1571;
                    m_local_reflash_list[entry_index].controller_name = "BMS Monitor 3";
                    m_local_reflash_list[entry_index].version_number = "v2.1.4";
                    m_local_reflash_list[entry_index].port_number = 6234;
                    for (int i = 0; i < files.Length; i++)
                    {
                        if (files[i].Name.Contains("BMS_Monitor_") && files[i].Name.Contains(lbl_bms3_hexfile.Text))
                        {
                            m_local_reflash_list[entry_index].file_stream = new FileStream(Application.StartupPath + '\\' + files[i].Name, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                            break;
                        }
                    }
                    entry_index++;
                }

                if (chk_Monitor4.Checked == true)
                {
                    turnOff_system = true;
                    valid_entry_count++;
                    m_local_reflash_list[entry_index].can_id = 1572;
                    m_local_reflash_list[entry_index].controller_name = "BMS Monitor 4";
                    m_local_reflash_list[entry_index].version_number = "v2.1.4";
                    m_local_reflash_list[entry_index].port_number = 6234;
                    for (int i = 0; i < files.Length; i++)
                    {
                        if (files[i].Name.Contains("BMS_Monitor_") && files[i].Name.Contains(lbl_bms4_hexfile.Text))
                        {
                            m_local_reflash_list[entry_index].file_stream = new FileStream(Application.StartupPath + '\\' + files[i].Name, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                            break;
                        }
                    }
                    entry_index++;
                }
                // The web-image step is not a table entry. It is decided only by this flag and
                // runs after all controllers have been flashed.
                if (chk_mpfs.Checked == true)
                {
                    update_mpfs = true;
                }
                else
                {
                    update_mpfs = false;
                }

            // Before any device is touched, logs the target address and every controller's local
            // and installed version, ticked or not.
            m_control_write_console.WriteLine("------- ************************************* -------");
            m_control_write_console.WriteLine("IP Address: " + maskedTextIPAddress.Text);
            m_control_write_console.WriteLine("Controller: " + lblUI.Text + ", hex file - " + lbl_ui_hexfile.Text + ", system file - " + lbl_ui_system.Text);
            m_control_write_console.WriteLine("Controller: " + lblFPC.Text + ", hex file - " + lbl_fpc_hexfile.Text + " system file - " + lbl_fpc_system.Text);
            m_control_write_console.WriteLine("Controller: " + lblSystemControl.Text + ", hex file - " + lbl_sysctrl_hexfile.Text + ", system file - " + lbl_sysctrl_system.Text);
            m_control_write_console.WriteLine("Controller: " + lblBoost.Text + ", hex file - " + lbl_boost_hexfile.Text + ", system file - " + lbl_boost_system.Text);
            m_control_write_console.WriteLine("Controller: " + lblBMSControl.Text + ", hex file - " + lbl_bms_hexfile.Text + ", system file - " + lbl_bms_system.Text);
            m_control_write_console.WriteLine("Controller: " + lblBMSMonitor1.Text + ", hex file - " + lbl_bms1_hexfile.Text + ", system file - " + lbl_bms1_system.Text);
            m_control_write_console.WriteLine("Controller: " + lblBMSMonitor2.Text + ", hex file - " + lbl_bms2_hexfile.Text + ", system file - " + lbl_bms2_system.Text);
            m_control_write_console.WriteLine("Controller: " + lblBMSMonitor3.Text + ", hex file - " + lbl_bms3_hexfile.Text + ", system file - " + lbl_bms3_system.Text);
            m_control_write_console.WriteLine("Controller: " + lblBMSMonitor4.Text + ", hex file - " + lbl_bms4_hexfile.Text + ", system file - " + lbl_bms4_system.Text);
            m_control_write_console.WriteLine("Controller: " + lblMpfs.Text + ", hex file - " + lbl_mpfs_hexfile.Text + ", system file - " + lbl_mpfs_system.Text);


            // The prompt appears only when a controller that sets turnOff_system is in the run.
            // Answering No, or any exception from the dialog, ends the application instead of
            // returning to the form.
            if (turnOff_system)
            {
                try {
                    if (DialogResult.No == MessageBox.Show("System will be turned Off. Do you want to continue?", "AC6000", MessageBoxButtons.YesNo))
                    {
                        m_control_write_console.Close();
                        Application.Exit();
                        return;
                    }
                }
                catch
                {
                    Application.Exit();
                }

                //Create an HTTP Web request
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create("http://" + local_username + ":" + local_password + "@" + maskedTextIPAddress.Text + "/Control.htm?System_Pwr=0");
                // The power-off request carries the credentials both in the URL and as a
                // NetworkCredential with PreAuthenticate, and the Host header is set to the typed
                // address. GetResponse throws on an HTTP error status, which ends reflash();
                // DoWork catches it. The response is closed at once because only success matters.
                webRequest.Credentials = new NetworkCredential(local_username, local_password);
                webRequest.Host = maskedTextIPAddress.Text;
                webRequest.Method = "GET";
                webRequest.PreAuthenticate = true;
                webRequest.GetResponse().Close();
            }

            // entry_index now equals valid_entry_count, so valid_entry_count - entry_index walks
            // the slots upward. With three entries: 3 gives slot 0, 2 gives slot 1, 1 gives slot
            // 2, and the loop ends at 0.
            while (entry_index > 0)
            {
                // The retry count starts again for each controller.
                int retry = 0;
                do
                {
                    error_occured = false;
                    // The entry number printed is the zero-based slot index, not a count of
                    // controllers.
                    m_control_write_console.WriteLine("Reflashing Entry: " + (valid_entry_count - entry_index).ToString());
                    // Cleared before every attempt so each attempt starts from zero.
                    m_local_reflash_class.count_Client = 0;
                    m_local_reflash_class.Configure_reflash(local_ip,
                        m_local_reflash_list[valid_entry_count - entry_index].port_number,
                        m_local_reflash_list[valid_entry_count - entry_index].can_id,
                        m_local_reflash_list[valid_entry_count - entry_index].file_stream);
                    m_control_write_console.WriteLine("Controller: " + m_local_reflash_list[valid_entry_count - entry_index].controller_name);
                    // Prints the values read back from Reflash_class after Configure_reflash, so
                    // the console shows what was actually configured.
                    m_control_write_console.WriteLine("IP Address: " + m_local_reflash_class.IP_Address);
                    m_control_write_console.WriteLine("UDP Port: " + Convert.ToString(Reflash_class.Port_Number));
                    m_control_write_console.WriteLine("Device ID: " + Convert.ToString(Reflash_class.Device_ID));
                    // Device ID 0, which only the UI entry uses, goes over Ethernet_Client; every
                    // other ID goes over CAN_Client. Both calls report success by returning 1.
                    if (Reflash_class.Device_ID == 0)
                    {
                        if (m_local_reflash_class.Ethernet_Client() == 1)
                        {
                            m_control_write_console.WriteLine("Reflash Successful", Color.Green);
                            // Label colours are changed through BeginInvoke because this code runs
                            // on the worker thread.
                            this.BeginInvoke(new Action(delegate { this.lblUI.ForeColor = Color.LimeGreen; }));
                        }
                        else
                        {
                            m_control_write_console.WriteLine("Reflash Failed", Color.Red);
                            error_occured = true;
                        }
                    }
                    else
                    {
                        if (m_local_reflash_class.CAN_Client() == 1)
                        {
                            m_control_write_console.WriteLine("Reflash Successful", Color.Green);
                            // Picks the label to colour by substring of the entry name, covering
                            // FPC, Main, Boost, BMS Controller and the four monitors. A name
                            // outside these eight colours nothing.
                            if (m_local_reflash_list[valid_entry_count - entry_index].controller_name.Contains("Front Panel Controller"))
                            {
                                this.BeginInvoke(new Action(delegate { this.lblFPC.ForeColor = Color.LimeGreen; }));
                            }
                            else
                            {
                                if (m_local_reflash_list[valid_entry_count - entry_index].controller_name.Contains("Main Controller"))
                                {
                                    this.BeginInvoke(new Action(delegate { lblSystemControl.ForeColor = Color.LimeGreen; }));
                                }
                                else
                                {
                                    if (m_local_reflash_list[valid_entry_count - entry_index].controller_name.Contains("Boost Controller"))
                                    {
                                        this.BeginInvoke(new Action(delegate { lblBoost.ForeColor = Color.LimeGreen; }));
                                    }
                                    else
                                    {
                                        if (m_local_reflash_list[valid_entry_count - entry_index].controller_name.Contains("BMS Controller"))
                                        {
                                            this.BeginInvoke(new Action(delegate { lblBMSControl.ForeColor = Color.LimeGreen; }));
                                        }
                                        else
                                        {
                                            if (m_local_reflash_list[valid_entry_count - entry_index].controller_name.Contains("BMS Monitor 1"))
                                            {
                                                this.BeginInvoke(new Action(delegate { lblBMSMonitor1.ForeColor = Color.LimeGreen; }));
                                            }
                                            else
                                            {
                                                if (m_local_reflash_list[valid_entry_count - entry_index].controller_name.Contains("BMS Monitor 2"))
                                                {
                                                    this.BeginInvoke(new Action(delegate { lblBMSMonitor2.ForeColor = Color.LimeGreen; }));
                                                }
                                                else
                                                {
                                                    if (m_local_reflash_list[valid_entry_count - entry_index].controller_name.Contains("BMS Monitor 3"))
                                                    {
                                                        this.BeginInvoke(new Action(delegate { lblBMSMonitor3.ForeColor = Color.LimeGreen; }));
                                                    }
                                                    else
                                                    {
                                                        if (m_local_reflash_list[valid_entry_count - entry_index].controller_name.Contains("BMS Monitor 4"))
                                                        {
                                                            this.BeginInvoke(new Action(delegate { lblBMSMonitor4.ForeColor = Color.LimeGreen; }));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }                                
                            }                            
                        }
                        else
                        {
                            m_control_write_console.WriteLine("Reflash Failed",Color.Red);
                            error_occured = true;
                        }
                    }

                    // Traced: attempt 1 fails, retry becomes 1 with no wait; attempt 2 fails, 120
                    // s wait, retry 2; attempt 3 fails, no wait, retry 3; attempt 4 fails, 120 s
                    // wait, retry 4; attempt 5 fails and retry 5 ends the loop. That gives at most
                    // five attempts and two pauses. Cancelling() stops retries sooner.
                    if(error_occured) {
                        if(retry%2 != 0) {
                            m_control_write_console.WriteLine("Waiting 120 Seconds before retry...");
                            Thread.Sleep(120000);
                        }
                        retry++;
                    }
                } while (error_occured && retry<5 && m_local_reflash_class.Cancelling()==false);

                // A controller that still fails stops the whole run. Later slots are not flashed,
                // and error_occured skips the web-image and factory-restore steps.
                if(error_occured) {
                    break;
                }

                // After the UI controller in a multi-entry run, waits 50 s. The UI entry is not
                // the FPC, so the else branch below then adds 1 s more, 51 s in all.
                if (m_local_reflash_list[valid_entry_count - entry_index].controller_name.Contains("UI Controller") && valid_entry_count>1) {
                    m_control_write_console.WriteLine("Waiting for 50 Seconds", Color.Green);
                    Thread.Sleep(50000);
                }
                // After the FPC, waits 40 s when a power-off was requested. Otherwise every entry
                // of a multi-entry run waits 1 s, and a single-entry run does not wait.
                if (m_local_reflash_list[valid_entry_count - entry_index].controller_name.Contains("Front Panel Controller") && turnOff_system)
                {
                    m_control_write_console.WriteLine("Waiting for 40 Seconds", Color.Green);
                    Thread.Sleep(40000);
                }
                else
                {
                    if (valid_entry_count > 1)
                    {
                        m_control_write_console.WriteLine("Waiting for 1 Second", Color.Green);
                        Thread.Sleep(1000);
                    }
                }
                // Reached only after a successful entry. It moves to the next slot and ends the
                // loop after the last one.
                entry_index--;
            }            

            // Also runs when no controller was ticked: entry_index starts at 0, the loop above is
            // skipped, and error_occured stays false.
            if (update_mpfs)
            {
                if (!m_local_reflash_class.Cancelling() && !error_occured)
                {
                    ProgressUpdate(0, 0);
                    m_control_write_console.WriteLine("Reflashing Webpages");
                    // The handler is added to this run's mpfs_upload, which is created at the
                    // start of each run, so subscriptions from earlier runs are not on it.
                    m_local_reflash_mpfs.OnProgressUpdate += ProgressUpdate;
                    // Passes the version text found by the language scan, together with the
                    // credentials and address captured at the start of the run.
                    if (m_local_reflash_mpfs.mpfs_reflash(local_username, local_password, local_ip, lbl_mpfs_hexfile.Text))
                    {
                        m_control_write_console.WriteLine("Reflash Successful", Color.Green);
                        this.BeginInvoke(new Action(delegate { this.lblMpfs.ForeColor = Color.LimeGreen; }));
                    }
                    else
                    {
                        m_control_write_console.WriteLine("Reflash Failed\r\n", Color.Red);
                        error_occured = true;
                    }
                }
            }

            // Restore loop of up to five rounds after a 40 s pause. If restore returns false, the
            // loop ends at once with failure. Otherwise it waits 25 s, and flashing_complete
            // returning true ends it with success; five rounds without completion report failure.
            if (!error_occured)
            {
                m_control_write_console.WriteLine("Waiting for 40 Seconds to restart the application...");
                Thread.Sleep(40000);
                m_control_write_console.WriteLine("All Reflash Complete and Reloading", Color.Green);
                   for (int i = 0; i < 5; ++i)
                    {
                        if (!m_local_reflash_mpfs.restore_factory_except_networksettings(local_username, local_password, local_ip))
                        {
                            error_occured = true;
                            break;
                        }
                        m_control_write_console.WriteLine("Waiting for 25 seconds to reset to factory defaults");
                        Thread.Sleep(25000);
                        if (m_local_reflash_mpfs.flashing_complete(local_username, local_password, local_ip))
                        {
                            error_occured = false;
                            break;
                        }
                        error_occured = true; 
                    }
                    if (error_occured)
                    {
                        MessageBox.Show("Restore to Factory Settings Failed", "AC6000", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        
                        // Application.Restart starts a new instance and Environment.Exit(0) ends
                        // this process at once. After a complete success, the screen-unlock code
                        // below never runs.
                        MessageBox.Show("Please restart the application to check updated revisions", "AC6000", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Application.Restart();
                        Environment.Exit(0);
                    }
            }
            else
            {
                m_control_write_console.WriteLine("Reflash Failed",Color.Red);
            }

            // Unlocks the screen through the UI thread. If BeginInvoke throws, for example because
            // the form handle is gone, only the two buttons are reset directly and the exception
            // text goes to the console.
            try
            {
                this.BeginInvoke(new Action(delegate
                {
                    setscreenreflashing(false);
                }));
            }
            catch (Exception e)
            {
                buttonCancel.Enabled = false;
                buttonReflash.Enabled = true;
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Carries the form and the requested action into DoWork through RunWorkerAsync's argument.
        /// The second constructor also stores a file name.
        /// </summary>
        private class WorkerArgumentPacket
        {
            public AC6000_Reflash loader;
            public String filename;
            public WorkerAction action;
            public WorkerArgumentPacket(AC6000_Reflash a_Loader, WorkerAction a_Action)
            {
                this.loader = a_Loader;
                this.action = a_Action;
            }

            public WorkerArgumentPacket(AC6000_Reflash a_Loader, String a_Filename, WorkerAction a_Action)
            {
                this.loader = a_Loader;
                this.filename = a_Filename;
                this.action = a_Action;
            }
        }
        private class WorkerResultPacket
        {
            public System.Exception thrown;
            public WorkerResultPacket()
            {

            }
        }

        /// <summary>
        /// Action codes that DoWork switches on. buttonReflash_Click sends Download, the only
        /// action for which DoWork does any work.
        /// </summary>
        private enum WorkerAction
        {
            Connect,
            Disconnect,
            ReadBootInfo,
            WriteBootInfo,
            Download,
            Erase,
            Ping
        }

        /// <summary>
        /// Runs on the worker thread. Any exception escaping reflash(), such as a failed power-off
        /// request or a FileStream opened on a missing path, is logged, and the screen is unlocked
        /// through BeginInvoke because DoWork cannot touch controls directly.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            //The arguments
            WorkerArgumentPacket packet = (WorkerArgumentPacket)e.Argument;
            
            try
            {
                // Only Download calls into reflash(). Every other action reaches break and returns
                // at once.
                switch (packet.action)
                {
                    case WorkerAction.Download:
                        packet.loader.reflash();
                        break;
                    case WorkerAction.Connect:
                        break;
                    case WorkerAction.Disconnect:
                        break;
                    case WorkerAction.ReadBootInfo:
                        break;
                    case WorkerAction.WriteBootInfo:
                        break;
                    case WorkerAction.Erase:
                        break;
                    case WorkerAction.Ping:
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                m_control_write_console.WriteLine("Reflash Failed", Color.Red);
                this.BeginInvoke(new Action(delegate
                {
                    setscreenreflashing(false);
                }));
            }
        }

        /// <summary>
        /// The buttons flip before IsBusy is checked. When the worker is already busy, nothing new
        /// starts and Cancel stays enabled.
        /// </summary>
        private void buttonReflash_Click(object sender, EventArgs e)
        {
            
            buttonReflash.Enabled = false;
            buttonCancel.Enabled = true;
            if (!m_worker.IsBusy)
            {
                    IPAddress IPAdd;
                try
                {
                    // IPAddress.Parse throws on malformed text, for example an empty box or
                    // "192.168.1". The catch reports it, restores the two buttons and returns
                    // before any worker starts.
                    IPAdd = IPAddress.Parse(maskedTextIPAddress.Text);
                }
                catch
                {
                    MessageBox.Show("Invalid IP Address", "Invalid IP Address", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    buttonReflash.Enabled = true;
                    buttonCancel.Enabled = false;
                    return;
                }

                // Cleared before each run so the run starts from zero.
                m_local_reflash_class.count_Client = 0;

                try
                {
                    // Clears the cancel flags left by an earlier Cancel so the new run is not
                    // stopped at once. On the first run m_local_reflash_mpfs is still null, and
                    // the empty catch absorbs that call after Reflash_class has already been
                    // cleared.
                    m_local_reflash_class.Clear_Cancel();
                    m_local_reflash_mpfs.Clear_Cancel();
                }
                catch { }
                // Hands the form and the Download action to DoWork, which calls reflash() on the
                // worker thread.
                m_worker.RunWorkerAsync(new WorkerArgumentPacket(this, WorkerAction.Download));
            }
        }

        /// <summary>
        /// Cancel always ends the application. With a run active, it first logs, unlocks the
        /// screen, requests worker cancellation and sets the cancel flags on both uploaders;
        /// Application.Exit follows in every case.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (m_worker.IsBusy)
            {                
                m_control_write_console.WriteLine("Cancelling...",Color.Red);
                this.BeginInvoke(new Action(delegate
                {
                    setscreenreflashing(false);                    
                }));
                // CancelAsync only sets CancellationPending, which reflash() does not read.
                // Stopping depends on the Cancel() calls below, which reflash() checks through
                // Cancelling().
                m_worker.CancelAsync();

                try
                {
                    m_local_reflash_class.Cancel();
                    m_local_reflash_mpfs.Cancel();
                }
                catch { }                
            }
            Application.Exit();
        }

        /// <summary>
        /// true puts the screen into the running state and false unlocks it. It must run on the UI
        /// thread, so worker-side callers reach it through BeginInvoke.
        /// </summary>
        private void setscreenreflashing(bool enable)
        {
            buttonCancel.Enabled = enable;
            buttonReflash.Enabled = !enable;
            maskedPassword.ReadOnly = enable;
            maskedUsername.ReadOnly = enable;
            maskedTextIPAddress.ReadOnly = enable;
            groupNetworkConfig.Enabled = !enable;
            // Unlocking calls EnableControls(true), which enables all ten checkboxes again,
            // including any the language scan had disabled.
            EnableControls(!enable);
            grpLoginCredentials.Enabled = !enable;
            rdb_German.Enabled = !enable;
            rdb_English.Enabled = !enable;


        }

        /// <summary>
        /// The language buttons stay disabled until CallWebPages has filled the installed versions,
        /// because the scan they trigger compares local images against those labels.
        /// </summary>
        private void AC6000_Reflash_Load(object sender, EventArgs e)
        {
            rdb_English.Enabled = false;
            rdb_German.Enabled = false;
        }

       

        /// <summary>
        /// Fetches SystemInformation.htm, extracts its software-version section, writes it to
        /// log.txt and reads it back line by line to fill the "system" labels. The kind of failure
        /// decides whether the form opens in full, web-image-only or UI-only mode. The finally
        /// block always unlocks the form, triggers the English scan, and deletes log.txt.
        /// </summary>
        private void CallWebPages()
        {
            string responseFromServer = string.Empty;
            string responseFile = string.Empty;
            WebResponse response = null;
            StreamReader m_stream_reader = null;
            List<string> filedetails = new List<string>();
            Boolean IsMpfs = false;
            Boolean IsFtp = false;

            List<string> result_system = new List<string>();
            List<string> result_monitor_1 = new List<string>();
            List<string> result_monitor_2 = new List<string>();
            List<string> result_monitor_3 = new List<string>();
            List<string> result_monitor_4 = new List<string>();
            List<string> result_ethernet = new List<string>();
            List<string> result_FPC = new List<string>();
            List<string> result_Battery = new List<string>();
            List<string> result_Boost = new List<string>();
            List<string> result_ImageRev = new List<string>();
            try
            {
               DirectoryInfo dinfo = new DirectoryInfo(System.Environment.CurrentDirectory);                    
                    if (dinfo != null)
                    {
                            dinfo.GetFiles("*.hex", SearchOption.AllDirectories);
                    }
                   // The URL puts username and password before the address. The same credentials
                   // are also set as a NetworkCredential on each request.
                   string url = "http://" + maskedUsername.Text + ":" + maskedPassword.Text + "@" + maskedTextIPAddress.Text + "/SystemInformation.htm";

                   DateTime startTime = new DateTime();
                   TimeSpan RoundTripTime = new TimeSpan();
                   int count = 0;

                 // Makes at most two requests. A reply under 500 ms ends the loop; a slower one is
                 // closed and retried after 1 s. Example: 620 ms then 300 ms uses the second
                 // response, while 620 ms then 700 ms leads to the exit below.
                 while (count < 2)
                 {
                      count += 1;
                      //Create an HTTP Web request
                      HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                      webRequest.Credentials = new NetworkCredential(maskedUsername.Text, maskedPassword.Text);
                      webRequest.Host = maskedTextIPAddress.Text;
                      webRequest.Method = "GET";
                      webRequest.PreAuthenticate = true;
                      startTime = DateTime.Now;
                      response = webRequest.GetResponse();
                      RoundTripTime = DateTime.Now - startTime;
                      pingTime = RoundTripTime.TotalMilliseconds;
                      GC.Collect();
                      GC.WaitForPendingFinalizers();
                      if (RoundTripTime.TotalMilliseconds > 500)
                      {
                          response.Close();
                          m_control_write_console.WriteLine("Network is too slow. Retrying in 1 second... ");
                          System.Threading.Thread.Sleep(1000);
                      }
                      else
                          break;
                 }
                 // After two slow replies, the app is told to exit. Application.Exit returns to
                 // this method, so execution still reaches the finally block below.
                 if (RoundTripTime.TotalMilliseconds > 500)
                 {
                     m_control_write_console.WriteLine("Ping Time: " + RoundTripTime.TotalMilliseconds.ToString() + " Milliseconds");
                     MessageBox.Show("Network is too slow, flashing can not continue.", "AC6000 Flash GUI", MessageBoxButtons.OK);
                     Application.Exit();
                 }
                 else
                 {
                     m_control_write_console.WriteLine("Ping Time: " + RoundTripTime.TotalMilliseconds.ToString() + " Milliseconds");
                     m_stream_reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                     responseFromServer = m_stream_reader.ReadToEnd();

                     // Saves the address and username to the exe's config file only when they
                     // differ and only after a fast reply. Both keys must already exist there,
                     // because Settings[key] returns null for a missing key.
                     if (maskedTextIPAddress.Text != ConfigurationManager.AppSettings["ipaddress"] || maskedUsername.Text != ConfigurationManager.AppSettings["username"])
                     {
                         Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                         config.AppSettings.Settings["ipaddress"].Value = maskedTextIPAddress.Text;
                         config.AppSettings.Settings["username"].Value = maskedUsername.Text;
                         config.Save(ConfigurationSaveMode.Modified);
                         ConfigurationManager.RefreshSection("appSettings");
                     }

                     String readLineFromFile;



                     try
                     {
                         string startTag = "Software Version Information";
                         string endTag = "/section";

                         // IndexOf returns -1 when the English heading is missing, making
                         // startIndex equal to startTag.Length - 1 (28 - 1 = 27). That case
                         // switches to the German heading "Softwareversion".
                         int startIndex = responseFromServer.IndexOf(startTag) + startTag.Length;
                         if (startIndex == startTag.Length - 1)
                         {
                             string startTag2 = "Softwareversion";
                             string endTag2 = "/section";
                             int startIndex2 = responseFromServer.IndexOf(startTag2) + startTag2.Length;
                             int endIndex2 = responseFromServer.IndexOf(endTag2, startIndex2);
                             responseFile = responseFromServer.Substring(startIndex2, endIndex2 - startIndex2).Trim();

                         }
                         else
                         {
                             int endIndex = responseFromServer.IndexOf(endTag, startIndex);
                             responseFile = responseFromServer.Substring(startIndex, endIndex - startIndex).Trim();
                         }
                         // The extracted section is appended to log.txt beside the executable. If
                         // the tags are not found, the empty catch skips the write; if log.txt
                         // then does not exist, opening it below throws and the outer catch takes
                         // over.
                         using (System.IO.StreamWriter file = new System.IO.StreamWriter(Application.StartupPath + "\\log.txt", true))
                         {
                             file.WriteLine(responseFile);
                         }
                     }
                     catch { }
                    
                     System.IO.StreamReader m_reader = new System.IO.StreamReader(Application.StartupPath + "\\log.txt");
                     //while it's not the end of the file
                     try
                     {
                         // Each label is recognised by an English or a German keyword. A matching
                         // line causes the next line, which holds the value, to be read and passed
                         // to CallSPlit. readLineFromFile is replaced by that value line, so the
                         // later checks in the same pass test the value line.
                         while ((readLineFromFile = m_reader.ReadLine()) != null)
                         {
                             if (readLineFromFile.Contains("Power Electronics") || readLineFromFile.Contains("Hauptplatine"))
                             {
                                 readLineFromFile = m_reader.ReadLine();                                
                                 string split_result = CallSPlit(readLineFromFile);
                                 result_system.Add(split_result);
                             }
                             if (readLineFromFile.Contains("Monitor-1") || readLineFromFile.Contains("Batterie Monitor-1"))
                             {                                 
                                 readLineFromFile = m_reader.ReadLine();
                                 string split_result = CallSPlit(readLineFromFile);                                
                                 result_monitor_1.Add(split_result);
                             }
                             if (readLineFromFile.Contains("Monitor-2") || readLineFromFile.Contains("Batterie Monitor-2"))
                             {                                 
                                 readLineFromFile = m_reader.ReadLine();
                                 string split_result = CallSPlit(readLineFromFile);
                                 result_monitor_2.Add(split_result);
                             }
                             if (readLineFromFile.Contains("Monitor-3") || readLineFromFile.Contains("Batterie Monitor-3"))
                             {
                                 readLineFromFile = m_reader.ReadLine();
                                 string split_result = CallSPlit(readLineFromFile);
                                 result_monitor_3.Add(split_result);
                             }
                             if (readLineFromFile.Contains("Monitor-4") || readLineFromFile.Contains("Batterie Monitor-4"))
                             {
                                 readLineFromFile = m_reader.ReadLine();
                                 string split_result = CallSPlit(readLineFromFile);
                                 result_monitor_4.Add(split_result);
                             }
                             if (readLineFromFile.Contains("Network Handler") || readLineFromFile.Contains("Netzwerk"))
                             {
                                 readLineFromFile = m_reader.ReadLine();
                                 string split_result = CallSPlit(readLineFromFile);
                                 result_ethernet.Add(split_result);
                             }
                             if (readLineFromFile.Contains("FPC") || readLineFromFile.Contains("Display"))
                             {
                                 readLineFromFile = m_reader.ReadLine();
                                 string split_result = CallSPlit(readLineFromFile);
                                 result_FPC.Add(split_result);
                             }
                             if (readLineFromFile.Contains("Battery") || readLineFromFile.Contains("Batterie"))
                             {
                                 readLineFromFile = m_reader.ReadLine();
                                 string split_result = CallSPlit(readLineFromFile);
                                 result_Battery.Add(split_result);
                             }
                             if (readLineFromFile.Contains("Boost") || readLineFromFile.Contains("Aufwärtswandler"))
                             {
                                 readLineFromFile = m_reader.ReadLine();
                                 string split_result = CallSPlit(readLineFromFile);
                                 result_Boost.Add(split_result);
                             }
                             if (readLineFromFile.Contains("Image Rev") || readLineFromFile.Contains("Bildüberarbeitung"))
                             {
                                 readLineFromFile = m_reader.ReadLine();
                                 string split_result = CallSPlit(readLineFromFile);
                                 result_ImageRev.Add(split_result);
                             }
                         }
                     }
                     finally
                     { //Close the file after we read all the lines.
                         if (m_reader != null)
                             m_reader.Dispose();
                     }
                     // Only the first match for each label is used. A missing label leaves its
                     // list empty, and the [0] index throws ArgumentOutOfRangeException, which the
                     // outer catch reports. The image revision is the only optional one and is
                     // shown empty when absent.
                     lbl_ui_system.Text = (result_ethernet[0]).Trim();
                     lbl_fpc_system.Text = (result_FPC[0]).Trim();
                     lbl_sysctrl_system.Text = (result_system[0]).Trim();
                     lbl_boost_system.Text = (result_Boost[0]).Trim();
                     lbl_bms_system.Text = (result_Battery[0]).Trim();
                     lbl_bms1_system.Text = (result_monitor_1[0]).Trim();
                     lbl_bms2_system.Text = (result_monitor_2[0]).Trim();
                     lbl_bms3_system.Text = (result_monitor_3[0]).Trim();
                     lbl_bms4_system.Text = (result_monitor_4[0]).Trim();
                     lbl_mpfs_system.Text = (result_ImageRev.Count > 0) ? (result_ImageRev[0]).Trim() : "";

                     // A BMS controller version containing 0.0.0 blanks the four monitor labels.
                     // The finally block also unticks and disables the monitor boxes in that case.
                     if ((lbl_bms_system.Text).Contains("0.0.0"))
                     {
                         lbl_bms1_system.Text = "";
                         lbl_bms2_system.Text = "";
                         lbl_bms3_system.Text = "";
                         lbl_bms4_system.Text = "";
                     }
                 }
             }
             catch (System.Exception ex)
             {
                 // Shows the raw message, then picks a mode by matching the English exception
                 // text. A 404 selects web-image-only mode. A refused connection tries
                 // UI_Discover: success selects UI-only mode, failure exits. A 401 exits, and any
                 // other error leaves the normal mode.
                 MessageBox.Show(ex.Message);

                 if (ex.Message.Contains("The remote server returned an error: (404) Not Found."))
                 {
                     IsMpfs = true;
                 }
                 else if (ex.Message.Contains("Unable to connect to the remote server") || ex.Message.Contains("Error: ConnectFailure (Connection refused)"))
                 {
                     if (m_local_reflash_class.UI_Discover())
                     {
                         IsFtp = true;
                     }
                     else
                     {                      
                         Application.Exit();
                     }
                 }
                 else if ((ex.Message.Contains("The remote server returned an error: (401) Unauthorized.")))
                     Application.Exit();
             }
             finally
             {
                 // Always unlocks the checkboxes and the reflash group, then checks English, which
                 // runs rdb_English_CheckedChanged to rescan local files and tick boxes.
                 // CheckedChanged is raised only when the value changes, so a second Go with
                 // English already selected does not rescan. The mode blocks after it override the
                 // scan's choices.
                 EnableControls(true);
                 grpBoxReflashControl.Enabled = true;
                 rdb_English.Enabled = true;
                 rdb_German.Enabled = true;
                 rdb_English.Checked = true;
                 // Web-image-only mode: the mpfs box is ticked and enabled, and every controller
                 // box and the German button are unticked or disabled.
                 if (IsMpfs == true)
                 {
                     chk_UI.Checked = false;
                     chk_UI.Enabled = false;

                     chk_mpfs.Checked = true;
                     chk_mpfs.Enabled = true;

                     chk_FPC.Checked = false;
                     chk_SystemControl.Checked = false;
                     chk_Boost.Checked = false;
                     chk_BMSControl.Checked = false;
                     chk_Monitor1.Checked = false;
                     chk_Monitor2.Checked = false;
                     chk_Monitor3.Checked = false;
                     chk_Monitor4.Checked = false;

                     chk_FPC.Enabled = false;
                     chk_SystemControl.Enabled = false;
                     chk_Boost.Enabled = false;
                     chk_BMSControl.Enabled = false;
                     chk_Monitor1.Enabled = false;
                     chk_Monitor2.Enabled = false;
                     chk_Monitor3.Enabled = false;
                     chk_Monitor4.Enabled = false;
                     rdb_German.Enabled = false;
                 }
                 else if (IsFtp == true)
                 {
                     // UI-only mode: the UI box is enabled but left unticked, and the mpfs box,
                     // the other controllers and German are unticked or disabled.
                     chk_UI.Checked = false;
                     chk_UI.Enabled = true;

                     chk_mpfs.Checked = false;
                     chk_mpfs.Enabled = false;

                     chk_FPC.Checked = false;
                     chk_SystemControl.Checked = false;
                     chk_Boost.Checked = false;
                     chk_BMSControl.Checked = false;
                     chk_Monitor1.Checked = false;
                     chk_Monitor2.Checked = false;
                     chk_Monitor3.Checked = false;
                     chk_Monitor4.Checked = false;

                     chk_FPC.Enabled = false;
                     chk_SystemControl.Enabled = false;
                     chk_Boost.Enabled = false;
                     chk_BMSControl.Enabled = false;
                     chk_Monitor1.Enabled = false;
                     chk_Monitor2.Enabled = false;
                     chk_Monitor3.Enabled = false;
                     chk_Monitor4.Enabled = false;
                     rdb_German.Enabled = false;
                 }

                 // Checked again here so the monitor boxes stay unticked and disabled even after
                 // the English scan above has ticked them.
                 if ((lbl_bms_system.Text).Contains("0.0.0"))
                 {
                     chk_Monitor1.Checked = false;
                     chk_Monitor2.Checked = false;
                     chk_Monitor3.Checked = false;
                     chk_Monitor4.Checked = false;

                     chk_Monitor1.Enabled = false;
                     chk_Monitor2.Enabled = false;
                     chk_Monitor3.Enabled = false;
                     chk_Monitor4.Enabled = false;

                 }
                 if (m_stream_reader != null)
                     m_stream_reader.Close();
                 if (response != null)
                     response.Close();
                 // File.Delete raises no error when log.txt is missing, so this also runs cleanly
                 // after a failure before the file was written.
                 File.Delete(Application.StartupPath + "\\log.txt");  
             }

        }


        /// <summary>
        /// Returns the text between "value=" and "readonly", trimmed, minus its first character,
        /// and five characters long. Example: 'value="2.7.4" readonly' gives '"2.7.4"' after
        /// trimming, then "2.7.4".
        /// </summary>
        private String CallSPlit(string line)
        {
            string startTag = "value=";
            string endTag = "readonly";

            int startIndex = line.IndexOf(startTag) + startTag.Length;
            int endIndex = line.IndexOf(endTag, startIndex);

            // The fixed Substring(1, 5) needs at least six characters after trimming. A shorter
            // value, or a line without "readonly" (IndexOf -1), throws, and CallWebPages' outer
            // catch handles it.
            return line.Substring(startIndex, endIndex - startIndex).Trim().Substring(1, 5);
        }

        /// <summary>
        /// Unticking each box raises chk_UI_CheckedChanged, so Reflash ends disabled. The language
        /// handlers also call this, with null arguments, before their scans.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            chk_SystemControl.Checked = false;
            chk_UI.Checked = false;
            chk_BMSControl.Checked = false;
            chk_Monitor1.Checked = false;
            chk_Monitor2.Checked = false;
            chk_Monitor3.Checked = false;
            chk_Monitor4.Checked = false;
            chk_FPC.Checked = false;
            chk_Boost.Checked = false;
            chk_mpfs.Checked = false;
        }

        /// <summary>
        /// Shared by all ten checkboxes. The loop looks only at controls whose exact type is
        /// CheckBox in grpBoxController. The first ticked box enables Reflash and stops the loop;
        /// if none is ticked, Reflash ends disabled.
        /// </summary>
        private void chk_UI_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Control c in grpBoxController.Controls)
            {
                if (c.GetType() == typeof(CheckBox))
                {
                    if ((c as CheckBox).Checked == true)
                    {
                        buttonReflash.Enabled = true;
                        break;
                    }
                    else
                    {
                        buttonReflash.Enabled = false;
                    }
                }               
                
            }
        }

        /// <summary>
        /// English selection: resets flags and labels, unticks and enables every box, then rescans
        /// .hex and .bin files. Boxes are ticked where the local version differs from the installed
        /// one and disabled where no local image exists.
        /// </summary>
        private void rdb_English_CheckedChanged(object sender, EventArgs e)
        {
            IS_english = true;
            mpfs_upload.IS_english_bin = true;
            Is_MPFS_Exist = false;
            clearHexFiles();
            btnClear_Click(null,null);
            Enablecheckboxes();
            FileInfo[] files;
            DirectoryInfo dinfo = new DirectoryInfo(System.Environment.CurrentDirectory);
            if (dinfo != null)
            {
                files = dinfo.GetFiles("*.hex", SearchOption.AllDirectories);
                for (int i = 0; i < files.Length; i++)
                {
                    if (files[i].Name.Contains("Dev Board"))
                    {
                        // Split on 'v' for the Main Controller file: "Dev Board v1.7.2.hex" gives
                        // "De", " Board ", "1.7.2.hex" because "Dev" holds a 'v'. Index 2 without
                        // its last four characters (".hex") is "1.7.2".
                        var ver = files[i].Name.Split('v');                       
                        lbl_sysctrl_hexfile.Text = ver[2].Substring(0, ver[2].Length - 4);
                    }
                    if (files[i].Name.Contains("AC6000_Harmony.X.production v"))
                    {
                        IS_english = true;
                        var ver = files[i].Name.Split('v');                        
                        // The other patterns contain no 'v' before the version, so index 1 is
                        // used. When several files match, the last one GetFiles returns sets the
                        // label.
                        lbl_ui_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                    }
                    if (files[i].Name.Contains("BMS_control"))
                    {
                        var ver = files[i].Name.Split('v');                        
                        // Example: "BMS_control v2.7.4.hex" splits into "BMS_control " and
                        // "2.7.4.hex", giving "2.7.4".
                        lbl_bms_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                    }
                    if (files[i].Name.Contains("BMS_Monitor_"))
                    {
                        var ver = files[i].Name.Split('v');
                        // All four monitor labels take the same version, since one BMS_Monitor_
                        // pattern serves every monitor.
                        lbl_bms1_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                        lbl_bms2_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                        lbl_bms3_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                        lbl_bms4_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                    }
                    if (files[i].Name.Contains("Boost_Controller"))
                    {
                        var ver = files[i].Name.Split('v');                        
                        lbl_boost_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                    }
                    // IS_english was set true at the start of this handler, so the FPC label only
                    // accepts the English image name here.
                    if (IS_english && files[i].Name.Contains("FPC_PIC18F46K80.X.production v"))
                    {                                 
                        var ver = files[i].Name.Split('v');                        
                        lbl_fpc_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                    }                   
                }

                // An empty label means no local image was found. "-" marks it so the rules below
                // can disable that controller.
                if (lbl_sysctrl_hexfile.Text == string.Empty)
                    lbl_sysctrl_hexfile.Text = "-";
                if (lbl_ui_hexfile.Text == string.Empty)
                    lbl_ui_hexfile.Text = "-";
                if (lbl_bms_hexfile.Text == string.Empty)
                    lbl_bms_hexfile.Text = "-";
                if (lbl_bms1_hexfile.Text == string.Empty)
                    lbl_bms1_hexfile.Text = "-";
                if (lbl_bms2_hexfile.Text == string.Empty)
                    lbl_bms2_hexfile.Text = "-";
                if (lbl_bms3_hexfile.Text == string.Empty)
                    lbl_bms3_hexfile.Text = "-";
                if (lbl_bms4_hexfile.Text == string.Empty)
                    lbl_bms4_hexfile.Text = "-";
                if (lbl_fpc_hexfile.Text == string.Empty)
                    lbl_fpc_hexfile.Text = "-";
                if (lbl_boost_hexfile.Text == string.Empty)
                    lbl_boost_hexfile.Text = "-";

                // The same three rules apply to each controller. Different versions tick the box;
                // "-" unticks and disables it; equal versions enable it and leave it unticked.
                // Example: local 1.7.2 against installed 1.7.1 ticks it, and 1.7.2 on both leaves
                // it selectable but clear.
                if (lbl_sysctrl_hexfile.Text != lbl_sysctrl_system.Text)
                    chk_SystemControl.Checked = true;

                if ((lbl_sysctrl_hexfile.Text) == "-")
                {
                    chk_SystemControl.Checked = false;
                    chk_SystemControl.Enabled = false;
                }
                else if ((lbl_sysctrl_hexfile.Text) == lbl_sysctrl_system.Text)
                {
                    chk_SystemControl.Enabled = true;

                }

                if (lbl_ui_hexfile.Text != lbl_ui_system.Text)
                    chk_UI.Checked = true;

                if ((lbl_ui_hexfile.Text) == "-")
                {
                    chk_UI.Checked = false;
                    chk_UI.Enabled = false;
                }
                else if ((lbl_ui_hexfile.Text) == lbl_ui_system.Text)
                {
                    chk_UI.Enabled = true;

                }

                if (lbl_bms_hexfile.Text != lbl_bms_system.Text)
                    chk_BMSControl.Checked = true;

                if ((lbl_bms_hexfile.Text) == "-")
                {
                    chk_BMSControl.Checked = false;
                    chk_BMSControl.Enabled = false;
                }
                else if ((lbl_bms_hexfile.Text) == lbl_bms_system.Text)
                {
                    chk_BMSControl.Enabled = true;

                }

                if (lbl_bms1_hexfile.Text != lbl_bms1_system.Text)
                    chk_Monitor1.Checked = true;

                if ((lbl_bms1_hexfile.Text) == "-")
                {
                    chk_Monitor1.Checked = false;
                    chk_Monitor1.Enabled = false;
                }
                else if ((lbl_bms1_hexfile.Text) == lbl_bms1_system.Text)
                {
                    chk_Monitor1.Enabled = true;

                }


                if (lbl_bms2_hexfile.Text != lbl_bms2_system.Text)
                    chk_Monitor2.Checked = true;

                if ((lbl_bms1_hexfile.Text) == "-")
                {
                    chk_Monitor2.Checked = false;
                    chk_Monitor2.Enabled = false;
                }
                else if ((lbl_bms2_hexfile.Text) == lbl_bms2_system.Text)
                {
                    chk_Monitor2.Enabled = true;

                }


                if (lbl_bms3_hexfile.Text != lbl_bms3_system.Text)
                    chk_Monitor3.Checked = true;

                if ((lbl_bms3_hexfile.Text) == "-")
                {
                    chk_Monitor3.Checked = false;
                    chk_Monitor3.Enabled = false;
                }
                else if ((lbl_bms3_hexfile.Text) == lbl_bms3_system.Text)
                {
                    chk_Monitor3.Enabled = true;

                }


                if (lbl_bms4_hexfile.Text != lbl_bms4_system.Text)
                    chk_Monitor4.Checked = true;

                if ((lbl_bms4_hexfile.Text) == "-")
                {
                    chk_Monitor4.Checked = false;
                    chk_Monitor4.Enabled = false;
                }
                else if ((lbl_bms4_hexfile.Text) == lbl_bms4_system.Text)
                {
                    chk_Monitor4.Enabled = true;

                }


                if (lbl_fpc_hexfile.Text != lbl_fpc_system.Text)
                    chk_FPC.Checked = true;

                if ((lbl_fpc_hexfile.Text) == "-")
                {
                    chk_FPC.Checked = false;
                    chk_FPC.Enabled = false;
                }
                else if ((lbl_fpc_hexfile.Text) == lbl_fpc_system.Text)
                {
                    chk_FPC.Enabled = true;

                }


                if (lbl_boost_hexfile.Text != lbl_boost_system.Text)
                    chk_Boost.Checked = true;

                if ((lbl_boost_hexfile.Text) == "-")
                {
                    chk_Boost.Checked = false;
                    chk_Boost.Enabled = false;
                }
                else if ((lbl_boost_hexfile.Text) == lbl_boost_system.Text)
                {
                    chk_Boost.Enabled = true;

                }

                // Web-image files are .bin, not .hex, so they are scanned separately. Only a match
                // sets Is_MPFS_Exist; without one the mpfs box is disabled.
                DirectoryInfo dirInfo = new DirectoryInfo(System.Environment.CurrentDirectory);
                if (dirInfo != null)
                {
                    FileInfo[] bin_files;
                    bin_files = dirInfo.GetFiles("*.bin", SearchOption.AllDirectories);
                    for (int i = 0; i < bin_files.Length; i++)
                    {
                        // "mpfs_img2 v" with its space does not match German names, which continue
                        // with "_german".
                        if (IS_english && bin_files[i].Name.Contains("mpfs_img2 v"))
                        {
                            Is_MPFS_Exist = true;
                            var ver = bin_files[i].Name.Split('v');
                            // Drops the four-character ".bin" ending, the same way the .hex labels
                            // drop ".hex".
                            lbl_mpfs_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                        }
                    }
                    if (!Is_MPFS_Exist)
                    {
                        chk_mpfs.Enabled = false;
                    }
                }

                // Uses the same "-", tick and enable rules as the controller labels.
                if (lbl_mpfs_hexfile.Text == string.Empty)
                    lbl_mpfs_hexfile.Text = "-";
                if (lbl_mpfs_hexfile.Text != lbl_mpfs_system.Text)
                    chk_mpfs.Checked = true;

                if ((lbl_mpfs_hexfile.Text) == "-")
                {
                    chk_mpfs.Checked = false;
                    chk_mpfs.Enabled = false;
                }
                else if ((lbl_mpfs_hexfile.Text) == lbl_mpfs_system.Text)
                {
                    chk_mpfs.Enabled = true;

                }
            }
        }

        /// <summary>
        /// Empties the nine controller hex-file labels so that, after the scan, the "-" rule can
        /// detect controllers without a local file.
        /// </summary>
        private void clearHexFiles()
        {
            lbl_sysctrl_hexfile.Text = "";
            lbl_ui_hexfile.Text = "";
            lbl_bms_hexfile.Text = "";
            lbl_bms1_hexfile.Text = "";
            lbl_bms2_hexfile.Text = "";
            lbl_bms3_hexfile.Text = "";
            lbl_bms4_hexfile.Text = "";
            lbl_fpc_hexfile.Text = "";
            lbl_boost_hexfile.Text = "";
        }

        /// <summary>
        /// German selection: the same steps as the English handler. The UI, FPC and web-image
        /// images use German names; the Main, Boost, BMS and monitor patterns are shared by both
        /// languages.
        /// </summary>
        private void rdb_German_CheckedChanged(object sender, EventArgs e)
        {
            mpfs_upload.IS_english_bin = false;
            IS_english = false;
            Is_MPFS_Exist = false;
            clearHexFiles();
            btnClear_Click(null, null);
            Enablecheckboxes();
            FileInfo[] files;
            DirectoryInfo dinfo = new DirectoryInfo(System.Environment.CurrentDirectory);
            if (dinfo != null)
            {
                files = dinfo.GetFiles("*.hex", SearchOption.AllDirectories);
                for (int i = 0; i < files.Length; i++)
                {
                    if (files[i].Name.Contains("Dev Board"))
                    {
                        var ver = files[i].Name.Split('v');
                        lbl_sysctrl_hexfile.Text = ver[2].Substring(0, ver[2].Length - 4);
                    }
                    // Only the German UI image name sets the UI label here.
                    if (files[i].Name.Contains("AC6000_Harmony.X.production_german v"))
                    {
                        var ver = files[i].Name.Split('v');
                        lbl_ui_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                    }
                    if (files[i].Name.Contains("BMS_control"))
                    {
                        var ver = files[i].Name.Split('v');
                        lbl_bms_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                    }
                    if (files[i].Name.Contains("BMS_Monitor_"))
                    {
                        var ver = files[i].Name.Split('v');
                        lbl_bms1_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                        lbl_bms2_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                        lbl_bms3_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                        lbl_bms4_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                    }
                    if (files[i].Name.Contains("Boost_Controller"))
                    {
                        var ver = files[i].Name.Split('v');
                        lbl_boost_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                    }
                    // The FPC label here is set only from the German FPC image.
                    if (files[i].Name.Contains("FPC_PIC18F46K80.X.production_german v"))
                    {
                        var ver = files[i].Name.Split('v');
                        lbl_fpc_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                    }                   
                }

                if (lbl_sysctrl_hexfile.Text == string.Empty)
                    lbl_sysctrl_hexfile.Text = "-";
                if (lbl_ui_hexfile.Text == string.Empty)
                    lbl_ui_hexfile.Text = "-";
                if (lbl_bms_hexfile.Text == string.Empty)
                    lbl_bms_hexfile.Text = "-";
                if (lbl_bms1_hexfile.Text == string.Empty)
                    lbl_bms1_hexfile.Text = "-";
                if (lbl_bms2_hexfile.Text == string.Empty)
                    lbl_bms2_hexfile.Text = "-";
                if (lbl_bms3_hexfile.Text == string.Empty)
                    lbl_bms3_hexfile.Text = "-";
                if (lbl_bms4_hexfile.Text == string.Empty)
                    lbl_bms4_hexfile.Text = "-";
                if (lbl_fpc_hexfile.Text == string.Empty)
                    lbl_fpc_hexfile.Text = "-";
                if (lbl_boost_hexfile.Text == string.Empty)
                    lbl_boost_hexfile.Text = "-";

                if (lbl_sysctrl_hexfile.Text != lbl_sysctrl_system.Text)
                    chk_SystemControl.Checked = true;

                if ((lbl_sysctrl_hexfile.Text) == "-")
                {
                    chk_SystemControl.Checked = false;
                    chk_SystemControl.Enabled = false;
                }
                else if ((lbl_sysctrl_hexfile.Text) == lbl_sysctrl_system.Text)
                {
                    chk_SystemControl.Enabled = true;

                }

                if (lbl_ui_hexfile.Text != lbl_ui_system.Text)
                    chk_UI.Checked = true;

                if ((lbl_ui_hexfile.Text) == "-")
                {
                    chk_UI.Checked = false;
                    chk_UI.Enabled = false;
                }
                else if ((lbl_ui_hexfile.Text) == lbl_ui_system.Text)
                {
                    chk_UI.Enabled = true;

                }

                if (lbl_bms_hexfile.Text != lbl_bms_system.Text)
                    chk_BMSControl.Checked = true;

                if ((lbl_bms_hexfile.Text) == "-")
                {
                    chk_BMSControl.Checked = false;
                    chk_BMSControl.Enabled = false;
                }
                else if ((lbl_bms_hexfile.Text) == lbl_bms_system.Text)
                {
                    chk_BMSControl.Enabled = true;

                }

                if (lbl_bms1_hexfile.Text != lbl_bms1_system.Text)
                    chk_Monitor1.Checked = true;

                if ((lbl_bms1_hexfile.Text) == "-")
                {
                    chk_Monitor1.Checked = false;
                    chk_Monitor1.Enabled = false;
                }
                else if ((lbl_bms1_hexfile.Text) == lbl_bms1_system.Text)
                {
                    chk_Monitor1.Enabled = true;

                }


                if (lbl_bms2_hexfile.Text != lbl_bms2_system.Text)
                    chk_Monitor2.Checked = true;

                if ((lbl_bms1_hexfile.Text) == "-")
                {
                    chk_Monitor2.Checked = false;
                    chk_Monitor2.Enabled = false;
                }
                else if ((lbl_bms2_hexfile.Text) == lbl_bms2_system.Text)
                {
                    chk_Monitor2.Enabled = true;

                }


                if (lbl_bms3_hexfile.Text != lbl_bms3_system.Text)
                    chk_Monitor3.Checked = true;

                if ((lbl_bms3_hexfile.Text) == "-")
                {
                    chk_Monitor3.Checked = false;
                    chk_Monitor3.Enabled = false;
                }
                else if ((lbl_bms3_hexfile.Text) == lbl_bms3_system.Text)
                {
                    chk_Monitor3.Enabled = true;

                }


                if (lbl_bms4_hexfile.Text != lbl_bms4_system.Text)
                    chk_Monitor4.Checked = true;

                if ((lbl_bms4_hexfile.Text) == "-")
                {
                    chk_Monitor4.Checked = false;
                    chk_Monitor4.Enabled = false;
                }
                else if ((lbl_bms4_hexfile.Text) == lbl_bms4_system.Text)
                {
                    chk_Monitor4.Enabled = true;

                }


                if (lbl_fpc_hexfile.Text != lbl_fpc_system.Text)
                    chk_FPC.Checked = true;

                if ((lbl_fpc_hexfile.Text) == "-")
                {
                    chk_FPC.Checked = false;
                    chk_FPC.Enabled = false;
                }
                else if ((lbl_fpc_hexfile.Text) == lbl_fpc_system.Text)
                {
                    chk_FPC.Enabled = true;

                }


                if (lbl_boost_hexfile.Text != lbl_boost_system.Text)
                    chk_Boost.Checked = true;

                if ((lbl_boost_hexfile.Text) == "-")
                {
                    chk_Boost.Checked = false;
                    chk_Boost.Enabled = false;
                }
                else if ((lbl_boost_hexfile.Text) == lbl_boost_system.Text)
                {
                    chk_Boost.Enabled = true;

                }
                
                DirectoryInfo dirInfo = new DirectoryInfo(System.Environment.CurrentDirectory);
                if (dirInfo != null)
                {
                    FileInfo[] bin_files;
                    bin_files = dirInfo.GetFiles("*.bin", SearchOption.AllDirectories);
                    for (int i = 0; i < bin_files.Length; i++)
                    {
                        // German web images are matched by "mpfs_img2_german", and the text after
                        // its 'v' becomes the label.
                        if (!IS_english && bin_files[i].Name.Contains("mpfs_img2_german"))
                        {
                            Is_MPFS_Exist = true;
                            var ver = bin_files[i].Name.Split('v');
                            lbl_mpfs_hexfile.Text = ver[1].Substring(0, ver[1].Length - 4);
                        }
                    }
                    if(!Is_MPFS_Exist)
                    {
                        chk_mpfs.Enabled = false;
                    }
                }
                

                    if (lbl_mpfs_hexfile.Text == string.Empty)
                        lbl_mpfs_hexfile.Text = "-";
                    if (lbl_mpfs_hexfile.Text != lbl_mpfs_system.Text)
                        chk_mpfs.Checked = true;

                    if ((lbl_mpfs_hexfile.Text) == "-")
                    {
                        chk_mpfs.Checked = false;
                        chk_mpfs.Enabled = false;
                    }
                    else if ((lbl_mpfs_hexfile.Text) == lbl_mpfs_system.Text)
                    {
                        chk_mpfs.Enabled = true;

                    }
            }
        }

        /// <summary>
        /// Enables all ten boxes before a scan, so only the per-controller rules afterwards decide
        /// which ones get disabled.
        /// </summary>
        private void Enablecheckboxes()
        {
            chk_SystemControl.Enabled = true;
            chk_UI.Enabled = true;
            chk_BMSControl.Enabled = true;
            chk_Monitor1.Enabled = true;
            chk_Monitor2.Enabled = true;
            chk_Monitor3.Enabled = true;
            chk_Monitor4.Enabled = true;
            chk_FPC.Enabled = true;
            chk_Boost.Enabled = true;
            chk_mpfs.Enabled = true;

        }

        /// <summary>
        /// Go needs a non-empty password before contacting the unit. The username is not checked
        /// here.
        /// </summary>
        private void btn_Go_Click(object sender, EventArgs e)
        {


            if (maskedPassword.TextLength <= 0)
            {
                MessageBox.Show("Please enter password to connect.", "AC6000", MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }
          // Stores the typed address in the static field before CallWebPages, which reads the IP
          // box directly.
          ipaddress = maskedTextIPAddress.Text;
          CallWebPages();
        }
     }
}
