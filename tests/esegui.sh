#!/usr/bin/env bash
# Compila la soluzione e lancia tutti i test sotto Mono (Xvfb per i test Windows Forms).
# Il runner è copiato accanto ai test: la cartella del programma (Application.StartupPath) è quella.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build GdLiteN.slnx -nologo -v q || exit 1
BIN=tests/bin/Debug/net48
cp -n "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/* "$BIN"/
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1440x1024x24" mono "$BIN"/xunit.console.exe "$BIN"/GdLiteN.Tests.dll -parallel none -noshadow -appdomains required "$@"
