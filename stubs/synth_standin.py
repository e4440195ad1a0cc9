#!/usr/bin/env python3
"""Stand-in for the synthesizer, a device these machines lack (not the real firmware).

Keeps the synthesizer's settings and answers the serial protocol the way RegReader reads it, on
stdin/stdout; socat joins it to a pseudo-terminal that the program opens as a serial port:
    socat PTY,link=/dev/ttyUSB0,raw,echo=0 EXEC:"python3 stubs/synth_standin.py"
Each command line is echoed as the reply's first line and every reply ends with the prompt -->.
"KEYWORD value [unit]" sets a value, a bare keyword answers with its report line, DALL answers
every report line, List the 32 list entries, STATUS a status line and the lock line S1. Values
are computed from the state the program set: the actual frequencies include the offset; the PLLs
lock while powered.
"""
import sys
import time

TMODES = ["AUTO", "MANUAL", "EXTERNAL", "EXTSTEP"]
SPUR_MODES = ["LN1", "LN2", "LS1", "LS2"]
MODES = ["CW", "SWEEP", "LIST"]

state = {
    "NAME": "Synth", "F": 2440.0, "FSTEP": 1.0, "OFFSET": 0.0, "SDN": "LN1", "AMD": 0.0,
    "AMF": 1.0, "START": 2100.0, "STOP": 2800.0, "STEP": 1.0, "RATE": 1.0, "RTIME": 0.0,
    "TMODE": "AUTO", "RUN": 0, "PWR": 1.0, "OEN": 1, "PDN": 1, "MODE": "CW", "REFS": 0,
    "REF": 10.0,
}
entries = [[2400.0 + 10 * i, 0.0] for i in range(32)]
started = time.time()
polls = 0


def mhz(value, unit="M"):
    """A frequency in MHz from a number and its unit (Hz, K/kHz, M/MHz, G/GHz)."""
    scale = {"": 1, "M": 1, "MHZ": 1, "K": 1e-3, "KHZ": 1e-3, "G": 1e3, "GHZ": 1e3, "HZ": 1e-6}
    return float(value) * scale[unit.upper()]


def locked():
    return state["PDN"] == 1


def entry_line(i):
    freq, level = entries[i - 1]
    return "LI %d %.6f MHz %.2f; dBm Actual %.6f MHz" % (
        i, freq, level, freq + state["OFFSET"])


def report(key):
    """The report line of one keyword."""
    s, off = state, state["OFFSET"]
    lock = "locked" if locked() else "unlocked"
    lines = {
        "NAME": "NAME %s" % s["NAME"],
        "F": "F %.6f MHz; Actual Frequency %.6f MHz" % (s["F"], s["F"] + off),
        "OFFSET": "OFFSET %.6f MHz" % off,
        "FSTEP": "FSTEP %.6f MHz" % s["FSTEP"],
        "SDN": "SDN %s" % s["SDN"],
        "AMD": "AMD %.1f dB" % s["AMD"],
        "AMF": "AMF %.3f kHz" % s["AMF"],
        "START": "START %.6f MHz; Actual Start %.6f MHz" % (s["START"], s["START"] + off),
        "STOP": "STOP %.6f MHz; Actual Stop %.6f MHz" % (s["STOP"], s["STOP"] + off),
        "STEP": "STEP %.6f MHz" % s["STEP"],
        "RATE": "RATE %.3f ms; ms/pt" % s["RATE"],
        "RTIME": "RTIME %.3f ms; ms" % s["RTIME"],
        "TMODE": "TMODE %s" % s["TMODE"],
        "RUN": "RUN" if s["RUN"] else "HALT",
        "PWR": "PWR %.2f dBm; dBm" % s["PWR"],
        "OEN": "OEN %d" % s["OEN"],
        "PDN": "PDN %d" % s["PDN"],
        "MODE": "MODE %s" % s["MODE"],
        "REFS": "REFS %d" % s["REFS"],
        "REF": "REF %.4f MHz" % s["REF"],
        "S1": "S1 %s" % lock,
        "SUB1": "SUB1 PLL %s" % lock,
        "SUB2": "SUB2 PLL %s" % lock,
        "MAIN": "MAIN PLL status %s" % lock,
    }
    lines["HALT"] = lines["RUN"]
    return lines[key]


def registers():
    """The PLL register words, packed from the settings."""
    words = [int(state["F"] * 1000), int(state["OFFSET"] * 1000) & 0xFFFFFFFF,
             int(state["REF"] * 1000), int(round(state["PWR"] * 100)) & 0xFFFF,
             SPUR_MODES.index(state["SDN"]) | MODES.index(state["MODE"]) << 4,
             state["OEN"] | state["PDN"] << 1 | state["REFS"] << 2 | state["RUN"] << 3]
    return "// Regs: " + " ".join("0x%08X" % w for w in words)


def set_value(key, args):
    if key == "NAME":
        state["NAME"] = " ".join(args)
    elif key in ("F", "FSTEP", "OFFSET", "START", "STOP", "STEP", "REF"):
        state[key] = mhz(args[0], args[1] if len(args) > 1 else "M")
    elif key == "AMF":
        state[key] = mhz(args[0], args[1] if len(args) > 1 else "K") * 1000
    elif key in ("AMD", "RATE", "RTIME", "PWR"):
        state[key] = float(args[0])
    elif key in ("OEN", "PDN", "REFS"):
        state[key] = int(args[0])
    elif key in ("SDN", "TMODE", "MODE"):
        value = args[0].upper()
        if value not in {"SDN": SPUR_MODES, "TMODE": TMODES, "MODE": MODES}[key]:
            raise ValueError(value)
        state[key] = value


def answer(line):
    """The reply lines to one command line, without its echo and prompt."""
    global polls
    words = line.split()
    key = words[0].upper()
    key = {"FREQ": "F", "OFF": "OFFSET", "FS": "FSTEP", "MOD": "MODE"}.get(key, key)
    args = words[1:]
    if key == "DALL":
        return ([report(k) for k in ("NAME", "F", "OFFSET", "FSTEP", "SDN", "AMD", "AMF", "START",
                                     "STOP", "STEP", "RATE", "RTIME", "TMODE", "RUN", "PWR",
                                     "OEN", "PDN", "MODE", "REFS", "REF", "S1", "SUB1", "SUB2",
                                     "MAIN")]
                + [entry_line(i) for i in range(1, 33)] + [registers()])
    if key == "LIST":
        return [entry_line(i) for i in range(1, 33)]
    if key == "STATUS":
        polls += 1
        return ["STATUS %s; up %d s; polls %d; output %s at %.6f MHz" % (
            "LOCKED" if locked() else "UNLOCKED", time.time() - started, polls,
            "on" if state["OEN"] else "off", state["F"] + state["OFFSET"]), report("S1")]
    if key == "LI":
        i = int(args[0])
        if len(args) > 1:      # LI <entry> <freq> [unit] <level>
            entries[i - 1] = [mhz(args[1], args[2] if len(args) > 3 else "M"), float(args[-1])]
            return []
        return [entry_line(i)]
    if key in ("RUN", "HALT"):
        state["RUN"] = 1 if key == "RUN" else 0
        return [report(key)]
    if not args:
        return [report(key)]
    set_value(key, args)
    return []


def main():
    for line in sys.stdin:
        line = line.strip()
        if not line:
            continue
        try:
            reply = answer(line)
        except (KeyError, IndexError, ValueError):
            reply = ["Unknown command: " + line]
        sys.stdout.write("\r\n".join([line] + reply + ["-->", ""]))
        sys.stdout.flush()


if __name__ == "__main__":
    main()
