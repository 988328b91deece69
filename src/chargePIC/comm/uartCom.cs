/*
 * Talks to a device over a serial port: it opens the port, logs in, reads and writes program
 * memory and EEPROM one word per frame, imports Intel HEX images into an in-memory copy, and
 * reports each step to the user interface through events. Incoming bytes are queued by
 * comPort_DataReceived and dispatched by the queue's first byte to an Rx handler, which stores the
 * reply and sends the next request, so every transfer is a chain driven by the device's answers
 * until the current plan is exhausted. Device_LoadProperties must run first because it is the only
 * code that allocates progMem, dataEEPROM and the verify snapshots; TxLogin then supplies the
 * protected-area bounds that DownLoadBLoader, ImportHexFile and UpLoadUserApp rely on. An upload
 * runs an erase pass, a write pass, then a read-back that is compared with a snapshot taken before
 * the reading starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace chargePIC
{
    /// <summary>
    /// One instance owns the SerialPort and all transfer state; the Rx handlers advance whichever
    /// plan, plan index and Index are current, so starting a second transfer before the first ends
    /// would interleave the two chains.
    /// </summary>
    class uartCommunication
    {
        //****** protocol constants ************
        internal const byte LOGIN_TO_DEVICE = 0x01;
        /// <summary>
        /// Together with LOGIN_TO_DEVICE above, each command is one byte that opens a request frame
        /// and, echoed by the device, opens the reply; the receive dispatcher keys on that first
        /// byte.
        /// </summary>
        internal const byte WRITE_TO_PROG = 0x02;
        internal const byte WRITE_TO_EEPROM = 0x04;
        internal const byte READ_PROG = 0x08;
        internal const byte READ_EEPROM = 0x10;
        internal const byte ERASE_PROG = 0x20;
        /// <summary>
        /// Sent by RunUserApp; comPort_DataReceived does not accept this value as the head of a
        /// reply.
        /// </summary>
        internal const byte LOGOUT_OF_DEVICE = 0x80;
        /// <summary>
        /// Arrives only from the device; on receipt ChkSumError hands LastTx to listeners.
        /// </summary>
        internal const byte CHECKSUM_ERROR = 0x3F;
        //***************************************

        private Memory progMem;
        /// <summary>
        /// Both memory images, progMem above and this one, stay null until
        /// GetDevicePropertyEventArg allocates them for the chosen device.
        /// </summary>
        private Memory dataEEPROM;
        /// <summary>
        /// Snapshots taken just before a verify read-back; WriteMemoryVerify and WriteEEPROMVerify
        /// compare them with the tables refilled from the device.
        /// </summary>
        private Word[] CopyProg;
        private Word[] CopyData;

        public delegate void uartEventsHandler(object sender, uartEventArgs e);
        public event uartEventsHandler uartLoginEvent;//handler for any uart events, takes an array of characters that can be encoded
        public event uartEventsHandler parityListEvent;
        public event uartEventsHandler stopBitsListEvent;
        public event uartEventsHandler portNameListEvent;
        public event uartEventsHandler deviceNameListEvent;
        public event uartEventsHandler devicePropertiesEvent;
        public event uartEventsHandler portOpenEvent;
        public event uartEventsHandler addHexParseLineEvent;
        public event uartEventsHandler addHexLineEvent;
        public event uartEventsHandler hexConfig1Event;
        public event uartEventsHandler hexConfig2Event;
        public event uartEventsHandler endHexImportEvent;
        public event uartEventsHandler userHighAddrEvent;
        public event uartEventsHandler userAppBoundaryErrorEvent;
        public event uartEventsHandler portOpenErrorEvent;
        public event uartEventsHandler RxLoginEvent;//fired when a message is received from the device
        public event uartEventsHandler TxLoginEvent;//fired when a message is sent to the device
        public event uartEventsHandler RxFrameErrorEvent; //fired when a bad frame is received from the device
        /// <summary>
        /// Each operation has a start event carrying Min, Max and Step of the current interval and
        /// Tx/Rx events per frame; end events close each interval for erase and write, but the
        /// whole plan for reads.
        /// </summary>
        public event uartEventsHandler startReadMemEvent;
        public event uartEventsHandler RxReadMemEvent;
        public event uartEventsHandler TxReadMemEvent;
        public event uartEventsHandler endReadMemEvent;
        public event uartEventsHandler startReadEEPROMEvent;
        public event uartEventsHandler RxReadEEPROMEvent;
        public event uartEventsHandler TxReadEEPROMEvent;
        public event uartEventsHandler endReadEEPROMEvent;
        public event uartEventsHandler startEraseMemEvent;
        public event uartEventsHandler RxEraseMemEvent;
        public event uartEventsHandler TxEraseMemEvent;
        public event uartEventsHandler endEraseMemEvent;
        public event uartEventsHandler startWriteMemEvent;
        public event uartEventsHandler RxWriteMemEvent;
        public event uartEventsHandler TxWriteMemEvent;
        public event uartEventsHandler endWriteMemEvent;
        public event uartEventsHandler startWriteMemVerifyEvent;
        public event uartEventsHandler writeMemErrorEvent;
        public event uartEventsHandler endWriteMemVerifyEvent;
        public event uartEventsHandler chkSumErrorEvent;
        public event uartEventsHandler startWriteEEPROMEvent;
        public event uartEventsHandler RxWriteEEPROMEvent;
        public event uartEventsHandler TxWriteEEPROMEvent;
        public event uartEventsHandler endWriteEEPROMEvent;
        public event uartEventsHandler startWriteEEPROMVerifyEvent;
        public event uartEventsHandler writeEEPROMErrorEvent;
        public event uartEventsHandler endWriteEEPROMVerifyEvent;

        public event uartEventsHandler runUserAppEvent;
        public event uartEventsHandler addMemListLineEvent;

        /// <summary>
        /// Device properties are looked up on this settings object by property name through
        /// reflection in GetPropertyVal.
        /// </summary>
        SettingsDevice settings = SettingsDevice.Default;
        private SerialPort comPort = new SerialPort();
        /// <summary>
        /// Holds bytes across DataReceived calls so a reply split over several reads is handled
        /// once its full length is present; GetRxEventArg empties it.
        /// </summary>
        private Queue<byte> receivedData = new Queue<byte>();

        public string BaudRate { get; set; }
        public string Parity { get; set; }
        public string StopBits { get; set; }
        public string DataBits { get; set; }
        public string PortName { get; set; }
        public bool IsOpen { get; set; }

        public bool PortOpen { get; private set; }
        /// <summary>
        /// Set by RxLogin and cleared by RunUserApp; ImportHexFile runs its boundary check only
        /// while this is true.
        /// </summary>
        public bool Login { get; private set; }
        /// <summary>
        /// Shared by program and EEPROM transfers: when true, the end of a read pass leads into the
        /// comparison instead of just ending.
        /// </summary>
        public bool Verify { get; private set; }
        public bool Read { get; private set; }
        public int config1Addr { get; private set; }
        public int config2Addr { get; private set; }
        public int EEPROMstartAddr { get; private set; }

        public bool Hex { get; private set; }
        public bool HexError { get; private set; }

        /// <summary>
        /// The three BLoader values come from the login reply and stay 0 until then; they bound the
        /// areas read by DownLoadBLoader and the user range written by UpLoadUserApp.
        /// </summary>
        public int BLoaderRootAddr { get; private set; }
        public int BLoaderSize { get; private set; }
        public int BLoaderOffset { get; private set; }
        /// <summary>
        /// Highest word address stored into progMem by the last ImportHexFile; UpLoadUserApp rounds
        /// it up to a 32-word row.
        /// </summary>
        public int UserHighAddr { get; private set; }
        public bool Erase { get; private set; }
        /// <summary>
        /// Copy of the most recent write frame, handed to chkSumErrorEvent listeners when the
        /// device reports a checksum error.
        /// </summary>
        public byte[] LastTx { get; private set; }
        public bool Write { get; private set; }

        public int EEPROMsize { get; private set; }

        /// <summary>
        /// The receive handler is subscribed once for the life of the object; OpenPort reconfigures
        /// this same SerialPort, so closing and reopening needs no new subscription.
        /// </summary>
        public uartCommunication()
        {
            Login = PortOpen = Hex = false;
            comPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
            if (Type.GetType("Mono.Runtime") != null) //Mono's SerialPort never raises DataReceived: poll for what arrives
                new System.Threading.Thread(() =>
                {
                    // The loop never exits; as a background thread it ends with the process.
                    // Passing null event args is harmless because the receive handler never reads
                    // them.
                    while (true)
                        try
                        {
                            if (comPort.IsOpen && comPort.BytesToRead > 0) comPort_DataReceived(comPort, null);
                            else System.Threading.Thread.Sleep(1);
                        }
                        catch (Exception) { } //port closed meanwhile
                }) { IsBackground = true }.Start();
        }

        //Low level rx events definition
        protected virtual void onParityListEvent(uartEventArgs e)
        {
            // Every on...Event method raises its event only when a handler is attached,
            // synchronously on the calling thread; those reached from comPort_DataReceived
            // therefore run on the serial receive thread (or the polling thread under Mono), so
            // Windows Forms handlers must marshal to the UI thread themselves.
            if (parityListEvent != null)
            {
                parityListEvent(this, e);
            }
        }

        protected virtual void onStopBitsListEvent(uartEventArgs e)
        {
            if (stopBitsListEvent != null)
            {
                stopBitsListEvent(this, e);
            }
        }

        protected virtual void onPortNameListEvent(uartEventArgs e)
        {
            if (portNameListEvent != null)
            {
                portNameListEvent(this, e);
            }
        }

        protected virtual void onDeviceNameListEvent(uartEventArgs e)
        {
            if (deviceNameListEvent != null)
            {
                deviceNameListEvent(this, e);
            }
        }

        protected virtual void onDevicePropertiesEvent(uartEventArgs e)
        {
            if (devicePropertiesEvent != null)
            {
                devicePropertiesEvent(this, e);
            }
        }

        protected virtual void onPortOpenEvent(uartEventArgs e)
        {
            if (portOpenEvent != null)
                portOpenEvent(this, e);
        }

        protected virtual void onPortOpenErrorEvent(uartEventArgs e)
        {
            if (portOpenErrorEvent != null)
                portOpenErrorEvent(this, e);
        }
       
        protected virtual void onTxLoginEvent(uartEventArgs e)
        {
            if (TxLoginEvent != null)//if listeners registered
                TxLoginEvent(this, e);
        }
        
        protected virtual void onRxLoginEvent(uartEventArgs e)
        {
            if (RxLoginEvent != null)//if listeners registered
                RxLoginEvent(this, e);
        }
        
        protected virtual void onRxFrameErrorEvent(uartEventArgs e)
        {
            if (RxFrameErrorEvent != null)//if listeners registered
                RxFrameErrorEvent(this, e);
        }

        protected virtual void onStartReadMemEvent(uartEventArgs e)
        {
            if (startReadMemEvent != null)
                startReadMemEvent(this, e);
        }

        protected virtual void onTxReadMemEvent(uartEventArgs e)
        {
            if (TxReadMemEvent != null)
                TxReadMemEvent(this, e);
        }
        
        protected virtual void onRxReadMemEvent(uartEventArgs e)
        {
            if (RxReadMemEvent != null)
                RxReadMemEvent(this, e);
        }
        
        protected virtual void onEndReadMemEvent(uartEventArgs e)
        {
            if (endReadMemEvent != null)
                endReadMemEvent(this, e);
        }

        protected virtual void onStartReadEEPROMEvent(uartEventArgs e)
        {
            if (startReadEEPROMEvent != null)
                startReadEEPROMEvent(this, e);
        }

        protected virtual void onTxReadEEPROMEvent(uartEventArgs e)
        {
            if (TxReadEEPROMEvent != null)
                TxReadEEPROMEvent(this, e);
        }
        
        protected virtual void onRxReadEEPROMEvent(uartEventArgs e)
        {
            if (RxReadEEPROMEvent != null)
                RxReadEEPROMEvent(this, e);
        }
        
        protected virtual void onEndReadEEPROMEvent(uartEventArgs e)
        {
            if (endReadEEPROMEvent != null)
                endReadEEPROMEvent(this, e);
        }

        protected virtual void onStartEraseMemEvent(uartEventArgs e)
        {
            if (startEraseMemEvent != null)
                startEraseMemEvent(this, e);
        }

        protected virtual void onTxEraseMemEvent(uartEventArgs e)
        {
            if (TxEraseMemEvent != null)
                TxEraseMemEvent(this, e);
        }
        
        protected virtual void onRxEraseMemEvent(uartEventArgs e)
        {
            if (RxEraseMemEvent != null)
                RxEraseMemEvent(this, e);
        }
        
        protected virtual void onEndEraseMemEvent(uartEventArgs e)
        {
            if (endEraseMemEvent != null)
                endEraseMemEvent(this, e);
        }

        protected virtual void onStartWriteMemEvent(uartEventArgs e)
        {
            if (startWriteMemEvent != null)
                startWriteMemEvent(this, e);
        }

        protected virtual void onTxWriteMemEvent(uartEventArgs e)
        {
            if (TxWriteMemEvent != null)
                TxWriteMemEvent(this, e);
        }
        
        protected virtual void onRxWriteMemEvent(uartEventArgs e)
        {
            if (RxWriteMemEvent != null)
                RxWriteMemEvent(this, e);
        }
        
        protected virtual void onEndWriteMemEvent(uartEventArgs e)
        {
            if (endWriteMemEvent != null)
                endWriteMemEvent(this, e);
        }

        protected virtual void onStartWriteMemVerifyEvent(uartEventArgs e)
        {
            if (startWriteMemVerifyEvent != null)
                startWriteMemVerifyEvent(this, e);
        }
        
        protected virtual void onWriteMemErrorEvent(uartEventArgs e)
        {
            if (writeMemErrorEvent != null)
                writeMemErrorEvent(this, e);
        }
        
        protected virtual void onEndWriteMemVerifyEvent(uartEventArgs e)
        {
            if (endWriteMemVerifyEvent != null)
                endWriteMemVerifyEvent(this, e);
        }

        protected virtual void onChkSumErrorEvent(uartEventArgs e)
        {
            if (chkSumErrorEvent != null)
                chkSumErrorEvent(this, e);
        }
        
        protected virtual void onStartWriteEEPROMEvent(uartEventArgs e)
        {
            if (startWriteEEPROMEvent != null)
                startWriteEEPROMEvent(this, e);
        }

        protected virtual void onTxWriteEEPROMEvent(uartEventArgs e)
        {
            if (TxWriteEEPROMEvent != null)
                TxWriteEEPROMEvent(this, e);
        }
        
        protected virtual void onRxWriteEEPROMEvent(uartEventArgs e)
        {
            if (RxWriteEEPROMEvent != null)
                RxWriteEEPROMEvent(this, e);
        }
        
        protected virtual void onEndWriteEEPROMEvent(uartEventArgs e)
        {
            if (endWriteEEPROMEvent != null)
                endWriteEEPROMEvent(this, e);
        }

        protected virtual void onStartWriteEEPROMVerifyEvent(uartEventArgs e)
        {
            if (startWriteEEPROMVerifyEvent != null)
                startWriteEEPROMVerifyEvent(this, e);
        }

        protected virtual void onWriteEEPROMErrorEvent(uartEventArgs e)
        {
            if (writeEEPROMErrorEvent != null)
                writeEEPROMErrorEvent(this, e);
        }

        protected virtual void onEndWriteEEPROMVerifyEvent(uartEventArgs e)
        {
            if (endWriteEEPROMVerifyEvent != null)
                endWriteEEPROMVerifyEvent(this, e);
        }

        protected virtual void onAddMemListLineEvent(uartEventArgs e)
        {
            if (addMemListLineEvent != null)
                addMemListLineEvent(this, e);
        }

        protected virtual void onAddHexParseLineEvent(uartEventArgs e)
        {
            if (addHexParseLineEvent != null)
                addHexParseLineEvent(this, e);
        }

        protected virtual void onAddHexLineEvent(uartEventArgs e)
        {
            if (addHexLineEvent != null)
                addHexLineEvent(this, e);
        }
        protected virtual void onHexConfig1Event(uartEventArgs e)
        {
            if (hexConfig1Event != null)
                hexConfig1Event(this, e);
        }
        protected virtual void onHexConfig2Event(uartEventArgs e)
        {
            if (hexConfig2Event != null)
                hexConfig2Event(this, e);
        }
        protected virtual void onEndHexImportEvent(uartEventArgs e)
        {
            if (endHexImportEvent != null)
                endHexImportEvent(this, e);
        }

        private void onUserHighAddrEvent(uartEventArgs e)
        {
            if (userHighAddrEvent != null)
                userHighAddrEvent(this, e);
        }
        private void onUserAppBoundaryErrorEvent(uartEventArgs e)
        {
            if (userAppBoundaryErrorEvent != null)
                userAppBoundaryErrorEvent(this, e);
        }

        private void onRunUserAppEvent(uartEventArgs e)
        {
            if (runUserAppEvent != null)
                runUserAppEvent(this, e);
        }


        //************ serialPort event management and private functions **************

        private void comPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            //if the com port has been closed or disconnected, do not attempt to read from it
            if (!comPort.IsOpen)
                return;
            // Drains everything the port holds into receivedData, then looks only at the queue's
            // first byte. A handler runs only when the queue holds at least that reply's length
            // (10 bytes for login, 2 for a checksum error, 6 for the rest); otherwise the bytes
            // wait for a later call. Since GetRxEventArg copies and empties the whole queue, any
            // bytes past one reply end up in that reply's buffer.
            byte[] data = new byte[comPort.BytesToRead];
            comPort.Read(data, 0, data.Length);
            data.ToList().ForEach(b => receivedData.Enqueue(b));

            // A call that brought no new bytes leaves the queue alone, even if it already holds a
            // complete reply.
            if (data.Length > 0)
            {
                // An unknown head byte discards the whole queue through GetRxEventArg and is
                // reported as a frame error, which also lets the next frame start on an empty
                // queue.
                if (receivedData.First() != LOGIN_TO_DEVICE
                    && receivedData.First() != WRITE_TO_PROG
                    && receivedData.First() != WRITE_TO_EEPROM
                    && receivedData.First() != READ_PROG
                    && receivedData.First() != READ_EEPROM
                    && receivedData.First() != ERASE_PROG
                    && receivedData.First() != CHECKSUM_ERROR)
                {
                    onRxFrameErrorEvent(GetRxEventArg());
                }
                else if (receivedData.First() == LOGIN_TO_DEVICE && receivedData.Count >= 10)
                {
                    RxLogin();
                }
                else if (receivedData.First() == WRITE_TO_PROG && receivedData.Count >= 6)
                {
                    RxWriteMemory();
                }
                else if (receivedData.First() == WRITE_TO_EEPROM && receivedData.Count >= 6)
                {
                    RxWriteEEPROM();
                }
                else if (receivedData.First() == CHECKSUM_ERROR && receivedData.Count >= 2)
                {
                    ChkSumError();
                }
                else if (receivedData.First() == ERASE_PROG && receivedData.Count >= 6)
                {
                    RxEraseMemory();
                }
                else if (receivedData.First() == READ_PROG && receivedData.Count >= 6)
                {
                    RxReadMemory();
                }
                else if (receivedData.First() == READ_EEPROM && receivedData.Count >= 6)
                {
                    RxReadEEPROM();
                }
            }
        }

        /// <summary>
        /// The names listed here are the strings OpenPort turns back into values with Enum.Parse,
        /// so the chosen text must come from this list, for example "None" or "Even".
        /// </summary>
        public void Parity_LoadList()
        {
            onParityListEvent(new uartEventArgs(Enum.GetNames(typeof(Parity))));
        }

        public void StopBits_LoadList()
        {
            // Lists every StopBits name including "None", which SerialPort refuses on assignment;
            // OpenPort reports such a choice as an open error.
            onStopBitsListEvent(new uartEventArgs(Enum.GetNames(typeof(StopBits))));
        }

        public void PortName_LoadList()
        {
            onPortNameListEvent(new uartEventArgs(OrderedPortNames()));
        }

        public void Device_LoadNameList()
        {
            var e = new uartEventArgs();
            // Unlike the other list loaders, the names travel in Obj rather than through the
            // constructor.
            e.Obj = Enum.GetNames(typeof(DeviceName));
            onDeviceNameListEvent(e);
        }

        public void Device_LoadProperties(string name)
        {
            // Besides raising the event this allocates the memory images and sets the config and
            // EEPROM addresses, so it must run before any transfer or hex import.
            onDevicePropertiesEvent(GetDevicePropertyEventArg(name));
        }

        /// <summary>
        /// Takes every queued byte, not only the current reply's length, and leaves the queue empty
        /// for the next frame.
        /// </summary>
        private uartEventArgs GetRxEventArg()
        {
            var e = new uartEventArgs(); //event args object to be filled
            e.Buffer = new byte[receivedData.Count]; //convert received data queue into byte array
            receivedData.CopyTo(e.Buffer, 0);
            receivedData.Clear();
            return e;
        }

        /// <summary>
        /// Sorts by the number after the first three characters; names of three characters or
        /// fewer, or with a non-numeric tail, get key 0 and come first, keeping their original
        /// order. Example: COM3, COM10, COM4 become COM3, COM4, COM10.
        /// </summary>
        private string[] OrderedPortNames()
        {
            return SerialPort.GetPortNames().OrderBy(a => a.Length > 3 && int.TryParse(a.Substring(3), out int num) ? num : 0).ToArray();
        }

        internal void RefreshComPortList(IEnumerable<string> previousPortNames, object selectedItem)
        {
            // A selectedItem that is not a string arrives as null and so never counts as still
            // available; the returned name only decides whether the list is reloaded.
            string selectedPort = RefreshComPortList(previousPortNames, selectedItem as string);
            if (!string.IsNullOrEmpty(selectedPort))
            {
                PortName_LoadList();
            }
        }

        /// <summary>
        /// Checks ports names currently available against indicated previous port names.  
        /// If different ports detected, returns the new port name. 
        /// </summary>
        /// <param name="PreviousPortNames">the list of ports available when the last call was made.</param>
        /// <param name="CurrentSelection">the current selection as a candidate name to be the port to be open</param>
        private string RefreshComPortList(IEnumerable<string> PreviousPortNames, string CurrentSelection)
        {
            //initialize selection
            string SelectedPort = null;

            //get available ports
            string[] AvailablePorts = SerialPort.GetPortNames();

            //if new COM port detected
            bool IndexChanged = (PreviousPortNames.Except(AvailablePorts).Count() > 0) || (AvailablePorts.Except(PreviousPortNames).Count() > 0);
            // Runs only when the port set changed in either direction. NewPort is the added name
            // that sorts last ordinally, or null when ports only disappeared.
            if (IndexChanged)
            {
                //sort available ports list
                AvailablePorts = OrderedPortNames();

                //get new ports
                string NewPort = SerialPort.GetPortNames().Except(PreviousPortNames).OrderBy(a => a).LastOrDefault();

                // An open port keeps its selection if that name still exists; a closed one prefers
                // a newly plugged port. Example: previous {COM3}, now {COM3, COM5}: closed port
                // gives COM5, open port on COM3 gives COM3.
                if (comPort.IsOpen)
                {
                    //if device still available and port active, keep current selection
                    if (AvailablePorts.Contains(CurrentSelection)) SelectedPort = CurrentSelection;

                    //else, if new port available, keep it
                    else if (!string.IsNullOrEmpty(NewPort)) SelectedPort = NewPort;

                    //else select last port
                    else SelectedPort = AvailablePorts.LastOrDefault();
                }
                else //if port not open currently
                {
                    //if new port, keep it (USB mode check)
                    if (!string.IsNullOrEmpty(NewPort)) SelectedPort = NewPort;

                    //else if, current selection still available (cable replugging)
                    else if (AvailablePorts.Contains(CurrentSelection)) SelectedPort = CurrentSelection;

                    //else select last port 
                    else SelectedPort = AvailablePorts.LastOrDefault();
                }
            }

            // Null means the port set is unchanged or no ports are left.
            return SelectedPort;
        }

        /// <summary>
        /// Each property is read as a string and parsed with HexToInt; a name missing from the
        /// settings yields an empty string from GetPropertyVal. Every call replaces the images and
        /// snapshots, discarding earlier reads and imports.
        /// </summary>
        private uartEventArgs GetDevicePropertyEventArg(string name)
        {
            var e = new uartEventArgs(); //event args object to be returned

            //create new device from name and device properties, contained in settings file
            e.Dev = new Device(name, GetPropertyVal(name + "_ID"), GetPropertyVal(name + "_ProgMemSize"), GetPropertyVal(name + "_EEPROMsize"), GetPropertyVal(name + "_EEPROMstartAddr"), GetPropertyVal(name + "_Config1Addr"), GetPropertyVal(name + "_Config2Addr"));
            config1Addr = e.Dev.Config1Addr.HexToInt();
            config2Addr = e.Dev.Config2Addr.HexToInt();
            EEPROMstartAddr = e.Dev.EEPROMstartAddr.HexToInt();
            EEPROMsize = e.Dev.EEPROMsize.HexToInt();
            progMem = new Memory(e.Dev.ProgMemSize.HexToInt(), true);
            dataEEPROM = new Memory(e.Dev.EEPROMsize.HexToInt(), new Word(0, 0xFF), false);
            // The snapshots match the image lengths so the verify loops can index both tables with
            // the same i.
            CopyProg = new Word[e.Dev.ProgMemSize.HexToInt()];
            CopyData = new Word[e.Dev.EEPROMsize.HexToInt()];
            return e;
        }

        //gets custom setting values by name
        private string GetPropertyVal(string name)
        {
            // Names are matched exactly and case-sensitively and the first match wins. Example:
            // for a device name N, Device_LoadProperties asks for N_ID, N_ProgMemSize and so on.
            string value = "";
            foreach (var property in settings.GetType().GetProperties())
            {
                if (name.Equals(property.Name))
                {
                    // The cast assumes the matched property holds a string.
                    value = (string)property.GetValue(settings, null);
                    break;
                }
            }
            return value;
        }

        //open the communication port
        public void OpenPort(string BaudRate, string DataBits, string StopBits, string Parity, string PortName)
        {
            // Any failure, in parsing the strings or in Open, becomes portOpenErrorEvent with
            // PortOpen false; no exception reaches the caller. An already open port is closed
            // first, so a failed reopen leaves the link closed.
            try
            {

                //close if already open
                if (comPort.IsOpen)
                    comPort.Close();

                //primary settings
                comPort.BaudRate = int.Parse(BaudRate);
                comPort.DataBits = int.Parse(DataBits);
                comPort.StopBits = (StopBits)Enum.Parse(typeof(StopBits), StopBits);
                comPort.Parity = (Parity)Enum.Parse(typeof(Parity), Parity);
                comPort.PortName = PortName;

                comPort.Open(); //open
                // PortOpen is set after the event, so portOpenEvent handlers still see the
                // previous value.
                onPortOpenEvent(new uartEventArgs());
                PortOpen = true;
            }
            catch (Exception)
            {
                onPortOpenErrorEvent(new uartEventArgs());
                PortOpen = false;
            }
        }

        public void TxLogin()
        {
            // The request is the bare command byte with no address or checksum; the reply, at
            // least 10 bytes and starting with the same code, goes to RxLogin.
            var txBuffer = new byte[] { LOGIN_TO_DEVICE }; //ascii-encoded character
            onTxLoginEvent(new uartEventArgs(txBuffer));
            TxData(txBuffer);
        }

        public void RxLogin()
        {
            uartEventArgs e = GetRxEventArg();
            // Bytes 1 to 6 of the reply are three big-endian 16-bit values: root address, size and
            // offset. Example: bytes 0x1F and 0x00 give 0x1F * 256 + 0 = 7936 (0x1F00).
            BLoaderRootAddr = e.Buffer[1] * 16 * 16 + e.Buffer[2];
            BLoaderSize = e.Buffer[3] * 16 * 16 + e.Buffer[4];
            BLoaderOffset = e.Buffer[5] * 16 * 16 + e.Buffer[6];
            // Login is set before listeners run, and the protected area is then read at once with
            // no further caller action.
            Login = true;
            onRxLoginEvent(e);
            DownLoadBLoader();
        }

        private void DownLoadBLoader() //download protected area
        {
            // Two intervals: the first BLoaderOffset words and the block from BLoaderRootAddr for
            // BLoaderSize words. Example: offset 4, root 0x1F00, size 0x100 give [0, 3] and
            // [0x1F00, 0x1FFF]. Clearing Verify keeps the end of reading from starting a
            // comparison.
            progMem.ReadPlan = new MemInterval[2];
            progMem.ReadPlan[0] = new MemInterval(0, BLoaderOffset - 1);
            progMem.ReadPlan[1] = new MemInterval(BLoaderRootAddr, BLoaderRootAddr + BLoaderSize - 1);
            progMem.RPlanIndex = 0;
            Verify = false;
            StartReadMemory();
        }

        public void DownLoadMemory() //download all memory
        {
            progMem.ReadPlan = new MemInterval[1];
            // One interval from 0 through the last word of the protected block, so it depends on
            // the BLoader values from a login. Clearing Hex records that progMem now holds device
            // data rather than an imported file.
            progMem.ReadPlan[0] = new MemInterval(0, BLoaderRootAddr + BLoaderSize - 1);
            progMem.RPlanIndex = 0;
            Verify = false;
            Hex = false;
            StartReadMemory();
        }

        private void StartReadMemory()
        {
            var e = new uartEventArgs();
            e.Min = progMem.ReadPlan[progMem.RPlanIndex].Min;
            e.Max = progMem.ReadPlan[progMem.RPlanIndex].Max;
            e.Step = 1;
            onStartReadMemEvent(e);
            // Passes Min - 1 because TxReadMemory adds one before sending, so the first request is
            // for Min itself.
            TxReadMemory(progMem.ReadPlan[progMem.RPlanIndex].Min - 1);
        }

        private void TxReadMemory(int index)
        {
            progMem.Index = index + 1;
            // On a little-endian host BitConverter puts the int's low byte at index 0, so addr[1],
            // addr[0] sends the lower 16 bits big-endian. Example: 0x1F05 gives the frame 0x08,
            // 0x1F, 0x05.
            byte[] addr = BitConverter.GetBytes(progMem.Index);
            var txBuffer = new byte[] { READ_PROG, addr[1], addr[0] };
            Read = false;
            onTxReadMemEvent(new uartEventArgs(txBuffer));
            TxData(txBuffer);
        }

        private void RxReadMemory()
        {
            uartEventArgs e = GetRxEventArg();
            // The word is stored at the address echoed in the reply, not at progMem.Index, while
            // Index drives the next request, sent from this receive thread.
            int pos = e.Buffer[1] * 16 * 16 + e.Buffer[2];
            progMem.Table[pos].high = e.Buffer[3];
            progMem.Table[pos].low = e.Buffer[4];
            onRxReadMemEvent(e);
            if (progMem.Index < progMem.ReadPlan[progMem.RPlanIndex].Max)
                TxReadMemory(progMem.Index);
            else
            {
                // Once Index reaches the interval's Max the next interval starts; after the last
                // one the end event fires and, during a verify, the comparison follows.
                progMem.RPlanIndex += 1;
                if (progMem.RPlanIndex < progMem.ReadPlan.Length)
                {
                    StartReadMemory();
                }
                else
                {
                    onEndReadMemEvent(new uartEventArgs());

                    if (Verify)
                    {
                        WriteMemoryVerify();
                    }
                }
            }
        }

        //write to serialport
        public void TxData(byte[] buffer)
        {
            // A blocking write of the whole frame, used both by the public starters and from
            // inside the receive handlers; SerialPort.Write throws InvalidOperationException when
            // the port is closed.
            comPort.Write(buffer, 0, buffer.Length);
        }

        internal void ViewProgMem(bool protectedArea)
        {
            // With true, lines touching the protected block or the first BLoaderOffset words are
            // flagged; with false all zeros disable flagging, since DisplayMem skips the range
            // when protectEnd is 0 and no index is below offset 0.
            if (protectedArea == true)
            {
                DisplayMem(progMem, BLoaderRootAddr, BLoaderRootAddr + BLoaderSize - 1, BLoaderOffset);
            }
            else
            {
                DisplayMem(progMem, 0, 0, 0);
            }
        }
        public void ViewProgMem(int protectStart, int protectEnd, int offset)
        {
            DisplayMem(progMem, protectStart, protectEnd, offset);
        }

        public void ViewEEPROM() //no protect
        {
            DisplayMem(dataEEPROM);
        }

        public void ViewEEPROM(int protectBegin, int protectEnd, int offset)
        {
            DisplayMem(dataEEPROM, protectBegin, protectEnd, offset);
        }

        //View Memory
        //display complete Program Memory or EEPROM in listbox
        public void DisplayMem(Memory m, int protectStart = 0, int protectEnd = 0, int offset = 0)
        {
            // One event per 8-word line: Str[0] is the start address in 4 hex digits, Str[1..8]
            // the words, Str[9] the text column with '.' for bytes outside 0x20..0x7F. Only
            // reference equality with progMem marks program memory; any other Memory is shown as
            // EEPROM. Copying 8 words per line needs a table length that is a multiple of 8.
            bool EEPROM;
            if (m == progMem) EEPROM = false;
            else EEPROM = true;

            Word[] lineWords = new Word[8]; //the 8 words of a line

            for (int i = 0; i < m.Table.Length; i = i + 8)
            {
                var displayMemArgs = new uartEventArgs();
                displayMemArgs.Str = new string[10];
                displayMemArgs.EEPROM = EEPROM;
                Array.Copy(m.Table, i, lineWords, 0, 8);
                // Sized from progMem, not m: for a single-byte m only the first 8 slots are filled
                // and the null rest join as empty text.
                string[] ascii = new string[progMem.TwoBytes ? 16 : 8]; //ascii string of 16 or 8 characters
                displayMemArgs.Str[0] = String.Format("{0,4:X4}", i);
                displayMemArgs.ProtectedArea = false;

                for (int j = 0; j < lineWords.Length; j++)
                {
                    if (m.TwoBytes)
                    {
                        displayMemArgs.Str[j + 1] = lineWords[j].WordToString;
                        if (lineWords[j].High > 0x1F && lineWords[j].High < 0x80)
                            ascii[j * 2] = ((char)lineWords[j].High).ToString(); //add ascii char to string
                        else
                            ascii[j * 2] = ".";
                        if (lineWords[j].Low > 0x1F && lineWords[j].Low < 0x80)
                            ascii[(j * 2) + 1] = ((char)lineWords[j].Low).ToString(); //add ascii char to string
                        else
                            ascii[(j * 2) + 1] = ".";
                    }
                    else
                    {
                        // Single-byte memories show WordToString without its first two characters
                        // and only the Low byte as text.
                        displayMemArgs.Str[j + 1] = lineWords[j].WordToString.Substring(2);
                        if (lineWords[j].Low > 0x1F && lineWords[j].Low < 0x80)
                            ascii[j] = ((char)lineWords[j].Low).ToString();
                        else
                            ascii[j] = ".";
                    }

                    if ((i + j < offset))
                    {
                        displayMemArgs.ProtectedArea = true;
                    }
                    else if (protectEnd != 0 && (i + j >= protectStart) && (i + j <= protectEnd))
                    {
                        displayMemArgs.ProtectedArea = true;
                    }
                }
                displayMemArgs.Str[9] = string.Join("", ascii);
                onAddMemListLineEvent(displayMemArgs);
            } // end of main for loop (i)
        } //end of DisplayMem

        //****** Import .hex file ************

        public void ImportHexFile(string hexFile)
        {
            // Parses Intel HEX by fixed character positions: 1-2 byte count, 3-6 load address, 7-8
            // record type, data from 9. Only records whose type ends in '0' are used, which among
            // the standard types selects data records, so extended address records are ignored and
            // load addresses stay within 16 bits.
            int lineNum = 0;
            int i;
            int address = 0;
            string line;
            int byteCount = 0;
            int addrOffset = 0;
            byte[] lineBytes;

            // Reset so the value reflects only this file; contents of progMem and dataEEPROM
            // outside its records are kept from before.
            UserHighAddr = 0;
            var reader = new StreamReader(hexFile, true); //detect unicode if any
            while ((line = reader.ReadLine()) != null) //read complete file
            {
                lineBytes = Encoding.Default.GetBytes(line);

                //add new line to hex memory list 
                uartEventArgs e = new uartEventArgs();
                e.Str = new string[1];
                e.Str[0] = line + "\n";

                e.Buffer = new byte[lineBytes.Length];
                Array.Copy(lineBytes, e.Buffer, lineBytes.Length);
                onAddHexLineEvent(e);
                // Encoding.Default gives one byte per hex character, so byte positions match
                // character positions.
                byteCount = string.Concat((char)lineBytes[1], (char)lineBytes[2]).HexToInt();
                addrOffset = string.Concat((char)lineBytes[3], (char)lineBytes[4], (char)lineBytes[5], (char)lineBytes[6]).HexToInt();
                if (lineBytes[8] == 0x30)
                {
                    for (i = 0; i < byteCount; i = i + 2)
                    {
                        // Byte addresses are halved into word addresses and each word comes low
                        // byte first. Example: record :02001000FF3F... gives addrOffset 0x0010 and
                        // i 0, so address 8, low 0xFF, high 0x3F, and word "3FFF" shown high byte
                        // first.
                        address = (addrOffset + i) / 2;
                        string word = string.Concat((char)lineBytes[11 + 2 * i], (char)lineBytes[12 + 2 * i], (char)lineBytes[9 + 2 * i], (char)lineBytes[10 + 2 * i]);
                        byte highByte = (byte)string.Concat((char)lineBytes[11 + (2 * i)], (char)lineBytes[12 + (2 * i)]).HexToInt();
                        byte lowByte = (byte)string.Concat((char)lineBytes[9 + (2 * i)], (char)lineBytes[10 + (2 * i)]).HexToInt();

                        uartEventArgs HexParseArg = new uartEventArgs();
                        HexParseArg.Str = new string[3];
                        // lineNum counts words, not file lines.
                        HexParseArg.Str[0] = string.Format("{0,4:D4}", ++lineNum);
                        HexParseArg.Str[1] = address.ToString("X4");
                        HexParseArg.Str[2] = word;
                        onAddHexParseLineEvent(HexParseArg);
                        // Words beyond the program image are still listed and checked against the
                        // config and EEPROM addresses, but not stored in progMem.
                        if (address < progMem.Table.Length)
                        {
                            progMem.Table[address].high = highByte;
                            progMem.Table[address].low = lowByte;
                            // Fired for every stored word with that word's address, not the
                            // running maximum.
                            onUserHighAddrEvent(new uartEventArgs(address));
                            UserHighAddr = Math.Max(UserHighAddr, address);

                        }
                        // Add indicator where Configuration bytes are
                        if (address == config1Addr)
                        {
                            onHexConfig1Event(new uartEventArgs(new string[] { word }));
                        }
                        if (address == config2Addr)
                        {
                            onHexConfig2Event(new uartEventArgs(new string[] { word }));
                        }
                        // Add Import points for Data EEPROM
                        if (address >= EEPROMstartAddr)
                        {
                            // Addresses at or above EEPROMstartAddr are also mirrored into the
                            // EEPROM image at address - EEPROMstartAddr, one word per EEPROM slot.
                            dataEEPROM.Table[address - EEPROMstartAddr].high = highByte;
                            dataEEPROM.Table[address - EEPROMstartAddr].low = lowByte;
                        }
                    }
                }
            }
            reader.Close();
            // Hex is set even when the boundary check below fails; HexError carries that result.
            Hex = true;
            onEndHexImportEvent(new uartEventArgs());

            if (Login) //if connected to device
            {
                // Every stored word must lie below BLoaderRootAddr. Example: root 0x1F00 with a
                // highest word at 0x1F00 is an error; 0x1EFF passes.
                if (BLoaderRootAddr <= UserHighAddr)
                {
                    HexError = true;
                    onUserAppBoundaryErrorEvent(new uartEventArgs());
                }
                else
                    HexError = false;
            }
        }//end of Hex Import


        public void UpLoadUserApp()
        {
            // Example: UserHighAddr 0x123 (291): 291 / 32 = 9, so endPoint = 10 * 32 = 320 (0x140)
            // and the plan ends at 0x13F; a value already at a row's last word, 0x11F, gives
            // 0x120, so no extra row is added.
            int endPoint = (UserHighAddr / 32 + 1) * 32; //the end of the row that holds the highest word

            // Repeated here because ImportHexFile checks only while logged in; before a login
            // BLoaderRootAddr is 0, so every image is rejected.
            if (BLoaderRootAddr <= UserHighAddr)
            {
                HexError = true;
                onUserAppBoundaryErrorEvent(new uartEventArgs());
            }
            else
            {
                HexError = false;
                progMem.WritePlan = new MemInterval[1];
                // Writing starts at BLoaderOffset, so words below it are not written.
                progMem.WritePlan[0] = new MemInterval(BLoaderOffset, endPoint - 1);
                progMem.WPlanIndex = 0;
                StartEraseMemory();
            }
        }

        private void StartEraseMemory()
        {
            uartEventArgs e = new uartEventArgs();
            e.Min = progMem.WritePlan[progMem.WPlanIndex].Min;
            e.Max = progMem.WritePlan[progMem.WPlanIndex].Max;
            e.Step = 1;
            onStartEraseMemEvent(e);
            // Passes Min - 0x20 because TxEraseMemory adds 0x20 before sending.
            TxEraseMemory(progMem.WritePlan[progMem.WPlanIndex].Min - 0x20);
        }

        private void TxEraseMemory(int index)
        {
            progMem.Index = index + 0x20;
            byte[] addr = BitConverter.GetBytes(progMem.Index);
            // Each erase frame names the start of a 0x20-word step; the reply carries no data used
            // here.
            byte[] txBuffer = { ERASE_PROG, addr[1], addr[0] };
            Erase = false;
            onTxEraseMemEvent(new uartEventArgs(txBuffer));
            TxData(txBuffer);
        }

        private void RxEraseMemory()
        {
            onRxEraseMemEvent(GetRxEventArg());
            // Continues while Index < Max - 0x20. Example: plan [0, 319] sends 0, 32, ..., 288;
            // then 288 < 287 fails, so 10 frames cover words 0 through 319.
            if (progMem.Index < (progMem.WritePlan[progMem.WPlanIndex].Max - 0x20))
                TxEraseMemory(progMem.Index);
            else
            {
                onEndEraseMemEvent(new uartEventArgs());
                progMem.WPlanIndex += 1;
                if (progMem.WPlanIndex < progMem.WritePlan.Length)
                {
                    StartEraseMemory();
                }
                else
                {
                    // Reset because the write pass walks the same plan again from its first
                    // interval.
                    progMem.WPlanIndex = 0;
                    StartWriteMemory();
                }
            }
        }

        private void StartWriteMemory()
        {
            uartEventArgs e = new uartEventArgs();
            e.Min = progMem.WritePlan[progMem.WPlanIndex].Min;
            e.Max = progMem.WritePlan[progMem.WPlanIndex].Max;
            e.Step = 1;
            onStartWriteMemEvent(e);
            TxWriteMemory(progMem.WritePlan[progMem.WPlanIndex].Min - 1);
        }

        private void TxWriteMemory(int index)
        {
            progMem.Index = index + 1;
            byte[] addr = BitConverter.GetBytes(progMem.Index);
            // The checksum is the low 8 bits of the sum of address and data bytes, computed while
            // byte 0 and the last slot are still 0, so the command byte is left out. Example:
            // address 0x0010, word 0x3FFF: 0x10 + 0x3F + 0xFF = 0x14E, checksum 0x4E.
            var txBuffer = new byte[]{ 0x00, addr[1], addr[0], progMem.Table[progMem.Index].High, progMem.Table[progMem.Index].Low, 0x00 };

            //checksum
            int cs = 0; foreach (byte b in txBuffer) cs += b;
            cs &= 0xFF; txBuffer[txBuffer.Length - 1] = (byte)cs;

            //complete data frame to transfer
            txBuffer[0] = WRITE_TO_PROG;

            onTxWriteMemEvent(new uartEventArgs(txBuffer));

            //copy command data to buffer for last command repeat feature
            LastTx = new byte[txBuffer.Length];
            Array.Copy(txBuffer, LastTx, txBuffer.Length);
            Write = false;
            TxData(txBuffer);
        }

        private void RxWriteMemory()
        {
            // The reply's contents only go to listeners; any reply headed WRITE_TO_PROG with 6 or
            // more bytes moves on to the next word, while a CHECKSUM_ERROR reply goes to
            // ChkSumError and sends nothing further.
            onRxWriteMemEvent(GetRxEventArg());
            if (progMem.Index < progMem.WritePlan[progMem.WPlanIndex].Max)
                TxWriteMemory(progMem.Index);
            else
            {
                onEndWriteMemEvent(new uartEventArgs());
                progMem.WPlanIndex += 1;
                if (progMem.WPlanIndex < progMem.WritePlan.Length)
                {
                    StartWriteMemory();
                }
                else
                {
                    StartWriteMemoryVerify();
                }
            }
        }

        private void StartWriteMemoryVerify()
        {
            // The snapshot is taken before the read-back begins, and Verify = true makes the end
            // of that read call WriteMemoryVerify.
            Array.Copy(progMem.Table, CopyProg, CopyProg.Length);
            //make download plan equal to upload plan (verify)
            progMem.ReadPlan = new MemInterval[progMem.WritePlan.Length];
            Array.Copy(progMem.WritePlan, progMem.ReadPlan, progMem.WritePlan.Length);
            progMem.RPlanIndex = 0;
            Verify = true;
            onStartWriteMemVerifyEvent(new uartEventArgs());
            StartReadMemory();

        }

        private void WriteMemoryVerify()
        {
            if (Verify)
            {
                int ErrorCounter = 0;
                // Compares the whole table, not only the written intervals; each difference raises
                // an event with the address and the strings [value read back, snapshot value].
                for (int i = 0; i < CopyProg.Length; i++)
                {
                    if ((progMem.Table[i].High != CopyProg[i].High) || (progMem.Table[i].Low != CopyProg[i].Low))
                    {
                        onWriteMemErrorEvent(new uartEventArgs(i, new string[] { progMem.Table[i].WordToString, CopyProg[i].WordToString }));
                        ErrorCounter++;
                    }
                }
                Verify = false;
                onEndWriteMemVerifyEvent(new uartEventArgs());
            }
        }

        private void ChkSumError()
        {
            // Drops the rest of the queue and resends nothing; if a listener sends LastTx again
            // with TxData and the device answers with the matching code, the Rx handler continues
            // from the unchanged Index.
            receivedData.Clear();
            onChkSumErrorEvent(new uartEventArgs(LastTx));
        }
        
        //EEPROM FUNCTIONS

        public void DownLoadEEPROM() //download all EEPROM
        {
            dataEEPROM.ReadPlan = new MemInterval[1];
            // Covers addresses 0 to EEPROMsize - 1 counted within the EEPROM, not as program
            // addresses.
            dataEEPROM.ReadPlan[0] = new MemInterval(0, EEPROMsize - 1);
            dataEEPROM.RPlanIndex = 0;
            Verify = false;
            Hex = false;
            StartReadEEPROM();
        }

        private void StartReadEEPROM()
        {
            var args = new uartEventArgs();
            args.Min = dataEEPROM.ReadPlan[dataEEPROM.RPlanIndex].Min;
            args.Max = dataEEPROM.ReadPlan[dataEEPROM.RPlanIndex].Max;
            args.Step = 1;
            onStartReadEEPROMEvent(args);
            TxReadEEPROM(dataEEPROM.ReadPlan[dataEEPROM.RPlanIndex].Min - 1);
        }

        private void TxReadEEPROM(int index)
        {
            dataEEPROM.Index = index + 1;
            byte[] addr = BitConverter.GetBytes(dataEEPROM.Index);
            // Same frame layout as TxReadMemory, with READ_EEPROM and the EEPROM image's own
            // Index.
            var txBuffer = new byte[] { READ_EEPROM, addr[1], addr[0] };
            Read = false;
            onTxReadEEPROMEvent(new uartEventArgs(txBuffer));
            TxData(txBuffer);
        }

        private void RxReadEEPROM()
        {
            uartEventArgs e = GetRxEventArg();
            // As with program memory, the reply's echoed address chooses the slot and Index
            // chooses the next request.
            int pos = e.Buffer[1] * 16 * 16 + e.Buffer[2];
            dataEEPROM.Table[pos].high = e.Buffer[3];
            dataEEPROM.Table[pos].low = e.Buffer[4];
            onRxReadEEPROMEvent(e);
            if (dataEEPROM.Index < dataEEPROM.ReadPlan[dataEEPROM.RPlanIndex].Max)
                TxReadEEPROM(dataEEPROM.Index);
            else
            {
                dataEEPROM.RPlanIndex += 1;
                if (dataEEPROM.RPlanIndex < dataEEPROM.ReadPlan.Length)
                {
                    StartReadEEPROM();
                }
                else
                {
                    onEndReadEEPROMEvent(new uartEventArgs());
                    if (Verify)
                    {
                        WriteEEPROMVerify();
                    }
                }
            }
        }

        public void UploadUserData()
        {
            // Writes every EEPROM word with no erase pass, from whatever the image holds: an
            // import, a previous read, or its initial contents.
            dataEEPROM.WritePlan = new MemInterval[1];
            dataEEPROM.WritePlan[0] = new MemInterval(0, EEPROMsize - 1);
            dataEEPROM.WPlanIndex = 0;
            StartWriteEEPROM();
        }

        private void StartWriteEEPROM()
        {
            uartEventArgs e = new uartEventArgs();
            e.Min = dataEEPROM.WritePlan[dataEEPROM.WPlanIndex].Min;
            e.Max = dataEEPROM.WritePlan[dataEEPROM.WPlanIndex].Max;
            e.Step = 1;
            onStartWriteEEPROMEvent(e);
            TxWriteEEPROM(dataEEPROM.WritePlan[dataEEPROM.WPlanIndex].Min - 1);
        }

        private void TxWriteEEPROM(int index)
        {
            dataEEPROM.Index = index + 1;
            byte[] addr = BitConverter.GetBytes(dataEEPROM.Index);
            // Same layout and checksum rule as TxWriteMemory, with WRITE_TO_EEPROM placed after
            // the checksum is computed.
            var txBuffer = new byte[] { 0x00, addr[1], addr[0], dataEEPROM.Table[dataEEPROM.Index].High, dataEEPROM.Table[dataEEPROM.Index].Low, 0x00 };

            //checksum
            int cs = 0; foreach (byte b in txBuffer) cs += b;
            cs &= 0xFF; txBuffer[txBuffer.Length - 1] = (byte)cs;

            //complete data frame to transfer
            txBuffer[0] = WRITE_TO_EEPROM;

            onTxWriteEEPROMEvent(new uartEventArgs(txBuffer));

            //copy command data to buffer for last command repeat feature
            LastTx = new byte[txBuffer.Length];
            Array.Copy(txBuffer, LastTx, txBuffer.Length);
            Write = false;
            TxData(txBuffer);
        }

        private void RxWriteEEPROM()
        {
            onRxWriteEEPROMEvent(GetRxEventArg());
            // Same flow as RxWriteMemory, ending in the EEPROM verify read-back instead of the
            // program one.
            if (dataEEPROM.Index < dataEEPROM.WritePlan[dataEEPROM.WPlanIndex].Max)
                TxWriteEEPROM(dataEEPROM.Index);
            else
            {
                onEndWriteEEPROMEvent(new uartEventArgs());
                dataEEPROM.WPlanIndex += 1;
                if (dataEEPROM.WPlanIndex < dataEEPROM.WritePlan.Length)
                {
                    StartWriteEEPROM();
                }
                else
                {
                    StartWriteEEPROMVerify();
                }
            }
        }

        private void StartWriteEEPROMVerify()
        {
            Array.Copy(dataEEPROM.Table, CopyData, CopyData.Length);
            //make download plan equal to upload plan (verify)
            dataEEPROM.ReadPlan = new MemInterval[1];
            // Only the first write interval is copied into the read plan, which matches the single
            // interval UploadUserData builds.
            Array.Copy(dataEEPROM.WritePlan, dataEEPROM.ReadPlan, 1);
            dataEEPROM.RPlanIndex = 0;
            Verify = true;
            onStartWriteEEPROMVerifyEvent(new uartEventArgs());
            StartReadEEPROM();
        }

        private void WriteEEPROMVerify()
        {
            int ErrorCounter = 0;
            // Same comparison as WriteMemoryVerify, over the whole EEPROM image.
            for (int i = 0; i < CopyData.Length; i++)
            {
                if ((dataEEPROM.Table[i].High != CopyData[i].High) || (dataEEPROM.Table[i].Low != CopyData[i].Low))
                {
                    onWriteEEPROMErrorEvent(new uartEventArgs(i, new string[] { dataEEPROM.Table[i].WordToString, CopyData[i].WordToString }));
                    ErrorCounter++;
                }
            }
            onEndWriteEEPROMVerifyEvent(new uartEventArgs());
        }
        
        public void RunUserApp()
        {
            // Sends the logout byte and clears Login without waiting; any reply headed
            // LOGOUT_OF_DEVICE would be reported by comPort_DataReceived as a frame error.
            var txBuffer = new byte[] { LOGOUT_OF_DEVICE };
            onRunUserAppEvent(new uartEventArgs(txBuffer));
            TxData(txBuffer);
            Login = false;
        }
    }
}
