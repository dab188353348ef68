#!/usr/bin/env bash
# Starts the Online Server on this machine: the private MariaDB (scripts/db.sh), the build, the
# data folder (a copy of 002_GalviRen/iFPos in GALVIREN_DATA, default /var/tmp/iFPos, named in
# /usr/share/Happycat21.ini, the CommonApplicationData file Program reads under Mono), then
# mono GalviRen.exe, under xvfb-run when no DISPLAY is set. It listens on 127.0.0.1:7788.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
data=${GALVIREN_DATA:-/var/tmp/iFPos}
"$top/scripts/db.sh"
dotnet build -nologo -v q "$top/GalviRen.csproj"
[ -d "$data" ] || cp -r "$top/002_GalviRen/iFPos" "$data"
printf '[DataFolder]\niFPos Ver2.1.0.0=%s\n' "$data" >/usr/share/Happycat21.ini
cd "$top/bin/Debug/net48"
if [ -n "${DISPLAY:-}" ]; then exec mono GalviRen.exe; else exec xvfb-run -a mono GalviRen.exe; fi
