#!/usr/bin/env bash
# Compila e inicia el sitio en http://127.0.0.1:$PORT/ (8080 por defecto): el stand-in de SQL Server
# (stubs/sqlserver), fastcgi-mono-server4 y nginx, en primer plano hasta Ctrl+C.
#   ./run.sh          compila y sirve el sitio
#   ./run.sh test     igual, con una base nueva, y corre las pruebas (dotnet test) contra él
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
export PORT=${PORT:-8080} FASTCGI_PORT=${FASTCGI_PORT:-9080} MONO_IOMAP=all
RUN=${RUN_DIR:-$ROOT/.run}
mkdir -p "$RUN"

dotnet build src/Ralsano.csproj -nologo -v q

pids=()
cleanup() { for p in "${pids[@]}"; do kill "$p" 2>/dev/null || true; done; wait 2>/dev/null || true; }
trap cleanup EXIT INT TERM

if [ "${1:-}" = test ]; then
  export SQLSERVER_DB="$RUN/test.db"
  rm -f "$SQLSERVER_DB"*
fi
python3 stubs/sqlserver/server.py &
pids+=($!)

fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:$FASTCGI_PORT /printlog=false >"$RUN/fastcgi.log" 2>&1 &
pids+=($!)

sed -e "s|@RUN@|$RUN|g" -e "s|@PORT@|$PORT|g" -e "s|@FASTCGI_PORT@|$FASTCGI_PORT|g" -e "s|@SRC@|$ROOT/src|g" \
  nginx.conf >"$RUN/nginx.conf"
nginx -c "$RUN/nginx.conf" -p "$RUN" &
pids+=($!)

# Espera a que el sitio responda (la primera petición compila las vistas).
for i in $(seq 1 120); do
  curl -sf -o /dev/null "http://127.0.0.1:$PORT/Home/About" && break
  sleep 1
done
echo "Sitio en http://127.0.0.1:$PORT/"

if [ "${1:-}" = test ]; then
  export SITE_URL="http://127.0.0.1:$PORT"
  dotnet test tests/Ralsano.Tests.csproj -nologo
else
  wait
fi
