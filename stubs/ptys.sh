#!/bin/sh
# Stand-in for the serial ports: for each NAME given, a socat pty pair linked as NAME (the port
# the program opens, e.g. COM3) and NAME.peer (the far end: a device or a person) in the current
# folder. Runs in the background until killed; prints the socat process ids.
for name in "$@"; do
	rm -f "$name" "$name.peer"
	socat pty,link="$name",raw,echo=0 pty,link="$name.peer",raw,echo=0 </dev/null >/dev/null 2>&1 &
	echo $!
	while [ ! -e "$name" ] || [ ! -e "$name.peer" ]; do sleep 0.1; done
done
