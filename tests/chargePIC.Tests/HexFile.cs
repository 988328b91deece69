using System.Collections.Generic;
using System.IO;

namespace chargePIC.Tests
{
    // a small .hex of a PIC16F88 application: words 0 and 4 to 1A, its configuration words and data EEPROM
    static class HexFile
    {
        public static string Write(params string[] extraLines)
        {
            // Intel HEX order: the type 04 extended address record comes first and the type 01
            // end-of-file record last. Extra lines go before the configuration and EEPROM records.
            var lines = new List<string> {
                ":020000040000FA",
                ":020000000528D1",
                ":100008006334683461347234673465345034493445",
                ":100018004334203477347234693474346534733437",
                ":0E00280020347434683469347334213414285D" };
            lines.AddRange(extraLines);
            lines.Add(":04400E00723FFC3FC2");
            lines.Add(":1642000045004500500052004F004D002000640061007400610026");
            lines.Add(":00000001FF");
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            return path;
        }

        // the lines that a view of a memory raises, by address
        public static Dictionary<string, uartEventArgs> View(uartCommunication comm, System.Action view)
        {
            var lines = new Dictionary<string, uartEventArgs>();
            // Lines are keyed by address (Str[0]), so a repeated address keeps only the latest
            // line.
            uartCommunication.uartEventsHandler add = (s, e) => lines[e.Str[0]] = e;
            comm.addMemListLineEvent += add;
            view();
            // Unsubscribing keeps later views out of this dictionary.
            comm.addMemListLineEvent -= add;
            return lines;
        }
    }
}
