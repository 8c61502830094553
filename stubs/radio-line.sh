#!/usr/bin/env bash
# Starts the radio stand-in on a pseudo-terminal (socat) and prints the port path to type into the
# COM-port dialog. Builds what is missing first. Environment:
#   RADIO_DIR    folder of the stand-in's state (image.bin, settings.txt) and of the port link
#   RADIO_MODEL  model code the stand-in reports (default AH084M)
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
dir=${RADIO_DIR:-/tmp/adms19-radio}
port=$dir/ttyRADIO
mkdir -p "$dir"
[ -f "$root/stubs/RadioStandIn/bin/libptyioctl.so" ] && [ -f "$root/ADMS19/bin/Debug/net48/ADMS19.exe" ] \
  || dotnet build "$root/ADMS19.slnx" -v q -nologo >&2
pkill -f "link=$port" 2>/dev/null || true
nohup socat "pty,raw,echo=0,link=$port" \
  EXEC:"mono $root/stubs/RadioStandIn/bin/Debug/net48/RadioStandIn.exe $dir/image.bin $dir/settings.txt ${RADIO_MODEL:-AH084M}" \
  >"$dir/socat.log" 2>&1 &
for _ in $(seq 50); do [ -e "$port" ] && break; sleep 0.1; done
echo "$port"
