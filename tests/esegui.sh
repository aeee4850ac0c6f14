#!/usr/bin/env bash
# Compila la soluzione e lancia tutti i test sotto Mono (Xvfb per i test Windows Forms)
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build GdLiteN.slnx -nologo -v q || exit 1
RUNNER="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1440x1024x24" mono "$RUNNER" tests/bin/Debug/net48/GdLiteN.Tests.dll -parallel none -noshadow "$@"
