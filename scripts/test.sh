#!/usr/bin/env bash
# Builds the solution, starts the servers the tests need, runs every test and stops what it
# started. Settings (environment variables, defaults for this machine):
#   FLIB_RUN_DIR               working folder of the servers        (/tmp/flib-test)
#   SEQ_PORT, SEQ2_PORT        the two Seq stand-ins                (5341, 5342)
set -euo pipefail
cd "$(dirname "$0")/.."

RUN_DIR=${FLIB_RUN_DIR:-/tmp/flib-test}
SEQ_PORT=${SEQ_PORT:-5341}
SEQ2_PORT=${SEQ2_PORT:-5342}
export SEQ_URL="http://localhost:$SEQ_PORT" SEQ2_URL="http://localhost:$SEQ2_PORT"
export SEQ_EVENTS_FILE="$RUN_DIR/seq/events1.clef" SEQ2_EVENTS_FILE="$RUN_DIR/seq/events2.clef"

started=()
cleanup() {
    for pid in "${started[@]}"; do kill "$pid" 2>/dev/null || true; done
}
trap cleanup EXIT

wait_for_port() {
    for _ in $(seq 1 60); do
        (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
        sleep 0.5
    done
    echo "nothing listens on port $1" >&2
    return 1
}

dotnet build weldeDor.FuncLib.slnx -c Release -nologo -v quiet

rm -rf "$RUN_DIR/seq" && mkdir -p "$RUN_DIR/seq"
dotnet stubs/Seq/bin/Release/net10.0/SeqStandIn.dll "$SEQ_PORT" "$SEQ_EVENTS_FILE" > "$RUN_DIR/seq/seq1.log" 2>&1 &
started+=($!)
dotnet stubs/Seq/bin/Release/net10.0/SeqStandIn.dll "$SEQ2_PORT" "$SEQ2_EVENTS_FILE" > "$RUN_DIR/seq/seq2.log" 2>&1 &
started+=($!)
wait_for_port "$SEQ_PORT"
wait_for_port "$SEQ2_PORT"

dotnet test weldeDor.FuncLib.slnx -c Release --no-build -nologo
