#!/usr/bin/env bash
# Launcher for the device stand-ins: runs a command with the controller stand-in attached at /dev/ttyUSB90
# and the bootloader stand-in at /dev/ttyUSB91. socat links each name to a pseudo-terminal whose other end a
# stand-in serves; the command runs in a private mount namespace whose /sys/class/tty holds entries for both,
# since .NET's SerialPort.GetPortNames lists only the ports it finds there. Needs root and socat.
# Usage: bash stubs/attach.sh COMMAND [ARGS...]; CONTROLLER_REGISTERS="202=4 203=1" sets start values.
# The stand-ins log what they answer to /tmp/ttyUSB90.log and /tmp/ttyUSB91.log; the bootloader saves its
# memory image to /tmp/ttyUSB91.image after a reset.
set -u
stubs=$(cd "$(dirname "$0")" && pwd)
for standIn in ControllerStandIn BootloaderStandIn; do
    dotnet build "$stubs/$standIn" -nologo -v q >&2 || exit 1
done
run=$(mktemp -d)
pids=()
socat pty,raw,echo=0,link=/dev/ttyUSB90 pty,raw,echo=0,link="$run/controller" & pids+=($!)
socat pty,raw,echo=0,link=/dev/ttyUSB91 pty,raw,echo=0,link="$run/bootloader" & pids+=($!)
for _ in $(seq 50); do [ -e "$run/controller" ] && [ -e "$run/bootloader" ] && [ -e /dev/ttyUSB90 ] && [ -e /dev/ttyUSB91 ] && break; sleep 0.1; done
dotnet "$stubs/ControllerStandIn/bin/Debug/net10.0/ControllerStandIn.dll" "$run/controller" ${CONTROLLER_REGISTERS:-} > /tmp/ttyUSB90.log 2>&1 & pids+=($!)
dotnet "$stubs/BootloaderStandIn/bin/Debug/net10.0/BootloaderStandIn.dll" "$run/bootloader" /tmp/ttyUSB91.image > /tmp/ttyUSB91.log 2>&1 & pids+=($!)
unshare -m sh -c 'mount -t tmpfs tmpfs /sys/class/tty && mkdir -p /sys/class/tty/ttyUSB90/device/tty /sys/class/tty/ttyUSB91/device/tty && exec "$@"' sh "$@"
rc=$?
kill "${pids[@]}" 2>/dev/null
wait 2>/dev/null
rm -rf "$run"
exit $rc
