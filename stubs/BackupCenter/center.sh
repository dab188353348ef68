#!/usr/bin/env bash
# Starts the backup centre stand-in (BackupCenter.cs, started by Start/Program.cs) with its console
# window, under xvfb-run when no DISPLAY is set. It uses the data folder that /usr/share/Happycat21.ini
# names (scripts/server.sh writes it) and listens on 127.0.0.1 at System.ini [Backup Center] port.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dotnet build -nologo -v q "$here/Start/BackupCenterStart.csproj"
cd "$here/Start/bin/Debug/net48"
if [ -n "${DISPLAY:-}" ]; then exec mono BackupCenterStart.exe; else exec xvfb-run -a mono BackupCenterStart.exe; fi
