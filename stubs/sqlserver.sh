#!/bin/bash
# Stands in for SQL Server: readies a local PostgreSQL 15 database for the program.
# Usage: stubs/sqlserver.sh [database]   (default kanban; the tests use kanban_test)
# Starts the Debian cluster 15/main when it is down, creates the login role kanban (password
# kanban) and the database owned by it when missing, then loads sql/Kanban.sql as that role.
# Safe to run again: an existing database keeps its rows.
set -euo pipefail

db="${1:-kanban}"
case "$db" in
    ''|*[!A-Za-z0-9_]*) echo "sqlserver.sh: bad database name: $db" >&2; exit 2 ;;
esac
sql="$(cd "$(dirname "$0")/.." && pwd)/sql/Kanban.sql"
[ -r "$sql" ] || { echo "sqlserver.sh: missing $sql" >&2; exit 1; }

# psql as the superuser postgres (peer login), from a folder that user can enter
as_postgres() {
    if [ "$(id -un)" = postgres ]; then (cd / && "$@"); else (cd / && runuser -u postgres -- "$@"); fi
}

if ! pg_ctlcluster 15 main status >/dev/null 2>&1; then
    pg_ctlcluster 15 main start
fi
for i in $(seq 1 30); do
    pg_isready -q -h localhost && break
    sleep 1
done
pg_isready -q -h localhost || { echo "sqlserver.sh: PostgreSQL does not answer" >&2; exit 1; }

if [ "$(as_postgres psql -XAtq -c "select 1 from pg_roles where rolname = 'kanban'")" != 1 ]; then
    as_postgres psql -Xq -v ON_ERROR_STOP=1 -c "create role kanban login password 'kanban'"
fi
if [ "$(as_postgres psql -XAtq -c "select 1 from pg_database where datname = '$db'")" != 1 ]; then
    as_postgres createdb -O kanban -E UTF8 -T template0 "$db"
fi

PGPASSWORD=kanban psql -Xq -v ON_ERROR_STOP=1 -h localhost -U kanban -d "$db" -f "$sql"
