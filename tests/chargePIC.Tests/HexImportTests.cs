/*
 * Checks that uartCommunication loads device properties by name, and that an Intel HEX file from
 * HexFile.Write puts its words into program memory, the two configuration words and data EEPROM,
 * read back through the memory views.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace chargePIC.Tests
{
    public class HexImportTests
    {
        [Fact]
        public void DevicePropertiesComeFromSettingsDevice()
        {
            var comm = new uartCommunication();
            Device dev = null;
            comm.devicePropertiesEvent += (s, e) => dev = e.Dev;
            foreach (var expected in new[] { new[] { "PIC16F87", "0720" }, new[] { "PIC16F88", "0760" } })
            {
                comm.Device_LoadProperties(expected[0]);
                Assert.Equal(expected, new[] { dev.Name, dev.ID });
                Assert.Equal(new[] { "1000", "100", "2100", "2007", "2008" }, new[] { dev.ProgMemSize, dev.EEPROMsize, dev.EEPROMstartAddr, dev.Config1Addr, dev.Config2Addr });
                // The hex strings on the Device come back on comm as integers, so "2100" becomes
                // 0x2100.
                Assert.Equal(new[] { 0x100, 0x2100, 0x2007, 0x2008 }, new[] { comm.EEPROMsize, comm.EEPROMstartAddr, comm.config1Addr, comm.config2Addr });
            }
        }

        [Fact]
        public void ImportedWordsLandInProgramMemoryAndEEPROM()
        {
            var comm = new uartCommunication();
            comm.Device_LoadProperties("PIC16F88");
            var config = new List<string>();
            var hexLines = new List<string>();
            var parsed = new List<string[]>();
            comm.hexConfig1Event += (s, e) => config.Add("1:" + e.Str[0]);
            comm.hexConfig2Event += (s, e) => config.Add("2:" + e.Str[0]);
            comm.addHexLineEvent += (s, e) => hexLines.Add(e.Str[0]);
            comm.addHexParseLineEvent += (s, e) => parsed.Add(e.Str);

            comm.ImportHexFile(HexFile.Write());

            Assert.True(comm.Hex);
            // Byte address 0x400E is word 0x2007, and its bytes 72 3F and FC 3F are read low byte
            // first as 3F72 and 3FFC.
            Assert.Equal(new[] { "1:3F72", "2:3FFC" }, config);
            Assert.Equal(":020000000528D1\n", hexLines[1]);
            Assert.Equal(new[] { "0002", "0004", "3463" }, parsed[1]);
            var prog = HexFile.View(comm, () => comm.ViewProgMem(false));
            // Byte address 0x0008 is word 4, so bytes 63 34 give 3463 at index 5 (index 0 holds
            // the row address), and words 1 to 3 stay blank at 3FFF.
            Assert.Equal(new[] { "0000", "2805", "3FFF", "3FFF", "3FFF", "3463", "3468", "3461", "3472" }, prog["0000"].Str.Take(9));
            Assert.Equal("2814", prog["0018"].Str[3]);
            Assert.Equal("3FFF", prog["0018"].Str[4]);
            var eeprom = HexFile.View(comm, comm.ViewEEPROM);
            Assert.True(eeprom["0000"].EEPROM);
            // Byte address 0x4200 is word 0x2100, the EEPROM start, and each EEPROM byte is a word
            // with a zero high byte; the last entry is the row as text.
            Assert.Equal(new[] { "45", "45", "50", "52", "4F", "4D", "20", "64", "EEPROM d" }, eeprom["0000"].Str.Skip(1));
            // 22 data bytes hold 11 EEPROM bytes, so address 0x10 is blank.
            Assert.Equal("FF", eeprom["0010"].Str[1]);
        }
    }
}
