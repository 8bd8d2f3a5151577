#!/usr/bin/env bash
# Builds everything (All.slnx, with the native stand-ins) and runs every test assembly with
# xunit's net48 console runner under Mono, inside a virtual X server.
set -uo pipefail
cd "$(dirname "$0")"
dotnet build All.slnx -nologo -v q || exit 1
passed=0 failed=0 rc=0
for dll in tests/*/bin/Debug/*.Tests.dll; do
  dir=$(dirname "$dll")
  out=$(cd "$dir" && xvfb-run -a -s "-screen 0 1024x768x24" timeout 900 mono xunit.console.exe "$(basename "$dll")" -noappdomain 2>&1) || rc=1
  echo "$out"
  summary=$(grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' <<<"$out" | tail -1)
  [ -n "$summary" ] || { rc=1; continue; }
  read -r total errors fails skipped < <(grep -oE '[0-9]+' <<<"$summary" | tr '\n' ' ')
  passed=$((passed + total - errors - fails - skipped)); failed=$((failed + errors + fails))
done
echo "$passed passed, $failed failed"
exit $rc
