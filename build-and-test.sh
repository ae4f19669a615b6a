#!/usr/bin/env bash
# Builds the whole solution, then runs the tests under Mono and Xvfb (see README.md).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build IxreNex.sln -nologo -v:minimal
cd tests/IxreNex.Tests/bin/Debug
MONO_IOMAP=all xvfb-run -a mono xunit.console.exe IxreNex.Tests.dll -noappdomain
