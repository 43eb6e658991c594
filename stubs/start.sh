#!/usr/bin/env bash
# Starts what the FeePayment service and its tests need on this machine, each in the background:
# PostgreSQL with the CA database (src/Applications/services/FeePayment/Database/CA.sql),
# the SQL Server stand-in (stubs/SqlServer, port 1433) and the terminal fee server stand-in
# (stubs/TerminalServer, port 7800). A second start while they run does no harm.
set -euo pipefail
cd "$(dirname "$0")/.."

listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
wait_for() {
    for _ in $(seq 120); do listening "$1" && return 0; sleep 1; done
    echo "nothing listens on port $1; see $2" >&2; return 1
}
as_postgres() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qAt "$@"; }

listening 5432 || pg_ctlcluster 15 main start
wait_for 5432 /var/log/postgresql/postgresql-15-main.log
[ -n "$(as_postgres -c "SELECT 1 FROM pg_roles WHERE rolname = 'feepayment'")" ] ||
    as_postgres -c "CREATE ROLE feepayment LOGIN PASSWORD 'feepayment'"
[ -n "$(as_postgres -c "SELECT 1 FROM pg_database WHERE datname = 'CA'")" ] ||
    as_postgres -c 'CREATE DATABASE "CA" OWNER feepayment'
PGPASSWORD=feepayment PGOPTIONS='-c client_min_messages=warning' psql -h 127.0.0.1 -U feepayment -d CA -v ON_ERROR_STOP=1 -q \
    -f src/Applications/services/FeePayment/Database/CA.sql

start() {  # start NAME PORT [ARGS...]
    local name=$1 port=$2; shift 2
    listening "$port" && return 0
    dotnet build "stubs/$name" -c Release -v q -nologo
    setsid nohup dotnet "stubs/$name/bin/Release/net10.0/$name.dll" "$@" >"stubs/$name/bin/$name.log" 2>&1 &
    wait_for "$port" "stubs/$name/bin/$name.log"
}
start SqlServer 1433 1433 "Host=127.0.0.1;Database=CA;Username=feepayment;Password=feepayment"
start TerminalServer 7800
echo "PostgreSQL, the SQL Server stand-in (1433) and the terminal fee server stand-in (7800) are running."
