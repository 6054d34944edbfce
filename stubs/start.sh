#!/bin/sh
# Starts one of the programs of bin/ on the stand-ins: builds the native stand-ins, makes the
# serial ports the program opens as pty pairs in bin/ (stubs/ptys.sh), starts the stand-in devices
# on their far ends (Devices.exe) and runs it under Mono.
# Usage (after dotnet build): stubs/start.sh App.Forward.exe
here=$(cd "$(dirname "$0")" && pwd)
make -s -C "$here" || exit 1
cd "$here/../bin" || exit 1
devices=""
case "$1" in
	App.Forward.exe) ports="COM3 COM4" ;;
	Dalrafen.exe) ports="COM1 COM4"; devices="COM1 COM4" ;;
	*) ports="" ;;
esac
pids=$(sh "$here/ptys.sh" $ports)
if [ -n "$devices" ]; then
	MONO_IOMAP=all mono Devices.exe $devices &
	pids="$pids $!"
fi
trap 'kill $pids 2>/dev/null' EXIT INT TERM
LD_PRELOAD="$PWD/libmodemlines.so" MONO_IOMAP=all mono "$@"
