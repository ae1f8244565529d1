#!/usr/bin/env bash
# Builds every project of the solution and runs the xunit tests under Xvfb with Mono.
# Ends with one line "N passed, N failed" taken from the runner's summary.
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build ECMCommander.slnx -c Release -nologo -v q || exit 1
dll=tests/bin/Release/net48/Tests.dll
if [ ! -f "$dll" ]; then echo "0 passed, 0 failed"; exit 0; fi
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=$(xvfb-run -a mono "$runner" "$dll" -noshadow -parallel none 2>&1); rc=$?
echo "$out"
sum=$(echo "$out" | grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' | tail -1)
[ -n "$sum" ] || { echo "0 passed, 1 failed"; exit 1; }
read -r total errors failed skipped <<<"$(echo "$sum" | grep -oE '[0-9]+' | tr '\n' ' ')"
echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed"
[ "$rc" = 0 ] && [ $((errors + failed)) = 0 ]
