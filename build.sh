#!/bin/bash
# Builds both programs, the OpenVR stand-in, the tests and the C stand-ins (setupapi, pty shim).
set -e
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -nologo -v q -clp:NoSummary
mkdir -p stubs/bin
gcc -shared -fPIC -O2 -o stubs/bin/libsetupapi.so stubs/setupapi/setupapi.c
gcc -shared -fPIC -O2 -o stubs/bin/libptyshim.so stubs/setupapi/ptyshim.c -ldl
cp stubs/bin/libsetupapi.so HMD_VS1W_SettingApp/bin/Debug/net48/
cp stubs/bin/libsetupapi.so tests/bin/Debug/net48/
