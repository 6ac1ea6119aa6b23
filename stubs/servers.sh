#!/usr/bin/env bash
# Sourced by stubs/start and stubs/test: starts the servers stand-in (stubs/Servers) in the
# background, waits until it listens, and exports the settings that point the app at it:
# HTTP_PROXY/HTTPS_PROXY (its port) and SSL_CERT_FILE (the CA it generated). The mail host names
# the app names are mapped to this machine in /etc/hosts. `servers_stop` ends it.
SERVERS_DATA="${SERVERS_DATA:-$HOME/.quabeTro-servers}"
servers_start() {
    local dll="$ROOT/stubs/Servers/bin/Debug/net10.0/Servers.dll" log="$SERVERS_DATA/servers.log"
    mkdir -p "$SERVERS_DATA"
    for h in smtp.mailhost.example smtp.mail.example; do
        grep -q " $h\$" /etc/hosts 2>/dev/null || echo "127.0.0.1 $h" >> /etc/hosts 2>/dev/null || true
    done
    dotnet "$dll" --port 0 --data "$SERVERS_DATA" > "$log" 2>&1 &
    SERVERS_PID=$!
    for _ in $(seq 1 300); do
        grep -q "SERVERS READY" "$log" 2>/dev/null && break
        kill -0 "$SERVERS_PID" 2>/dev/null || { cat "$log" >&2; return 1; }
        sleep 0.1
    done
    local port
    port=$(sed -n 's/.*SERVERS READY port=\([0-9]*\).*/\1/p' "$log" | head -n1)
    [ -n "$port" ] || { cat "$log" >&2; return 1; }
    export HTTP_PROXY="http://127.0.0.1:$port" HTTPS_PROXY="http://127.0.0.1:$port"
    export http_proxy="$HTTP_PROXY" https_proxy="$HTTPS_PROXY" NO_PROXY="" no_proxy=""
    export SSL_CERT_FILE="$SERVERS_DATA/ca.pem"
}
servers_stop() {
    [ -n "${SERVERS_PID:-}" ] && kill "$SERVERS_PID" 2>/dev/null && wait "$SERVERS_PID" 2>/dev/null
    SERVERS_PID=
}
