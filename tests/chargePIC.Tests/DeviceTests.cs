/*
 * Runs uartCommunication end to end against the pic.py script, which answers as a PIC16F88
 * bootloader on a path unique to each test. Connect starts the script, waits for its banner, opens
 * the port at 9600 baud, 8 data bits, no parity, one stop bit, and logs in; Await attaches to a
 * job's final event before starting the job and blocks until it fires. The tests cover login
 * addresses, port errors, reads, program and EEPROM writes with verification, the bootloader
 * boundary, running the application and checksum resends, and Dispose stops the script and removes
 * the path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace chargePIC.Tests
{
    // uartCommunication against stubs/pic.py on a pty; needs stubs/ptyioctl.so in LD_PRELOAD
    public class DeviceTests : IDisposable
    {
        /// <summary>
        /// A fresh path per test instance keeps each test's device separate.
        /// </summary>
        readonly string link = "/tmp/chargePIC-test-" + Guid.NewGuid().ToString("N");
        readonly uartCommunication comm = new uartCommunication();
        Process pic;

        public DeviceTests()
        {
            // Loading the device here lets tests import a hex file before Connect.
            comm.Device_LoadProperties("PIC16F88");
        }

        public void Dispose()
        {
            // pic is null in tests that never call Connect, and File.Delete does nothing when the
            // path is absent.
            pic?.Kill();
            File.Delete(link);
        }

        // starts a job and waits for the event that ends it
        static uartEventArgs Await(Action<uartCommunication.uartEventsHandler> subscribe, Action start)
        {
            // Subscribing before start matters because some events are raised inside start itself,
            // such as userAppBoundaryErrorEvent during ImportHexFile; the handler stays attached
            // afterwards, and the test fails if nothing fires within 60 seconds.
            var done = new ManualResetEventSlim();
            uartEventArgs args = null;
            subscribe((s, e) => { args = e; done.Set(); });
            start();
            Assert.True(done.Wait(60000));
            return args;
        }

        // starts the PIC's stand-in, opens its port and logs in
        void Connect(string stubOptions = "")
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the test binaries' folder until a parent holds stubs/pic.py; at the root
            // GetDirectoryName gives null and Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "stubs", "pic.py")))
                dir = Path.GetDirectoryName(dir);
            pic = Process.Start(new ProcessStartInfo("python3", $"{dir}/stubs/pic.py {link} PIC16F88 {stubOptions}") { UseShellExecute = false, RedirectStandardOutput = true });
            // Reading the banner first means the port path exists before OpenPort is called.
            Assert.Equal($"PIC16F88 bootloader on {link}", pic.StandardOutput.ReadLine());
            comm.OpenPort("9600", "8", "One", "None", link);
            Assert.True(comm.PortOpen);
            // Login is awaited through endReadMemEvent, so program memory has been read before
            // Connect returns.
            Await(h => comm.endReadMemEvent += h, comm.TxLogin);
        }

        [Theory]
        [InlineData("")]
        [InlineData("--stray 1")] // a stray byte after the login answer
        public void ConnectReadsTheBootloadersAddressesAndProtectedArea(string stubOptions)
        {
            int[] atLoginEvent = null;
            // Captured inside the handler to prove the three values are set before RxLoginEvent is
            // raised; root 0x0F00 plus size 0x0100 spans 0F00 to 0FFF, hence row 0FF8 is protected
            // and 0EF8 is not.
            comm.RxLoginEvent += (s, e) => atLoginEvent = new[] { comm.BLoaderRootAddr, comm.BLoaderSize, comm.BLoaderOffset };
            Connect(stubOptions);
            Assert.True(comm.Login);
            Assert.Equal(new[] { 0x0F00, 0x0100, 4 }, atLoginEvent);
            // Rows are keyed by four-digit hex address, eight words per row; Str[0] is the address
            // and Str[1] the row's first word.
            var view = HexFile.View(comm, () => comm.ViewProgMem(true));
            Assert.Equal(new[] { "300F", "008A", "2F00", "0000", "3FFF" }, view["0000"].Str.Skip(1).Take(5));
            Assert.Equal("3408", view["0F08"].Str[1]);
            Assert.True(view["0000"].ProtectedArea && view["0FF8"].ProtectedArea);
            Assert.False(view["0008"].ProtectedArea || view["0EF8"].ProtectedArea);
        }

        [Fact]
        public void OpeningAMissingPortRaisesPortOpenError()
        {
            Await(h => comm.portOpenErrorEvent += h, () => comm.OpenPort("9600", "8", "One", "None", link + "-none"));
            Assert.False(comm.PortOpen);
        }

        [Fact]
        public void ReadMemoryAndEEPROMReplaceTheImagesWithTheDevicesWords()
        {
            Connect();
            // The read replaces the imported image, so the expected words are those the device
            // returns.
            comm.ImportHexFile(HexFile.Write());
            Await(h => comm.endReadMemEvent += h, comm.DownLoadMemory);
            Assert.Equal("3FFF", HexFile.View(comm, () => comm.ViewProgMem(true))["0008"].Str[1]);
            Await(h => comm.endReadEEPROMEvent += h, comm.DownLoadEEPROM);
            Assert.Equal("FF", HexFile.View(comm, comm.ViewEEPROM)["0000"].Str[1]);
        }

        [Theory]
        [InlineData(new string[0], "3FFF")]
        [InlineData(new[] { ":02004000AA3FD5" }, "3FAA")] // the highest word at 20, a multiple of 32
        public void WrittenProgramIsVerifiedAndReadBack(string[] extraLines, string word20)
        {
            comm.ImportHexFile(HexFile.Write(extraLines));
            Connect();
            int errors = 0;
            comm.writeMemErrorEvent += (s, e) => errors++;
            Await(h => comm.endWriteMemVerifyEvent += h, comm.UpLoadUserApp);
            Assert.Equal(0, errors);

            // Reloading the device clears both images, so the checks below see only what
            // DownLoadMemory read back.
            comm.Device_LoadProperties("PIC16F88"); // blank images
            Await(h => comm.endReadMemEvent += h, comm.DownLoadMemory);
            var view = HexFile.View(comm, () => comm.ViewProgMem(true));
            Assert.Equal(new[] { "300F", "008A", "2F00", "0000", "3463" }, view["0000"].Str.Skip(1).Take(5));
            Assert.Equal(new[] { "3473", "3421", "2814", "3FFF" }, view["0018"].Str.Skip(1).Take(4));
            Assert.Equal(word20, view["0020"].Str[1]);
        }

        [Theory]
        [InlineData(":021E00000800D8")] // a word at the bootloader's root
        [InlineData(":021E20000800B8", ":02003800BB3FCC")] // a word inside the bootloader, then a lower one
        public void ApplicationReachingTheBootloaderIsNotErased(params string[] extraLines)
        {
            Connect();
            bool erased = false;
            comm.startEraseMemEvent += (s, e) => erased = true;
            Await(h => comm.userAppBoundaryErrorEvent += h, () => comm.ImportHexFile(HexFile.Write(extraLines)));
            Assert.True(comm.HexError);
            // Upload with HexError set raises the boundary error again and never starts an erase.
            Await(h => comm.userAppBoundaryErrorEvent += h, comm.UpLoadUserApp);
            Assert.False(erased);
            // A clean import resets HexError.
            comm.ImportHexFile(HexFile.Write());
            Assert.False(comm.HexError);
        }

        [Fact]
        public void WrittenEEPROMIsVerifiedAndReadBack()
        {
            comm.ImportHexFile(HexFile.Write());
            Connect();
            int errors = 0;
            comm.writeEEPROMErrorEvent += (s, e) => errors++;
            Await(h => comm.endWriteEEPROMVerifyEvent += h, comm.UploadUserData);
            Assert.Equal(0, errors);

            comm.Device_LoadProperties("PIC16F88");
            Await(h => comm.endReadEEPROMEvent += h, comm.DownLoadEEPROM);
            // Str[9] is each row's ASCII cell, so joining them across rows spells the stored text.
            Assert.Equal("EEPROM data", string.Concat(HexFile.View(comm, comm.ViewEEPROM).Values.Select(l => l.Str[9])).Substring(0, 11));
        }

        [Fact]
        public void RunStartsTheUsersApplication()
        {
            Connect();
            comm.RunUserApp();
            // Login is false right after RunUserApp, and the script reports the logout on its
            // output.
            Assert.False(comm.Login);
            Assert.Equal("logout: the user application runs", pic.StandardOutput.ReadLine());
        }

        [Fact]
        public void ChecksumErrorRaisesChkSumErrorWithLastTxWhichIsSentAgain()
        {
            comm.ImportHexFile(HexFile.Write());
            Connect("--noise 3");
            var repeated = new List<byte[]>();
            uartCommunication.uartEventsHandler repeat = (s, e) => { repeated.Add(e.Buffer); comm.TxData(e.Buffer); }; // as the main window does
            comm.chkSumErrorEvent += repeat;
            int errors = 0;
            comm.writeMemErrorEvent += (s, e) => errors++;
            Await(h => comm.endWriteMemVerifyEvent += h, comm.UpLoadUserApp);
            // With the script's --noise 3 option exactly one frame is resent, and the verify still
            // finds no write errors.
            Assert.Equal(new byte[] { uartCommunication.WRITE_TO_PROG, 0x00, 0x06, 0x34, 0x61, 0x9B }, Assert.Single(repeated));
            Assert.Equal(0, errors);

            // Without the resend handler the next bad frame is reported once, and its Buffer is
            // the very array held in LastTx, not a copy.
            comm.chkSumErrorEvent -= repeat;
            var args = Await(h => comm.chkSumErrorEvent += h, () => comm.TxData(new byte[] { uartCommunication.WRITE_TO_PROG, 0x00, 0x04, 0x34, 0x63, 0x00 }));
            Assert.Same(comm.LastTx, args.Buffer);
        }
    }
}
