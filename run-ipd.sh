#!/bin/bash
# Starts the IPD program against the VR runtime stand-in, whose folder is copied from stubs/runtime
# into the scratch folder $HMDVS1W_SCRATCH (default /tmp/hmdvs1w) when missing. Its traces go to
# standard output. VR_RUNTIME_PATH= (empty) starts with no runtime folder.
here=$(cd "$(dirname "$0")" && pwd)
scratch=${HMDVS1W_SCRATCH:-/tmp/hmdvs1w}
mkdir -p "$scratch"
[ -d "$scratch/runtime" ] || cp -r "$here/stubs/runtime" "$scratch/runtime"
export VR_RUNTIME_PATH=${VR_RUNTIME_PATH-$scratch/runtime}
MONO_IOMAP=all MONO_TRACE_LISTENER=Console.Out mono "$here/IPD_Adjust/bin/Debug/net48/IPD_Adjust.exe"
