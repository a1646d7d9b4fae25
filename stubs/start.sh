#!/usr/bin/env bash
# Starts the stand-ins for the app's server: Azurite (its blob storage) on 127.0.0.1:10000 and the
# server stand-in on BRINENOR_SERVER_URL (default http://127.0.0.1:5199/), with its mail outbox in
# BRINENOR_OUTBOX (default stubs/outbox). Runs until stopped (Ctrl+C).
set -eu
cd "$(dirname "$0")"
url=${BRINENOR_SERVER_URL:-http://127.0.0.1:5199/}
outbox=${BRINENOR_OUTBOX:-$PWD/outbox}
[ -x node_modules/.bin/azurite-blob ] || npm ci --no-audit --no-fund --silent
dotnet build AppServer/AppServer.csproj -nologo -v q > /dev/null
if (exec 3<> /dev/tcp/127.0.0.1/10000) 2> /dev/null; then
  echo "start.sh: 127.0.0.1:10000 is in use; stop what listens there first" >&2
  exit 1
fi
trap 'kill $(jobs -p) 2> /dev/null' EXIT
node_modules/.bin/azurite-blob --blobHost 127.0.0.1 --blobPort 10000 --inMemoryPersistence --skipApiVersionCheck --loose --silent &
until (exec 3<> /dev/tcp/127.0.0.1/10000) 2> /dev/null; do sleep 0.2; done
dotnet AppServer/bin/Debug/net10.0/AppServer.dll --contentRoot "$PWD/AppServer" --urls "${url%/}" --Outbox "$outbox" &
wait -n
