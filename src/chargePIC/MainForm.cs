/*
 * Connects a serial bootloader client, comm, to a Windows Forms window: the constructor attaches
 * handlers to comm's events, and the button handlers call comm's methods. Handlers make every UI
 * change through Ui, which runs it on the window's thread and then sets which buttons are enabled
 * from comm's PortOpen, Login, Hex and HexError flags. Long jobs follow one pattern: a start event
 * sets the progress range through Start, each reply event steps the bar, and the end event logs
 * and, after reads and hex import, redraws the memory list through ShowMem. Load fills the combo
 * boxes by calling comm's list loaders, whose events are handled here.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace chargePIC
{
    public partial class MainForm : Form
    {
        private uartCommunication comm = new uartCommunication();
        /// <summary>
        /// Position i colours messages of the LogMsgType whose numeric value is i, since Log
        /// indexes this array by the cast enum; the eight entries cover values 0 to 7.
        /// </summary>
        private Color[] LogMsgTypeColor = { Color.Blue, Color.Green, Color.Black, Color.DarkOrange, Color.Red, Color.Purple, Color.DarkBlue, Color.Gray };

        public MainForm()
        {
            InitializeComponent();
            // FillList is wrapped in Ui so the combo boxes change on the window's thread whatever
            // thread raises the event; stop bits preselect "One", and if that entry is absent
            // IndexOf gives -1 and FillList leaves nothing selected.
            comm.parityListEvent += (s, e) => Ui(() => FillList(ParityComboBox, e.Str, 0));
            comm.stopBitsListEvent += (s, e) => Ui(() => FillList(StopBitsComboBox, e.Str, Array.IndexOf(e.Str, "One")));
            comm.portNameListEvent += (s, e) => Ui(() => FillList(PortNameComboBox, e.Str, 0));
            // Selecting index 0 raises DeviceComboBox_SelectedIndexChanged, which loads that
            // device's properties and so leads to devicePropertiesEvent below.
            comm.deviceNameListEvent += (s, e) => Ui(() => FillList(DeviceComboBox, (string[])e.Obj, 0));
            // The format skips {0}, so this line carries no timestamp: Name fills {1} and so on
            // through Config2Addr in {7}.
            comm.devicePropertiesEvent += (s, e) => Log(LogMsgType.TipMsg, "{1}: ID {2}, program memory {3} words, EEPROM {4} bytes at {5}, configuration words at {6} and {7}",
                e.Dev.Name, e.Dev.ID, e.Dev.ProgMemSize, e.Dev.EEPROMsize, e.Dev.EEPROMstartAddr, e.Dev.Config1Addr, e.Dev.Config2Addr);
            comm.portOpenEvent += (s, e) => Log(LogMsgType.Normal, LocalStrings.PortOpened, PortNameComboBox.Text);
            comm.portOpenErrorEvent += (s, e) => Log(LogMsgType.Error, LocalStrings.PortOpenError, PortNameComboBox.Text);
            comm.TxLoginEvent += (s, e) => Log(LogMsgType.Outgoing, LocalStrings.ConnectToDeviceStartedAt);
            // Root, size and offset are read from comm when the event fires, so they must already
            // be set by then, which DeviceTests checks.
            comm.RxLoginEvent += (s, e) => Log(LogMsgType.Incoming, LocalStrings.ConnectedToDeviceAt, comm.BLoaderRootAddr, comm.BLoaderSize, comm.BLoaderOffset);
            comm.RxFrameErrorEvent += (s, e) => Log(LogMsgType.Error, LocalStrings.RXFrameError, BitConverter.ToString(e.Buffer));
            // e.Buffer is the same array as comm.LastTx, as DeviceTests asserts, so the frame that
            // failed its checksum goes to the device again.
            comm.chkSumErrorEvent += (s, e) =>
            {
                Log(LogMsgType.Warning, LocalStrings.WritingError, BitConverter.ToString(e.Buffer));
                comm.TxData(e.Buffer);
            };
            comm.startReadMemEvent += (s, e) => Start(e, LocalStrings.ReadMemoryStartedAt);
            // After a read, the memory list is rebuilt from the newly read image with the same
            // view the View program memory button uses.
            comm.endReadMemEvent += (s, e) =>
            {
                Log(LogMsgType.Normal, LocalStrings.ReadMemoryCompletedAt);
                ShowMem(() => comm.ViewProgMem(true));
            };
            comm.startReadEEPROMEvent += (s, e) => Start(e, LocalStrings.ReadEEPROMStartedAt);
            comm.endReadEEPROMEvent += (s, e) =>
            {
                Log(LogMsgType.Normal, LocalStrings.ReadEEPROMCompletedAt);
                ShowMem(comm.ViewEEPROM);
            };
            comm.startEraseMemEvent += (s, e) => Start(e, LocalStrings.EraseMemoryStartedAt);
            comm.endEraseMemEvent += (s, e) => Log(LogMsgType.Normal, LocalStrings.EraseMemoryCompletedAt);
            comm.startWriteMemEvent += (s, e) => Start(e, LocalStrings.WriteMemoryStartedAt);
            comm.endWriteMemEvent += (s, e) => Log(LogMsgType.Normal, LocalStrings.WriteMemoryCompletedAt);
            comm.startWriteMemVerifyEvent += (s, e) => Log(LogMsgType.Normal, LocalStrings.WriteVerifyStartedAt);
            comm.writeMemErrorEvent += (s, e) => Log(LogMsgType.Error, LocalStrings.WriteErrorAt, e.Address, e.Str[0], e.Str[1]);
            comm.endWriteMemVerifyEvent += (s, e) => Log(LogMsgType.Normal, LocalStrings.WriteVerifyCompletedAt);
            comm.startWriteEEPROMEvent += (s, e) => Start(e, LocalStrings.WriteEEPROMStartedAt);
            comm.endWriteEEPROMEvent += (s, e) => Log(LogMsgType.Normal, LocalStrings.WriteEEPROMCompletedAt);
            comm.startWriteEEPROMVerifyEvent += (s, e) => Log(LogMsgType.Normal, LocalStrings.WriteEEPROMVerifyStartedAt);
            comm.writeEEPROMErrorEvent += (s, e) => Log(LogMsgType.Error, LocalStrings.WriteEEPROMErrorAt, e.Address, e.Str[0], e.Str[1]);
            comm.endWriteEEPROMVerifyEvent += (s, e) => Log(LogMsgType.Normal, LocalStrings.WriteEEPROMVerifyCompletedAt);
            // Each reply advances the bar by the Step that Start set, so the bar ends full when
            // Max minus Min equals Step times the reply count; e.g. Min 0, Max 64 and Step 8 fill
            // it after 8 replies.
            comm.RxReadMemEvent += (s, e) => Ui(ProgressBar.PerformStep);
            comm.RxReadEEPROMEvent += (s, e) => Ui(ProgressBar.PerformStep);
            comm.RxEraseMemEvent += (s, e) => Ui(ProgressBar.PerformStep);
            comm.RxWriteMemEvent += (s, e) => Ui(ProgressBar.PerformStep);
            comm.RxWriteEEPROMEvent += (s, e) => Ui(ProgressBar.PerformStep);
            // DeviceTests shows this fires both during hex import and on upload, and that no erase
            // starts in the upload case.
            comm.userAppBoundaryErrorEvent += (s, e) => Log(LogMsgType.Error, LocalStrings.UserAppBoundaryError, comm.UserHighAddr, comm.BLoaderRootAddr);
            comm.runUserAppEvent += (s, e) => Log(LogMsgType.Normal, LocalStrings.Logout);
            // Trailing whitespace, such as a line ending, is trimmed so Log's own newline is not
            // doubled.
            comm.addHexLineEvent += (s, e) => Log(LogMsgType.HexFile, "{1}", e.Str[0].TrimEnd());
            comm.addHexParseLineEvent += (s, e) => Ui(() => HexListView.Items.Add(new ListViewItem(e.Str)));
            comm.hexConfig1Event += (s, e) => Log(LogMsgType.Memory, "Config1: {1}", e.Str[0]);
            comm.hexConfig2Event += (s, e) => Log(LogMsgType.Memory, "Config2: {1}", e.Str[0]);
            comm.endHexImportEvent += (s, e) =>
            {
                Log(LogMsgType.Normal, LocalStrings.ReadHexFileCompletedAt);
                ShowMem(() => comm.ViewProgMem(true));
            };
            // Rows arriving while ShowMem runs are added inside its BeginUpdate, so the list does
            // not repaint row by row.
            comm.addMemListLineEvent += (s, e) => Ui(() => AddMemLine(e));
        }

        // runs on the window's thread what the events of comm ask, then enables the buttons
        private void Ui(Action action)
        {
            // Invoke blocks the calling thread until the delegate has run on the window's thread,
            // so comm's events are shown in the order raised; called from the window's own thread
            // it runs at once rather than queuing.
            Invoke(new EventHandler(delegate
            {
                action();
                UpdateButtons();
            }));
        }

        // logs a message whose {0} is the time and {1}... the arguments
        private void Log(LogMsgType msgType, string format, params object[] args)
        {
            // The text is formatted on the caller's thread before Invoke, so the timestamp marks
            // when the event was raised; e.g. format "{0:T} {1}" with argument COM3 yields the
            // time, a space, COM3 and a newline.
            string msg = string.Format(format, new object[] { DateTime.Now }.Concat(args).ToArray()) + "\n";
            Ui(() =>
            {
                // Moving the selection to the end before setting SelectionColor makes the colour
                // apply only to the appended text, leaving earlier lines unchanged.
                LogRichTextBox.SelectionStart = LogRichTextBox.TextLength;
                LogRichTextBox.SelectionColor = LogMsgTypeColor[(int)msgType];
                LogRichTextBox.AppendText(msg);
                LogRichTextBox.ScrollToCaret();
            });
        }

        /// <summary>
        /// Resets the bar for a new job from the start event's Min, Max and Step; Value goes back
        /// to Minimum last, so a bar left full by the previous job starts empty.
        /// </summary>
        private void Start(uartEventArgs e, string message)
        {
            Log(LogMsgType.Normal, message);
            Ui(() =>
            {
                ProgressBar.Minimum = e.Min;
                ProgressBar.Maximum = e.Max;
                ProgressBar.Step = e.Step;
                ProgressBar.Value = ProgressBar.Minimum;
            });
        }

        /// <summary>
        /// Clears the memory list and lets view refill it, with BeginUpdate and EndUpdate so the
        /// list repaints once; any Ui call reached while view runs executes immediately, since
        /// Invoke on the window's own thread does not queue.
        /// </summary>
        private void ShowMem(Action view)
        {
            Ui(() =>
            {
                MemListView.BeginUpdate();
                MemListView.Items.Clear();
                view();
                MemListView.EndUpdate();
            });
        }

        /// <summary>
        /// Colours one row by column: the first cell is the address, the last the ASCII text and
        /// those between data, so a ten-cell row gets cell 0, cell 9 and cells 1 to 8; a row in the
        /// bootloader's protected area gets the bootloader colour in every cell instead.
        /// </summary>
        private void AddMemLine(uartEventArgs e)
        {
            // With UseItemStyleForSubItems left true the list would draw every cell in the item's
            // own colour and ignore the per-cell colours set below.
            var lvi = new ListViewItem(e.Str) { UseItemStyleForSubItems = false };
            for (int i = 0; i < lvi.SubItems.Count; i++)
            {
                MessageType type = i == 0 ? MessageType.Address : i == lvi.SubItems.Count - 1 ? MessageType.ASCII : MessageType.Data;
                lvi.SubItems[i].ForeColor = Memory.MessageColor[(int)(e.ProtectedArea ? MessageType.Bootloader : type)];
            }
            MemListView.Items.Add(lvi);
        }

        /// <summary>
        /// Replaces the entries rather than appending, so reloading a list does not duplicate them;
        /// an index of -1 or one past the end leaves nothing selected.
        /// </summary>
        private static void FillList(ComboBox box, object[] items, int selected)
        {
            box.Items.Clear();
            box.Items.AddRange(items);
            if (selected >= 0 && selected < items.Length)
                box.SelectedIndex = selected;
        }

        /// <summary>
        /// Button state comes from comm's flags alone: Connect needs an open port, the reads,
        /// EEPROM write and Run need a login, and program write also needs an imported hex file
        /// without an error; import and the view buttons stay as they are.
        /// </summary>
        private void UpdateButtons()
        {
            ConnectButton.Enabled = comm.PortOpen;
            ReadMemButton.Enabled = ReadEEPROMButton.Enabled = WriteEEPROMButton.Enabled = RunButton.Enabled = comm.Login;
            WriteProgButton.Enabled = comm.Login && comm.Hex && !comm.HexError;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            Log(LogMsgType.Normal, LocalStrings.ApplicationStartedAt);
            // Index 0 picks the first item the designer added: 9600 baud and 8 data bits.
            BaudRateComboBox.SelectedIndex = DataBitsComboBox.SelectedIndex = 0;
            // The list events handled in the constructor fill the port, parity, stop bits and
            // device boxes.
            comm.PortName_LoadList();
            comm.Parity_LoadList();
            comm.StopBits_LoadList();
            comm.Device_LoadNameList();
        }

        private void PortNameComboBox_DropDown(object sender, EventArgs e)
        {
            comm.RefreshComPortList(PortNameComboBox.Items.Cast<string>().ToList(), PortNameComboBox.SelectedItem);
        }

        private void DeviceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            comm.Device_LoadProperties((string)DeviceComboBox.SelectedItem);
        }

        private void OpenPortButton_Click(object sender, EventArgs e)
        {
            // Baud rate and data bits go as displayed text, stop bits and parity as the selected
            // strings such as "One" and "None", the same form DeviceTests passes.
            comm.OpenPort(BaudRateComboBox.Text, DataBitsComboBox.Text, (string)StopBitsComboBox.SelectedItem, (string)ParityComboBox.SelectedItem, PortNameComboBox.Text);
            UpdateButtons();
        }

        private void ConnectButton_Click(object sender, EventArgs e)
        {
            comm.TxLogin();
        }

        private void ImportHexButton_Click(object sender, EventArgs e)
        {
            if (OpenHexFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            Log(LogMsgType.Normal, LocalStrings.ReadHexFileStartedAt);
            // ImportHexFile adds rows through addHexParseLineEvent, so the list is cleared first
            // and held in BeginUpdate until the import returns.
            HexListView.BeginUpdate();
            HexListView.Items.Clear();
            comm.ImportHexFile(OpenHexFileDialog.FileName);
            HexListView.EndUpdate();
            // A new file can change Hex and HexError, which gate the program write button.
            UpdateButtons();
        }

        private void ViewProgMemButton_Click(object sender, EventArgs e)
        {
            ShowMem(() => comm.ViewProgMem(true));
        }

        private void ViewEEPROMButton_Click(object sender, EventArgs e)
        {
            ShowMem(comm.ViewEEPROM);
        }

        private void ReadMemButton_Click(object sender, EventArgs e)
        {
            comm.DownLoadMemory();
        }

        private void ReadEEPROMButton_Click(object sender, EventArgs e)
        {
            comm.DownLoadEEPROM();
        }

        private void WriteProgButton_Click(object sender, EventArgs e)
        {
            comm.UpLoadUserApp();
        }

        private void WriteEEPROMButton_Click(object sender, EventArgs e)
        {
            comm.UploadUserData();
        }

        private void RunButton_Click(object sender, EventArgs e)
        {
            // RunUserApp ends the login, as DeviceTests shows, so this refresh disables the
            // buttons that need it.
            comm.RunUserApp();
            UpdateButtons();
        }

        private void TimeOutCalculatorButton_Click(object sender, EventArgs e)
        {
            // The calculator is modal and is disposed as soon as it closes.
            using (var form = new TimeOutCalculForm())
                form.ShowDialog(this);
        }
    }
}
