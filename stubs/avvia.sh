#!/usr/bin/env bash
# Avvia GdLiteN su questa macchina con i sostituti di ciò che il PC dell'utente fornisce:
# il server FTP di prova su 127.0.0.1:21 con i dati di stubs/ftp/seme, la chiave di registro
# App Paths\GDLite che punta al sostituto di GdHAt, le pagine dello scanner di prova, una stampante PDF.
# Uso: bash stubs/avvia.sh [file guida] [parametri "/p1/p2/p3"]
set -euo pipefail
cd "$(dirname "$0")/.."
QUI=$(pwd)
dotnet build GdLiteN.slnx -nologo -v q >/dev/null

RADICE=$(mktemp -d)
cp -r stubs/ftp/seme/. "$RADICE"
/usr/bin/python3 stubs/ftp/server_ftp.py "$RADICE" gdlite gdlite 21 &
FTP=$!
trap 'kill $FTP ${CUPS:-} 2>/dev/null' EXIT

# Senza stampanti configurate: un cupsd privato (configurazione, spool e socket in una cartella
# temporanea) con la coda cups-pdf "PDF" come stampante di default; il programma la trova da CUPS_SERVER.
if ! lpstat -p >/dev/null 2>&1; then
    STAMPA=$(mktemp -d)
    chmod 755 "$STAMPA"
    mkdir "$STAMPA/spool" "$STAMPA/cache" "$STAMPA/state" "$STAMPA/log"
    cat > "$STAMPA/cupsd.conf" <<FINE
Listen $STAMPA/cups.sock
<Location />
  Order allow,deny
  Allow all
</Location>
FINE
    cat > "$STAMPA/cups-files.conf" <<FINE
ServerRoot $STAMPA
RequestRoot $STAMPA/spool
CacheDir $STAMPA/cache
StateDir $STAMPA/state
TempDir $STAMPA/spool
ErrorLog $STAMPA/log/error_log
AccessLog $STAMPA/log/access_log
PageLog $STAMPA/log/page_log
FINE
    /usr/sbin/cupsd -f -c "$STAMPA/cupsd.conf" -s "$STAMPA/cups-files.conf" &
    CUPS=$!
    export CUPS_SERVER="$STAMPA/cups.sock"
    for i in $(seq 50); do [ -S "$CUPS_SERVER" ] && break; sleep 0.1; done
    lpadmin -p PDF -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd -E 2>/dev/null
    lpadmin -d PDF
fi

csharp -e "Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@\"Software\Microsoft\Windows\CurrentVersion\App Paths\GDLite\").SetValue(\"Path\", \"$QUI/stubs/GdHAt/bin/Debug/net48/\");"

export MONO_IOMAP=all GARNETIA_TWAIN_PAGES="$QUI/stubs/esempio/pagine"
AVVIO=(mono GdLiteN/bin/Debug/net48/GdLiteN.exe "${1:-$QUI/stubs/esempio/Guida.agd}" "${2:-/a/b/c}")
if [ -n "${DISPLAY:-}" ]; then "${AVVIO[@]}"; else xvfb-run -a -s "-screen 0 1440x1024x24" "${AVVIO[@]}"; fi
