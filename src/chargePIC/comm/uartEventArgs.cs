/*
 * Carries the payload of uartCommunication events in one mutable class. Each constructor fills
 * only one or two members, and every other member keeps its default of null, zero or false.
 */
using System;

namespace chargePIC
{
    /// <summary>
    /// What the events of uartCommunication carry.
    /// </summary>
    class uartEventArgs : EventArgs
    {
        public byte[] Buffer { get; set; }
        public string[] Str { get; set; }
        public object Obj { get; set; }
        public Device Dev { get; set; }
        public int Min { get; set; }
        public int Max { get; set; }
        public int Step { get; set; }
        public bool EEPROM { get; set; }
        public bool ProtectedArea { get; set; }
        public int Address { get; set; }

        public uartEventArgs()
        {
        }

        public uartEventArgs(byte[] buffer)
        {
            // Only the array reference is stored, so changes the sender makes to the array later
            // are seen by handlers.
            Buffer = buffer;
        }

        public uartEventArgs(string[] str)
        {
            Str = str;
        }

        public uartEventArgs(int address)
        {
            Address = address;
        }

        /// <summary>
        /// Pairs an address with text lines. Dev, Min, Max, Step and the flags stay at their
        /// defaults unless set afterwards.
        /// </summary>
        public uartEventArgs(int address, string[] str)
        {
            Address = address;
            Str = str;
        }
    }
}
