#!/usr/bin/env bash
# Builds the solution, starts the PBX stand-in and the Outlook host with the add-in; the PBX stops when the host exits.
# The Outlook store and the HKLM registry of the run are kept under .run/ (gitignored).
set -eo pipefail
cd "$(dirname "$0")/.."
dotnet build LanvoRix.slnx -nologo -v q
mkdir -p .run
export LANVORIX_OUTLOOK_STORE="${LANVORIX_OUTLOOK_STORE:-$PWD/.run/outlook-store.xml}"
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$PWD/.run/registry}"
mono stubs/PbxStandIn/bin/Debug/PbxStandIn.exe &
pbx=$!
trap 'kill $pbx 2>/dev/null' EXIT
host=(mono stubs/OutlookHost/bin/Debug/OutlookHost.exe)
if [ -n "$DISPLAY" ]; then "${host[@]}"; else xvfb-run -a "${host[@]}"; fi
