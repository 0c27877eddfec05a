#!/bin/sh
# Stand-in for the handheld's system state around the program: the registry key HKLM\init that
# Windows CE always has (Mono keeps HKLM under /etc/mono/registry), the file explorer on PATH,
# and paths with '\' as Windows CE writes them (MONO_IOMAP). Then starts the program under Mono.
root="$(cd "$(dirname "$0")/../.." && pwd)"
mkdir -p /etc/mono/registry/LocalMachine/init 2>/dev/null
PATH="$root/stubs/explorer:$PATH" MONO_IOMAP=all exec mono "$root/009_VeriScanCEApp/bin/Debug/net48/IdScanner.exe" "$@"
