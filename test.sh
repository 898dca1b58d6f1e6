#!/usr/bin/env bash
# Builds everything, then runs every test under Mono and Xvfb, one at a time.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build SyteVia.Common.Windows.slnx
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/SyteVia.Common.Windows.Tests/bin/Debug/net48/SyteVia.Common.Windows.Tests.dll -noshadow -parallel none "$@"
