#!/usr/bin/env bash
# Builds the solution, starts the servers the tests need, runs every test and stops what it
# started. Settings (environment variables, defaults for this machine):
#   FLIB_RUN_DIR               working folder of the servers        (/tmp/flib-test)
#   SEQ_PORT, SEQ2_PORT        the two Seq stand-ins                (5341, 5342)
#   SQLSERVER_PORT, SQLSERVER_DATABASE, SQLSERVER_USER, SQLSERVER_PASSWORD
#                              the SQL Server stand-in              (1433, flibtest, sa, Flib-Test-1)
#   MYSQL_HOST, MYSQL_PORT, MYSQL_DATABASE, MYSQL_USER, MYSQL_PASSWORD
#                              MariaDB                              (localhost, 3306, flibtest, flib, Flib-Test-1)
set -euo pipefail
cd "$(dirname "$0")/.."

RUN_DIR=${FLIB_RUN_DIR:-/tmp/flib-test}
SEQ_PORT=${SEQ_PORT:-5341}
SEQ2_PORT=${SEQ2_PORT:-5342}
export SEQ_URL="http://localhost:$SEQ_PORT" SEQ2_URL="http://localhost:$SEQ2_PORT"
export SEQ_EVENTS_FILE="$RUN_DIR/seq/events1.clef" SEQ2_EVENTS_FILE="$RUN_DIR/seq/events2.clef"
export SQLSERVER_HOST=localhost SQLSERVER_PORT=${SQLSERVER_PORT:-1433} SQLSERVER_DATABASE=${SQLSERVER_DATABASE:-flibtest}
export SQLSERVER_USER=${SQLSERVER_USER:-sa} SQLSERVER_PASSWORD=${SQLSERVER_PASSWORD:-Flib-Test-1}
export MYSQL_HOST=${MYSQL_HOST:-localhost} MYSQL_PORT=${MYSQL_PORT:-3306} MYSQL_DATABASE=${MYSQL_DATABASE:-flibtest}
export MYSQL_USER=${MYSQL_USER:-flib} MYSQL_PASSWORD=${MYSQL_PASSWORD:-Flib-Test-1}
SUDO=$([ "$(id -u)" -eq 0 ] || echo sudo)

started=()
started_mariadb=
cleanup() {
    for pid in "${started[@]}"; do kill "$pid" 2>/dev/null || true; done
    [ -z "$started_mariadb" ] || $SUDO service mariadb stop >/dev/null 2>&1 || true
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

# MariaDB: installed when missing, started when not running, with the tests' database and user.
if ! command -v mariadbd >/dev/null && ! command -v mysqld >/dev/null; then
    install_mariadb() { $SUDO env DEBIAN_FRONTEND=noninteractive apt-get install -y -q mariadb-server >/dev/null; }
    install_mariadb || { $SUDO apt-get update -q >/dev/null && install_mariadb; }
fi
if ! $SUDO mysqladmin ping --silent >/dev/null 2>&1; then
    $SUDO service mariadb start >/dev/null
    started_mariadb=1
fi
for host in localhost 127.0.0.1; do
    $SUDO mariadb -uroot <<SQL
CREATE DATABASE IF NOT EXISTS \`$MYSQL_DATABASE\`;
CREATE USER IF NOT EXISTS '$MYSQL_USER'@'$host' IDENTIFIED BY '$MYSQL_PASSWORD';
ALTER USER '$MYSQL_USER'@'$host' IDENTIFIED BY '$MYSQL_PASSWORD';
GRANT ALL PRIVILEGES ON \`$MYSQL_DATABASE\`.* TO '$MYSQL_USER'@'$host';
SQL
done

dotnet build weldeDor.FuncLib.slnx -c Release -nologo -v quiet

rm -rf "$RUN_DIR/seq" && mkdir -p "$RUN_DIR/seq"
dotnet stubs/Seq/bin/Release/net10.0/SeqStandIn.dll "$SEQ_PORT" "$SEQ_EVENTS_FILE" > "$RUN_DIR/seq/seq1.log" 2>&1 &
started+=($!)
dotnet stubs/Seq/bin/Release/net10.0/SeqStandIn.dll "$SEQ2_PORT" "$SEQ2_EVENTS_FILE" > "$RUN_DIR/seq/seq2.log" 2>&1 &
started+=($!)
wait_for_port "$SEQ_PORT"
wait_for_port "$SEQ2_PORT"

# The SQL Server stand-in makes its certificate when missing; SqlClient checks it, so this machine trusts it.
sqlserver_data="$RUN_DIR/sqlserver"
mkdir -p "$sqlserver_data" && rm -f "$sqlserver_data"/*.db*
dotnet stubs/SqlServer/bin/Release/net10.0/SqlServerStandIn.dll --port "$SQLSERVER_PORT" --data "$sqlserver_data" \
    --user "$SQLSERVER_USER" --password "$SQLSERVER_PASSWORD" > "$RUN_DIR/sqlserver.log" 2>&1 &
started+=($!)
wait_for_port "$SQLSERVER_PORT"
trusted=/usr/local/share/ca-certificates/flib-sqlserver-standin.crt
if ! cmp -s "$sqlserver_data/sqlserver-standin.crt" "$trusted"; then
    command -v update-ca-certificates >/dev/null || $SUDO env DEBIAN_FRONTEND=noninteractive apt-get install -y -q ca-certificates >/dev/null
    $SUDO cp "$sqlserver_data/sqlserver-standin.crt" "$trusted"
    $SUDO update-ca-certificates --fresh >/dev/null
fi

dotnet test weldeDor.FuncLib.slnx -c Release --no-build -nologo
