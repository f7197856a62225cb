#!/bin/bash
# Stand-in for the SQL Server database: a local PostgreSQL 15 cluster holding database "backend".
# Usage: pg.sh start | stop. Port from BACKEND_PG_PORT (default 55432), data in /tmp/backend-pg-<port>.
set -e

BIN=/usr/lib/postgresql/15/bin
PORT=${BACKEND_PG_PORT:-55432}
DATA=/tmp/backend-pg-$PORT
HERE=$(cd "$(dirname "$0")" && pwd)
ROOT=$(cd "$HERE/../.." && pwd)

if [ ! -x "$BIN/pg_ctl" ]; then
    echo "pg.sh: PostgreSQL 15 binaries not found in $BIN (apt-get install -y postgresql-15)" >&2
    exit 1
fi

# Runs a command as the postgres user when we are root.
as_pg()
{
    if [ "$(id -u)" = 0 ]; then
        runuser -u postgres -- "$@"
    else
        "$@"
    fi
}

psql_run()
{
    as_pg env PGOPTIONS="-c client_min_messages=warning" psql -X -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p "$PORT" -U postgres "$@"
}

case "$1" in
    start)
        if [ ! -f "$DATA/PG_VERSION" ]; then
            mkdir -p "$DATA"
            [ "$(id -u)" = 0 ] && chown postgres: "$DATA"
            chmod 700 "$DATA"
            as_pg "$BIN/initdb" -D "$DATA" -U postgres -A trust -E UTF8 --locale=C.UTF-8 >/dev/null
        fi
        if ! as_pg "$BIN/pg_ctl" -D "$DATA" status >/dev/null 2>&1; then
            as_pg "$BIN/pg_ctl" -D "$DATA" -w -l "$DATA/server.log" \
                -o "-c listen_addresses=127.0.0.1 -p $PORT -k $DATA" start >/dev/null
        fi
        if [ -z "$(psql_run -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = 'backend'")" ]; then
            psql_run -d postgres -c "CREATE DATABASE backend"
        fi
        for f in "$ROOT/stubs/db/compat.sql" "$ROOT/db/schema.sql" "$ROOT/stubs/db/legacy.sql"; do
            if [ -f "$f" ]; then
                psql_run -d backend < "$f" || { echo "pg.sh: failed applying $f" >&2; exit 1; }
            fi
        done
        echo "pg.sh: backend database ready on 127.0.0.1:$PORT"
        ;;
    stop)
        if as_pg "$BIN/pg_ctl" -D "$DATA" status >/dev/null 2>&1; then
            as_pg "$BIN/pg_ctl" -D "$DATA" -w -m fast stop >/dev/null
        fi
        echo "pg.sh: stopped"
        ;;
    *)
        echo "usage: pg.sh start|stop" >&2
        exit 2
        ;;
esac
