#!/usr/bin/env bash
# ./ejecutar.sh pruebas: installs what is missing (Mono, Xvfb, PostgreSQL), starts PostgreSQL, loads stubs/erp.sql
# afresh, builds and runs the tests under xvfb-run.
# ./ejecutar.sh iniciar: the same up to the build, then starts the program (on $DISPLAY, or under xvfb-run).
set -euo pipefail
cd "$(dirname "$0")"

if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null \
        || ! command -v pg_ctlcluster >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb xauth postgresql
fi

# PostgreSQL on 127.0.0.1:5432, with the role and database that src/App.config names.
pg_lsclusters -h | grep -q . || pg_createcluster 15 main
if ! pg_lsclusters -h | grep -q online; then
    # The cluster is down, so a socket lock on its port is stale (a machine restored from a snapshot) and stops the start.
    rm -f /var/run/postgresql/.s.PGSQL.5432 /var/run/postgresql/.s.PGSQL.5432.lock
    pg_ctlcluster 15 main start
fi
su postgres -c "psql -q -v ON_ERROR_STOP=1" <<'SQL'
SELECT 'CREATE ROLE erp LOGIN PASSWORD ''erp''' WHERE NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'erp') \gexec
SELECT 'CREATE DATABASE erp OWNER erp' WHERE NOT EXISTS (SELECT 1 FROM pg_database WHERE datname = 'erp') \gexec
SQL
PGPASSWORD=erp PGOPTIONS="-c client_min_messages=warning" psql -q -h 127.0.0.1 -U erp -d erp -v ON_ERROR_STOP=1 -f stubs/erp.sql

case "${1:-}" in
    pruebas)
        xvfb-run -a dotnet test tests ;;
    iniciar)
        dotnet build src
        if [ -n "${DISPLAY:-}" ]; then
            mono src/bin/Debug/net48/EntradaFabricacion.exe
        else
            xvfb-run -a mono src/bin/Debug/net48/EntradaFabricacion.exe
        fi ;;
    *)
        echo "uso: $0 pruebas|iniciar" >&2; exit 2 ;;
esac
