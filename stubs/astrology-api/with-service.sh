#!/usr/bin/env bash
# Installs and starts the astrology service's replacement in the background, points the game's web
# requests at it (WEB_REQUEST_BASE), runs the command given, then stops the service.
set -e
here=$(cd "$(dirname "$0")" && pwd)
port=${PORT:-8642}
(cd "$here" && npm ci --no-audit --no-fund --loglevel=error >&2)
PORT=$port node "$here/server.js" </dev/null &
service=$!
trap 'kill $service' EXIT
for i in $(seq 100); do
  (echo >/dev/tcp/127.0.0.1/$port) 2>/dev/null && break
  sleep 0.1
done
WEB_REQUEST_BASE=http://127.0.0.1:$port "$@"
