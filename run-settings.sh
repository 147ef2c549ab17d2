#!/bin/bash
# Starts the settings program with its stand-ins: the headset on a pseudo-terminal linked as COM5,
# Windows' port lookup, and the VR runtime with its Lighthouse console, copied from stubs/runtime.
# All state lies in the scratch folder $HMDVS1W_SCRATCH (default /tmp/hmdvs1w) and survives a
# restart. VR_RUNTIME_PATH= (empty) starts with no runtime folder; NO_HEADSET=1 without the headset.
here=$(cd "$(dirname "$0")" && pwd)
scratch=${HMDVS1W_SCRATCH:-/tmp/hmdvs1w}
mkdir -p "$scratch/ports"
[ -d "$scratch/runtime" ] || cp -r "$here/stubs/runtime" "$scratch/runtime"
export VR_RUNTIME_PATH=${VR_RUNTIME_PATH-$scratch/runtime}
export HMDVS1W_PORTS=$scratch/ports
cd "$scratch" || exit 1
if [ -z "$NO_HEADSET" ]; then
    rm -f ports/COM5
    socat PTY,link=COM5,raw,echo=0 EXEC:"$here/stubs/headset/headset.py COM5 $scratch/headset.json" &
    trap 'kill $! 2>/dev/null' EXIT
    while [ ! -e ports/COM5 ]; do sleep 0.1; done
fi
MONO_IOMAP=all LD_PRELOAD="$here/stubs/bin/libptyshim.so" mono "$here/HMD_VS1W_SettingApp/bin/Debug/net48/HMD_VS1W_SettingApp.exe"
