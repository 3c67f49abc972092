#!/usr/bin/env bash
# Starts the school server stand-in on the port of the service_url setting, then the phone; stops the server on exit.
# Build first with the README's command.
set -euo pipefail
cd "$(dirname "$0")"
URL=$(sed -n 's/.*name="service_url">\([^<]*\)<.*/\1/p' src/ParentPlus_Android/Resources/values/strings.xml)
PORT=$(echo "$URL" | sed 's|.*:\([0-9]*\)/.*|\1|')
mono stubs/SchoolServer/bin/Debug/net48/SchoolServer.exe "$URL" </dev/null >&2 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null || true' EXIT
for i in $(seq 100); do
    (echo >"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break
    sleep 0.1
done
mono stubs/Phone/bin/Debug/net48/Phone.exe
