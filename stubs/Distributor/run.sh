#!/bin/sh
# run.sh -- builds and starts the stand-in for the Swissdec distributor (not Swissdec software)
# in the background and prints its process id; stop it with `kill <pid>`.
#
#   sh stubs/Distributor/run.sh [PORT]            (PORT default 8731, as in Resources.resx)
#
# Environment: DISTRIBUTOR_OUT  build folder (default ${TMPDIR:-/tmp}/sd-distributor)
#              DISTRIBUTOR_LOG  log file     (default $DISTRIBUTOR_OUT/distributor.log)
# The test keys come from stubs/certificates/make-test-certificates.sh (kept when present, so
# they match the ones built into sd.exe).
set -eu

HERE=$(cd "$(dirname "$0")" && pwd)
ROOT=$(cd "$HERE/../.." && pwd)
PORT=${1:-8731}
OUT=${DISTRIBUTOR_OUT:-${TMPDIR:-/tmp}/sd-distributor}
LOG=${DISTRIBUTOR_LOG:-$OUT/distributor.log}

sh "$ROOT/stubs/certificates/make-test-certificates.sh" >&2
dotnet build "$HERE/Distributor.csproj" -o "$OUT" -nologo -v quiet >&2

nohup mono "$OUT/Distributor.exe" --port "$PORT" --certificates "$ROOT/stubs/certificates/generated" --no-stdin \
  >"$LOG" 2>&1 </dev/null &
PID=$!

# Wait until it listens (or has died).
i=0
while [ $i -lt 50 ]; do
  if grep -q "listening" "$LOG" 2>/dev/null; then
    echo "$PID"
    exit 0
  fi
  if ! kill -0 "$PID" 2>/dev/null; then
    cat "$LOG" >&2
    exit 1
  fi
  sleep 0.2
  i=$((i + 1))
done
echo "the stand-in did not start listening, see $LOG" >&2
kill "$PID" 2>/dev/null || true
exit 1
