#!/bin/sh
# Stand-in for the handheld's system state around the program: the registry key HKLM\init that
# Windows CE always has (Mono keeps HKLM under /etc/mono/registry), the file explorer on PATH,
# paths with '\' as Windows CE writes them (MONO_IOMAP), and the device's Tahoma font (fonts.conf).
# Then starts the program under Mono.
root="$(cd "$(dirname "$0")/../.." && pwd)"
mkdir -p /etc/mono/registry/LocalMachine/init 2>/dev/null
PATH="$root/stubs/explorer:$PATH" MONO_IOMAP=all FONTCONFIG_FILE="$root/stubs/device/fonts.conf" exec mono "$root/IdScanner/bin/Debug/net48/IdScanner.exe" "$@"
