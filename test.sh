#!/usr/bin/env bash
# Builds the services and the tests, then runs the tests under Mono with xunit's console runner.
# The tests start the program themselves (start.sh) on free loopback ports with a fresh data folder.
set -eu
top=$(cd "$(dirname "$0")" && pwd)
dotnet build "$top/src/priteTor.csproj" -nologo -v q
dotnet build "$top/tests/Tests.csproj" -nologo -v q
export MONO_IOMAP=all
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" "$top/tests/bin/Tests.dll" -parallel none -noappdomain "$@"
