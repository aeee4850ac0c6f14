#!/usr/bin/env bash
# Avvia GdLiteN su questa macchina con i sostituti di ciò che il PC dell'utente fornisce:
# il server FTP di prova su 127.0.0.1:21 con i dati di stubs/ftp/seme, la chiave di registro
# App Paths\GDLite che punta al sostituto di GdHAt, le pagine dello scanner di prova.
# Uso: bash stubs/avvia.sh [file guida] [parametri "/p1/p2/p3"]
set -euo pipefail
cd "$(dirname "$0")/.."
QUI=$(pwd)
dotnet build GdLiteN.slnx -nologo -v q >/dev/null

RADICE=$(mktemp -d)
cp -r stubs/ftp/seme/. "$RADICE"
/usr/bin/python3 stubs/ftp/server_ftp.py "$RADICE" gdlite gdlite 21 &
FTP=$!
trap 'kill $FTP 2>/dev/null' EXIT

csharp -e "Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@\"Software\Microsoft\Windows\CurrentVersion\App Paths\GDLite\").SetValue(\"Path\", \"$QUI/stubs/GdHAt/bin/Debug/net48/\");"

export MONO_IOMAP=all GARNETIA_TWAIN_PAGES="$QUI/stubs/esempio/pagine"
AVVIO=(mono 001_GdLiteN/bin/Debug/net48/GdLiteN.exe "${1:-$QUI/stubs/esempio/Guida.agd}" "${2:-/a/b/c}")
if [ -n "${DISPLAY:-}" ]; then "${AVVIO[@]}"; else xvfb-run -a -s "-screen 0 1440x1024x24" "${AVVIO[@]}"; fi
