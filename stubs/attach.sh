#!/usr/bin/env bash
# Launcher for the device stand-ins: runs a command with the controller stand-in attached at /dev/ttyUSB90.
# socat links /dev/ttyUSB90 to a pseudo-terminal whose other end the stand-in serves; the command runs in a
# private mount namespace whose /sys/class/tty holds an entry for ttyUSB90, since .NET's
# SerialPort.GetPortNames lists only the ports it finds there. Needs root and socat.
# Usage: bash stubs/attach.sh COMMAND [ARGS...]; CONTROLLER_REGISTERS="202=4 203=1" sets start values.
# Each request the stand-in answers is logged to /tmp/ttyUSB90.log.
set -u
stubs=$(cd "$(dirname "$0")" && pwd)
dotnet build "$stubs/ControllerStandIn" -nologo -v q >&2 || exit 1
run=$(mktemp -d)
pids=()
socat pty,raw,echo=0,ignoreeof,link=/dev/ttyUSB90 pty,raw,echo=0,link="$run/controller" & pids+=($!)
for _ in $(seq 50); do [ -e "$run/controller" ] && [ -e /dev/ttyUSB90 ] && break; sleep 0.1; done
dotnet "$stubs/ControllerStandIn/bin/Debug/net10.0/ControllerStandIn.dll" "$run/controller" ${CONTROLLER_REGISTERS:-} > /tmp/ttyUSB90.log 2>&1 & pids+=($!)
unshare -m sh -c 'mount -t tmpfs tmpfs /sys/class/tty && mkdir -p /sys/class/tty/ttyUSB90/device/tty && exec "$@"' sh "$@"
rc=$?
kill "${pids[@]}" 2>/dev/null
wait 2>/dev/null
rm -rf "$run"
exit $rc
