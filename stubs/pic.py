#!/usr/bin/env python3
"""Stand-in for a PIC16F87/88 running the chargePIC serial bootloader, on the far end of a pseudo-terminal.

Usage: pic.py LINK_PATH [PIC16F87|PIC16F88] [--noise N] [--stray N]
Makes a pty, links its other end to LINK_PATH (the port name to open in chargePIC) and answers the
bootloader's frames from a memory image kept while it runs. --noise N corrupts the Nth write frame
as line noise would, so that its checksum fails once; --stray N adds a stray byte to the Nth answer."""
import os, sys, tty

ROOT, SIZE, OFFSET = 0x0F00, 0x0100, 4   # bootloader's first address, its length and its jump, in words
PROG_WORDS, EEPROM_BYTES = 0x1000, 0x100
IDS = {'PIC16F87': 0x0720, 'PIC16F88': 0x0760}
LENGTHS = {0x01: 1, 0x02: 6, 0x04: 6, 0x08: 3, 0x10: 3, 0x20: 3, 0x80: 1}


def protected(addr):
    return addr < OFFSET or addr >= ROOT


def main():
    args = sys.argv[1:]
    noise = int(args.pop(args.index('--noise') + 1)) if '--noise' in args else 0
    stray = int(args.pop(args.index('--stray') + 1)) if '--stray' in args else 0
    args = [a for a in args if a not in ('--noise', '--stray')]
    link, name = args[0], (args[1] if len(args) > 1 else 'PIC16F88')
    prog = [0x3FFF] * PROG_WORDS
    prog[:OFFSET] = [0x3000 | ROOT >> 8, 0x008A, 0x2800 | ROOT & 0x7FF, 0x0000][:OFFSET]  # movlw, movwf PCLATH, goto ROOT
    for a in range(ROOT, ROOT + SIZE):
        prog[a] = 0x3400 | a & 0xFF
    eeprom = [0xFF] * EEPROM_BYTES
    writes = answers = 0

    master, slave = os.openpty()
    tty.setraw(slave)  # the slave stays open here too, so the pty outlives the program closing its port
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    print(f'{name} bootloader on {link}', flush=True)

    data = b''
    while True:
        data += os.read(master, 256)
        while data and len(data) >= LENGTHS.get(data[0], 1):
            cmd = data[0]
            if cmd not in LENGTHS:
                data = data[1:]
                continue
            frame, data = bytearray(data[:LENGTHS[cmd]]), data[LENGTHS[cmd]:]
            addr = frame[1] << 8 | frame[2] if len(frame) > 2 else 0
            if cmd == 0x01:
                id_ = IDS.get(name, 0)
                answer = [0x01, ROOT >> 8, ROOT & 0xFF, SIZE >> 8, SIZE & 0xFF, OFFSET >> 8, OFFSET & 0xFF, id_ >> 8, id_ & 0xFF, 0]
            elif cmd == 0x08:
                answer = [cmd, frame[1], frame[2], prog[addr] >> 8, prog[addr] & 0xFF, 0]
            elif cmd == 0x10:
                answer = [cmd, frame[1], frame[2], 0, eeprom[addr], 0]
            elif cmd == 0x20:
                for a in range(addr & ~31, (addr & ~31) + 32):
                    if not protected(a):
                        prog[a] = 0x3FFF
                answer = [cmd, frame[1], frame[2], 0, 0, 0]
            elif cmd in (0x02, 0x04):
                writes += 1
                if writes == noise:
                    frame[4] ^= 0x01
                if sum(frame[1:5]) & 0xFF != frame[5]:
                    answer = [0x3F, 0]
                else:
                    if cmd == 0x04:
                        eeprom[addr] = frame[4]
                    elif not protected(addr):
                        prog[addr] &= frame[3] << 8 | frame[4]  # flash bits only clear until erased
                    answer = list(frame)
            else:
                print('logout: the user application runs', flush=True)
                continue
            answers += 1
            if answers == stray:
                answer.append(0)
            os.write(master, bytes(answer))


if __name__ == '__main__':
    main()
