#!/usr/bin/env bash
# Builds the whole solution, then runs the tests under Mono and Xvfb (see README.md), a test class
# per process: WinForms under Mono keeps one message loop a process, on the thread that first used it.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build IxreNex.sln -nologo -v:minimal
cd tests/IxreNex.Tests/bin/Debug
status=0
for file in ../../Parts/*Tests.cs; do
    MONO_IOMAP=all xvfb-run -a mono xunit.console.exe IxreNex.Tests.dll -noappdomain -class "IxreNex.Tests.$(basename "$file" .cs)" || status=1
done
exit $status
