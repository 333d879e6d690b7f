#!/bin/bash
# Builds every part, the native stand-ins and the tests, then runs all tests under Mono and Xvfb.
set -e
cd "$(dirname "$0")"
dotnet build AudioSpeechKing.sln -c Release
make -C stubs
export LD_LIBRARY_PATH="$PWD/stubs/lib${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
PKGS=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
RUNNER="$PKGS/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
xvfb-run -a mono "$RUNNER" tests/bin/Release/net48/Tests.dll -noshadow "$@"
