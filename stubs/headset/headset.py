#!/usr/bin/env python3
"""Stand-in for the HMD-VS1W headset on its virtual COM port, a device that is not rebuilt here.

Run on the far end of a pseudo-terminal (socat PTY,link=COMn,raw,echo=0 EXEC:...), it answers the
serial protocol that SerialCommand and SerialTerminal speak: each command, ending in CR, is echoed
as the command with its CR and then CRLF; a read then sends one value line; a write sends nothing
more; anything else sends one error line. Usage: headset.py COMn STATE_FILE. The settings live in
STATE_FILE, so they survive a restart. While it runs, it registers its port for the setupapi
stand-in as the file COMn, holding its process id, in the folder $HMDVS1W_PORTS.
"""
import json
import os
import signal
import sys
import time

DEFAULTS = {
    "fr": "60Hz", "dm": "off", "pr": 0,
    "presets": [[50, 50, "Standard"], [20, 20, "Dark"], [40, 40, "Indoor"], [70, 70, "Bright"], [100, 100, "Max"]],
    "br": {"l": 50, "r": 50},
    "nm": "HMD-VS1W", "sn": "VS1W0012", "cnt": 0, "tm": 0, "ver": "1.0.0",
    "ocm": {"l": "2.1.0", "r": "2.1.0"},
}
LAUNCH_COUNT_MAX = 4999999
LIGHTING_HOURS_MAX = 59999


class Headset:
    def __init__(self, state_file):
        self.state_file = state_file
        self.state = dict(DEFAULTS)
        if os.path.exists(state_file):
            with open(state_file) as f:
                self.state.update(json.load(f))
        self.state["cnt"] += 1
        self.lit_before = self.state["tm"]
        self.started = time.monotonic()
        self.save()

    def lighting_seconds(self):
        return self.lit_before + time.monotonic() - self.started

    def save(self):
        self.state["tm"] = self.lighting_seconds()
        with open(self.state_file + ".tmp", "w") as f:  # replaced whole, so no reader sees it half written
            json.dump(self.state, f, indent=1)
        os.replace(self.state_file + ".tmp", self.state_file)

    def answer(self, command):
        """Returns the value line of a read, "" for a write, None for an unknown command."""
        s = self.state
        words = command.split(" ")
        name, args = words[0], words[1:]
        if name == "fr" and not args:
            return s["fr"]
        if name == "fr" and args in (["60"], ["72"]):
            s["fr"] = args[0] + "Hz"
            return ""
        if name == "dm" and not args:
            return s["dm"]
        if name == "dm" and args in (["on"], ["off"]):
            s["dm"] = args[0]
            return ""
        if name == "pr":
            return self.preset(args)
        if name == "br" and args and args[0] in ("l", "r"):
            if len(args) == 1:
                return str(s["br"][args[0]])
            if len(args) == 2 and brightness(args[1]):
                s["br"][args[0]] = int(args[1])
                return ""
            return None
        if name == "cnt" and not args:
            return str(s["cnt"]) if s["cnt"] <= LAUNCH_COUNT_MAX else f"{LAUNCH_COUNT_MAX + 1}+"
        if name == "tm" and not args:
            minutes = int(self.lighting_seconds() // 60)
            if minutes // 60 > LIGHTING_HOURS_MAX:
                return f"{LIGHTING_HOURS_MAX + 1}h+"
            return f"{minutes // 60:02d}h{minutes % 60:02d}m"
        if name in ("nm", "sn", "ver") and not args:
            return s[name]
        if name == "ocm" and args in (["l"], ["r"]):
            return s["ocm"][args[0]]
        return None

    def preset(self, args):
        s = self.state
        if not args:
            return str(s["pr"])
        if args[0] not in ("0", "1", "2", "3", "4"):
            return None
        number = int(args[0])
        left, right, name = s["presets"][number]
        if len(args) == 1:
            s["pr"] = number
            s["br"] = {"l": left, "r": right}
            return ""
        if args[1:] in (["l"], ["r"], ["n"]):
            return str({"l": left, "r": right, "n": name}[args[1]])
        if (len(args) == 4 and number >= 1 and brightness(args[1]) and brightness(args[2])
                and 1 <= len(args[3]) <= 8 and all("!" <= c <= "~" for c in args[3])):
            s["presets"][number] = [int(args[1]), int(args[2]), args[3]]
            if number == s["pr"]:
                s["br"] = {"l": int(args[1]), "r": int(args[2])}
            return ""
        return None


def brightness(text):
    return text.isdigit() and 0 <= int(text) <= 100


def main():
    port, state_file = sys.argv[1], sys.argv[2]
    headset = Headset(state_file)
    registration = os.path.join(os.environ.get("HMDVS1W_PORTS", "."), port)
    with open(registration, "w") as f:
        f.write(str(os.getpid()))
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    try:
        buffer = b""
        while True:
            data = os.read(0, 256)
            if not data:
                break
            buffer += data.replace(b"\n", b"")
            while b"\r" in buffer:
                line, buffer = buffer.split(b"\r", 1)
                command = line.decode("ascii", "replace")
                value = headset.answer(command)
                reply = command + "\r\r\n"
                if value is None:
                    reply += "ERROR\r\n"
                elif value:
                    reply += value + "\r\n"
                else:
                    headset.save()
                os.write(1, reply.encode("ascii", "replace"))
    finally:
        headset.save()
        os.remove(registration)


if __name__ == "__main__":
    main()
