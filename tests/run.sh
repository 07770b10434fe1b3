#!/usr/bin/env bash
# Builds the solution and runs the xunit tests under Mono (the forms need a display: xvfb).
set -eo pipefail
cd "$(dirname "$0")/.."
# one run at a time on this machine: the tests' PBX stand-in takes ports 80 and 5042 of 127.0.0.1
exec 9>/tmp/lanvorix-tests.lock
flock 9
dotnet build LanvoRix.slnx -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
# settings, registry and Outlook store of the tests go to a home of their own
export HOME="$(mktemp -d)" TMPDIR
TMPDIR="$HOME"
trap 'rm -rf "$HOME"' EXIT
out="$HOME/xunit.txt"
set +e
timeout 1200 xvfb-run -a mono "$runner" tests/bin/Debug/LanvoRix.Tests.dll -parallel none -noshadow -verbose | tee "$out"
rc=${PIPESTATUS[0]}
awk -F'[:,] *' '/Total:/ { for (i = 1; i < NF; i++) { if ($i ~ /Total$/) t += $(i+1); if ($i ~ /Failed$/ || $i ~ /Errors$/) f += $(i+1); if ($i ~ /Skipped$/) s += $(i+1) } }
    END { print t - f - s " passed, " f " failed" }' "$out"
exit $rc
