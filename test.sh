#!/usr/bin/env bash
# Builds everything, then runs every test under Mono and Xvfb, one at a time.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build SyteVia.Common.Windows.slnx
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
out=$(mktemp)
status=0
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/SyteVia.Common.Windows.Tests/bin/Debug/net48/SyteVia.Common.Windows.Tests.dll -noshadow -parallel none "$@" | tee "$out" || status=$?
# xunit's summary as a plain closing line
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$out" |
  while read -r total errors failed skipped; do
    echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"
  done
rm -f "$out"
exit $status
