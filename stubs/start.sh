#!/bin/sh
# Starts one of the programs of bin/ on the stand-ins: builds the native stand-ins, makes the
# serial ports the program opens as pty pairs in bin/ (stubs/ptys.sh), starts the stand-in devices
# on their far ends (Devices.exe), waits until they listen, and runs it under Mono with the
# device's font (fonts.conf).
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
said=$(mktemp)
trap 'kill $pids 2>/dev/null; rm -f "$said"' EXIT INT TERM
if [ -n "$devices" ]; then
	MONO_IOMAP=all mono Devices.exe $devices >"$said" &
	pids="$pids $!"
	# The program's probes run at once: it starts when the devices tell that their ports are open
	# (60 s at most, for a busy machine).
	tries=600
	until grep -q "^Devices: listening" "$said" || [ $tries -eq 0 ]; do sleep 0.1; tries=$((tries - 1)); done
fi
FONTCONFIG_FILE="$here/fonts.conf" LD_PRELOAD="$PWD/libmodemlines.so" MONO_IOMAP=all mono "$@"
