/*
 * Holds the shared data types of the program: a memory image of words with address intervals, a
 * device description, a hex parsing helper, resource string lookup and several enums. Memory keeps
 * an array of Word structs filled from one word, plus read and write plans of MemInterval ranges
 * with cursors that callers move. Device keeps its sizes and addresses as hex strings, which
 * HexToInt turns into numbers when they are needed. LocalStrings looks each text up by key in the
 * chargePIC.LocalStrings resources, creating its ResourceManager on first use.
 */
namespace chargePIC
{
    /// <summary>
    /// Two device names, valued 0 and 1 in declaration order.
    /// </summary>
    public enum DeviceName
    {
        PIC16F87,
        PIC16F88,
    }

    /// <summary>
    /// Class with program internal use only
    /// It's a class similar to the one available on chargePIC/LocalStrings.resx file
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class LocalStrings
    {

        /// <summary>
        /// Null until the first lookup through ResourceManager, then kept for the rest of the
        /// process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null by default, in which case each lookup uses the calling thread's UI culture; setting
        /// Culture forces one culture for every property below.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal LocalStrings()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Builds the manager from the embedded resource name and this assembly on first
                // access; later calls reuse the stored instance.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("chargePIC.LocalStrings", typeof(LocalStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each string property looks up the key equal to its own name; GetString returns null when
        /// that key is absent, and throws MissingManifestResourceException when no resource set can
        /// be found at all.
        /// </summary>
        internal static string ApplicationStartedAt {
            get {
                return ResourceManager.GetString("ApplicationStartedAt", resourceCulture);
            }
        }

        internal static string ConnectedToDeviceAt {
            get {
                return ResourceManager.GetString("ConnectedToDeviceAt", resourceCulture);
            }
        }

        internal static string ConnectToDeviceStartedAt {
            get {
                return ResourceManager.GetString("ConnectToDeviceStartedAt", resourceCulture);
            }
        }

        internal static string EraseMemoryCompletedAt {
            get {
                return ResourceManager.GetString("EraseMemoryCompletedAt", resourceCulture);
            }
        }

        internal static string EraseMemoryStartedAt {
            get {
                return ResourceManager.GetString("EraseMemoryStartedAt", resourceCulture);
            }
        }

        internal static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }

        /// <summary>
        /// Parity and StopBits keys are the group name, an underscore and the member name, as in
        /// Parity_Even or StopBits_OnePointFive.
        /// </summary>
        internal static string Parity_Even {
            get {
                return ResourceManager.GetString("Parity_Even", resourceCulture);
            }
        }

        internal static string Parity_Mark {
            get {
                return ResourceManager.GetString("Parity_Mark", resourceCulture);
            }
        }

        internal static string Parity_None {
            get {
                return ResourceManager.GetString("Parity_None", resourceCulture);
            }
        }

        internal static string Parity_Odd {
            get {
                return ResourceManager.GetString("Parity_Odd", resourceCulture);
            }
        }

        internal static string Parity_Space {
            get {
                return ResourceManager.GetString("Parity_Space", resourceCulture);
            }
        }

        internal static string PortClosed {
            get {
                return ResourceManager.GetString("PortClosed", resourceCulture);
            }
        }

        internal static string PortOpened {
            get {
                return ResourceManager.GetString("PortOpened", resourceCulture);
            }
        }

        internal static string PortOpenError {
            get {
                return ResourceManager.GetString("PortOpenError", resourceCulture);
            }
        }

        internal static string ReadEEPROMCompletedAt {
            get {
                return ResourceManager.GetString("ReadEEPROMCompletedAt", resourceCulture);
            }
        }

        internal static string ReadEEPROMStartedAt {
            get {
                return ResourceManager.GetString("ReadEEPROMStartedAt", resourceCulture);
            }
        }

        internal static string ReadHexFileCompletedAt {
            get {
                return ResourceManager.GetString("ReadHexFileCompletedAt", resourceCulture);
            }
        }

        internal static string ReadHexFileStartedAt {
            get {
                return ResourceManager.GetString("ReadHexFileStartedAt", resourceCulture);
            }
        }

        internal static string ReadMemoryCompletedAt {
            get {
                return ResourceManager.GetString("ReadMemoryCompletedAt", resourceCulture);
            }
        }

        internal static string ReadMemoryStartedAt {
            get {
                return ResourceManager.GetString("ReadMemoryStartedAt", resourceCulture);
            }
        }

        internal static string RXFrameError {
            get {
                return ResourceManager.GetString("RXFrameError", resourceCulture);
            }
        }

        internal static string StopBits_None {
            get {
                return ResourceManager.GetString("StopBits_None", resourceCulture);
            }
        }

        internal static string StopBits_One {
            get {
                return ResourceManager.GetString("StopBits_One", resourceCulture);
            }
        }

        internal static string StopBits_OnePointFive {
            get {
                return ResourceManager.GetString("StopBits_OnePointFive", resourceCulture);
            }
        }

        internal static string StopBits_Two {
            get {
                return ResourceManager.GetString("StopBits_Two", resourceCulture);
            }
        }

        internal static string UserAppBoundaryError {
            get {
                return ResourceManager.GetString("UserAppBoundaryError", resourceCulture);
            }
        }

        internal static string WriteEEPROMCompletedAt {
            get {
                return ResourceManager.GetString("WriteEEPROMCompletedAt", resourceCulture);
            }
        }

        internal static string WriteEEPROMErrorAt {
            get {
                return ResourceManager.GetString("WriteEEPROMErrorAt", resourceCulture);
            }
        }

        internal static string WriteEEPROMStartedAt {
            get {
                return ResourceManager.GetString("WriteEEPROMStartedAt", resourceCulture);
            }
        }

        internal static string WriteEEPROMVerifyCompletedAt {
            get {
                return ResourceManager.GetString("WriteEEPROMVerifyCompletedAt", resourceCulture);
            }
        }

        internal static string WriteEEPROMVerifyStartedAt {
            get {
                return ResourceManager.GetString("WriteEEPROMVerifyStartedAt", resourceCulture);
            }
        }

        internal static string WriteError {
            get {
                return ResourceManager.GetString("WriteError", resourceCulture);
            }
        }

        internal static string WriteErrorAt {
            get {
                return ResourceManager.GetString("WriteErrorAt", resourceCulture);
            }
        }

        internal static string WriteMemoryCompletedAt {
            get {
                return ResourceManager.GetString("WriteMemoryCompletedAt", resourceCulture);
            }
        }

        internal static string WriteMemoryStartedAt {
            get {
                return ResourceManager.GetString("WriteMemoryStartedAt", resourceCulture);
            }
        }

        internal static string WriteVerifyCompletedAt {
            get {
                return ResourceManager.GetString("WriteVerifyCompletedAt", resourceCulture);
            }
        }

        internal static string WriteVerifyStartedAt {
            get {
                return ResourceManager.GetString("WriteVerifyStartedAt", resourceCulture);
            }
        }

        /// <summary>
        /// Like every property here, the text comes in resourceCulture when it is set, otherwise in
        /// the thread's UI culture, falling back to the neutral resources.
        /// </summary>
        internal static string WritingError {
            get {
                return ResourceManager.GetString("WritingError", resourceCulture);
            }
        }
    }

    /// <summary>
    /// Classe about memory abstraction.
    /// </summary>
    class Memory
    {
        /// <summary>
        /// Index and the two plan cursors are plain storage; nothing in this class moves them or
        /// checks them against Table or the plan arrays.
        /// </summary>
        private int index;
        private Word[] table;
        /// <summary>
        /// Both plans stay null until assigned; each MemInterval is an inclusive address range.
        /// </summary>
        private MemInterval[] read_plan;
        private int rplan_index;
        private MemInterval[] write_plan;
        private int wplan_index;
        /// <summary>
        /// Only stored here; both constructors default it to true.
        /// </summary>
        private bool twobytes;

        public int Index { get => index; set => index = value; }
        public Word[] Table { get => table; set => table = value; }
        public MemInterval[] ReadPlan { get => read_plan; set => read_plan = value; }
        public int RPlanIndex { get => rplan_index; set => rplan_index = value; }
        public MemInterval[] WritePlan { get => write_plan; set => write_plan = value; }
        public int WPlanIndex { get => wplan_index; set => wplan_index = value; }
        public bool TwoBytes { get => twobytes; set => twobytes = value; }

        /// <summary>
        /// Four colours indexed 0 to 3 and shared by all instances; any other index throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static System.Drawing.Color[] MessageColor = { System.Drawing.Color.Blue, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Red };

        /// <summary>
        /// Fills every word with high 0x3F and low 0xFF, so new Memory(3) holds three words that
        /// each print as 3FFF.
        /// </summary>
        public Memory(int n, bool twoBytes = true) : this(n, new Word(0x3F, 0xFF), twoBytes)
        {
        }

        public Memory(int n, Word w, bool twoBytes = true)
        {
            // Allocates n zeroed words before Populate overwrites them; n of 0 gives an empty
            // table and Populate does nothing, while a negative n throws OverflowException.
            this.Table = new Word[n];
            this.Populate(w);
            this.TwoBytes = twoBytes;
        }

        /// <summary>
        /// Populate the memory using a word reference.
        /// </summary>
        public void Populate(Word w)
        {
            for (int i = 0; i < Table.Length; i++)
            {
                // Word is a struct, so assigning to the array element's fields changes the stored
                // word in place; copying Table[i] into a local first would only change the copy.
                this.Table[i].high = w.high;
                this.Table[i].low = w.low;
            }
        }
    }

    /// <summary>
    /// A program memory word (or an EEPROM byte in low).
    /// </summary>
    struct Word
    {
        /// <summary>
        /// Public fields sit beside the High and Low properties, which lets Populate assign through
        /// an array element directly.
        /// </summary>
        public byte high;
        public byte low;

        public Word(byte high, byte low)
        {
            this.high = high;
            this.low = low;
        }

        public byte High { get => high; set => high = value; }
        /// <summary>
        /// WordToString pads each byte to two uppercase hex digits, high first: Word(0x00, 0x0A)
        /// gives 000A.
        /// </summary>
        public byte Low { get => low; set => low = value; }

        /// <summary>
        /// Four hex digits, high byte first.
        /// </summary>
        public string WordToString => high.ToString("X2") + low.ToString("X2");
    }

    /// <summary>
    /// An interval of memory addresses, both ends included.
    /// </summary>
    class MemInterval
    {
        public int Min { get; }
        public int Max { get; }

        /// <summary>
        /// There is no check that min is at most max; MemInterval(0x10, 0x10) is a one-address
        /// range because both ends count.
        /// </summary>
        public MemInterval(int min, int max)
        {
            Min = min;
            Max = max;
        }
    }

    /// <summary>
    /// A PIC device and its properties, as hex strings from SettingsDevice.
    /// </summary>
    class Device
    {
        /// <summary>
        /// Every value stays a string until a caller converts it with HexToInt, so a value that is
        /// not hex fails only at that point.
        /// </summary>
        public string Name { get; }
        public string ID { get; }
        public string ProgMemSize { get; }
        public string EEPROMsize { get; }
        public string EEPROMstartAddr { get; }
        public string Config1Addr { get; }
        public string Config2Addr { get; }

        /// <summary>
        /// The parameter names hide the properties, hence the this. prefixes; values are stored
        /// exactly as given.
        /// </summary>
        public Device(string name, string ID, string ProgMemSize, string EEPROMsize, string EEPROMstartAddr, string Config1Addr, string Config2Addr)
        {
            Name = name;
            this.ID = ID;
            this.ProgMemSize = ProgMemSize;
            this.EEPROMsize = EEPROMsize;
            this.EEPROMstartAddr = EEPROMstartAddr;
            this.Config1Addr = Config1Addr;
            this.Config2Addr = Config2Addr;
        }
    }

    static class StringExtensions
    {
        /// <summary>
        /// The int that the hex digits of the string give.
        /// </summary>
        public static int HexToInt(this string hex)
        {
            // HexNumber accepts hex digits with optional surrounding white space but no 0x prefix,
            // which throws FormatException; "1000" gives 4096, eight digits are read as a 32-bit
            // pattern so "FFFFFFFF" gives -1, and nine significant digits throw OverflowException.
            return int.Parse(hex, global::System.Globalization.NumberStyles.HexNumber);
        }
    }

    /// <summary>
    /// Used to control log messages styles
    /// </summary>
    public enum LogMsgType { Incoming, Outgoing, Normal, Warning, Error, TipMsg, Memory, HexFile };

    /// <summary>
    /// Used to control the serial messages styles
    /// </summary>
    public enum MessageType { Data, Address, ASCII, Bootloader }
}
