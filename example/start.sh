#!/usr/bin/env bash
# Starts the stand-in database if it isn't running, adds the example's reference rows, then serves
# the module on BACKEND_URL (default http://127.0.0.1:5080).
set -e
cd "$(dirname "$0")/.."
bash stubs/db/pg.sh start
psql -X -q -h 127.0.0.1 -p "${BACKEND_PG_PORT:-55432}" -U postgres -d backend -f example/seed.sql
exec dotnet run --project example
