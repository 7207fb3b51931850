#!/usr/bin/env bash
# Builds the site, starts it if it is not running, and runs the tests against it.
set -eu
top=$(cd "$(dirname "$0")/.." && pwd)
bash "$top/scripts/start.sh"
out=$(mktemp)
set +e
dotnet test "$top/tests/EVVOTEC.Tests" -nologo "$@" 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
set -e
line=$(grep -E 'Failed: +[0-9]+, Passed: +[0-9]+' "$out" | tail -n 1)
passed=$(echo "$line" | sed -E 's/.*Passed: +([0-9]+).*/\1/')
failed=$(echo "$line" | sed -E 's/.*Failed: +([0-9]+).*/\1/')
rm -f "$out"
echo "tests: ${passed:-0} passed, ${failed:-0} failed"
exit "$rc"
