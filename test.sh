#!/bin/bash
# Builds everything and runs the tests under Xvfb; prints "N passed, N failed" last.
cd "$(dirname "$0")" || exit 1
./build.sh || exit 1
runner=${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
MONO_IOMAP=all LD_PRELOAD="$PWD/stubs/bin/libptyshim.so" xvfb-run -a -s "-screen 0 1280x1024x24" \
    mono "$runner" tests/bin/Debug/net48/Tests.dll -parallel none -noshadow "$@" | tee /tmp/hmdvs1w-tests.log
status=${PIPESTATUS[0]}
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' /tmp/hmdvs1w-tests.log |
    tail -1 | { read -r total errors failed skipped; echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"; }
exit "$status"
