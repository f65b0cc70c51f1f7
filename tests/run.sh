#!/usr/bin/env bash
# Builds everything and runs the xunit tests under Mono and Xvfb; prints "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")/.."
dotnet build braraVia.sln -nologo -v:q || exit 1
export MONO_REGISTRY_PATH="$(mktemp -d)"
# a fresh HOME: HKCU (~/.mono/registry) and the file dialogs' last folder (~/.mono/mwf_config) start empty each run
runner_home="$(mktemp -d)"; mkdir -p "$runner_home/Desktop"
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=$(mktemp)
HOME="$runner_home" xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -parallel none "$@" 2>&1 | tee "$out"
rc=$?
total=$(grep -oE 'Total: [0-9]+' "$out" | tail -1 | grep -oE '[0-9]+')
failed=$(grep -oE 'Failed: [0-9]+' "$out" | tail -1 | grep -oE '[0-9]+')
errors=$(grep -oE 'Errors: [0-9]+' "$out" | tail -1 | grep -oE '[0-9]+')
skipped=$(grep -oE 'Skipped: [0-9]+' "$out" | tail -1 | grep -oE '[0-9]+')
total=${total:-0}; failed=$(( ${failed:-0} + ${errors:-0} )); skipped=${skipped:-0}
echo "$(( total - ${failed} - skipped )) passed, ${failed} failed"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$total" -gt 0 ]
