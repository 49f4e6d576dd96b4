#!/usr/bin/env bash
# Builds and serves the Contract Info page (nginx in front of Mono's fastcgi-mono-server4, PostgreSQL behind).
#   bash run.sh start   installs what is missing, builds, loads the database afresh and serves the site
#                       at http://127.0.0.1:$PORT/ until Ctrl-C
#   bash run.sh test    the same, then runs the tests and stops what it started
# PORT (8085) and FCGI_PORT (9085) choose the ports.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)
PORT=${PORT:-8085}
FCGI_PORT=${FCGI_PORT:-9085}
RUN_DIR=$(mktemp -d)
PIDS=()
STARTED_POSTGRESQL=""

stop_all() {
    for pid in "${PIDS[@]}"; do kill "$pid" 2>/dev/null || true; done
    if [ -n "$STARTED_POSTGRESQL" ]; then service postgresql stop; fi
    rm -rf "$RUN_DIR"
}
trap stop_all EXIT

install_missing() {
    local missing=""
    command -v mono >/dev/null || missing="$missing mono-complete"
    command -v fastcgi-mono-server4 >/dev/null || missing="$missing mono-fastcgi-server4"
    command -v nginx >/dev/null || missing="$missing nginx-light"
    command -v curl >/dev/null || missing="$missing curl"
    ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1 || missing="$missing postgresql"
    if [ -n "$missing" ]; then
        apt-get update -q
        DEBIAN_FRONTEND=noninteractive apt-get install -y -q $missing
    fi
}

load_database() {
    if ! pg_lsclusters -h | grep -q online; then
        service postgresql start
        STARTED_POSTGRESQL=1
    fi
    su postgres -c "psql -q -v ON_ERROR_STOP=1" <<'SQL'
SET client_min_messages TO warning;
SELECT 'CREATE ROLE contractinfo LOGIN PASSWORD ''contractinfo''' WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'contractinfo')\gexec
DROP DATABASE IF EXISTS contractinfo WITH (FORCE);
CREATE DATABASE contractinfo OWNER contractinfo;
SQL
    PGPASSWORD=contractinfo psql -h 127.0.0.1 -U contractinfo -d contractinfo -q -v ON_ERROR_STOP=1 -f src/App_Data/ContractInfo.sql
}

start_site() {
    cat > "$RUN_DIR/nginx.conf" <<CONF
daemon off;
pid $RUN_DIR/nginx.pid;
error_log $RUN_DIR/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUN_DIR/client_body;
    fastcgi_temp_path $RUN_DIR/fastcgi;
    proxy_temp_path $RUN_DIR/proxy;
    uwsgi_temp_path $RUN_DIR/uwsgi;
    scgi_temp_path $RUN_DIR/scgi;
    server {
        listen 127.0.0.1:$PORT;
        root $ROOT/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
        }
    }
}
CONF
    fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN_DIR/fastcgi.log" 2>&1 &
    PIDS+=($!)
    nginx -c "$RUN_DIR/nginx.conf" &
    PIDS+=($!)
    for _ in $(seq 1 120); do
        if curl -sf -o /dev/null "http://127.0.0.1:$PORT/Tablet/Default.aspx"; then return 0; fi
        sleep 1
    done
    cat "$RUN_DIR/fastcgi.log" "$RUN_DIR/nginx-error.log" >&2
    return 1
}

install_missing
dotnet build src/ContractInfoSite.csproj -nologo -v q
load_database
start_site
case "${1:-start}" in
    test)
        SITE_URL="http://127.0.0.1:$PORT" SITE_ROOT="$ROOT/src" dotnet test tests/ContractInfo.Tests -nologo
        ;;
    *)
        echo "Serving at http://127.0.0.1:$PORT/Tablet/Default.aspx (sign in as trader1); Ctrl-C stops it."
        wait
        ;;
esac
