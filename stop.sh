#!/usr/bin/env bash
# Stops what start.sh started (same ASPXOS_RUN).
cd "$(dirname "$0")"
RUN=${ASPXOS_RUN:-.run/site}
for p in nginx.pid.sh mono.pid smtp.pid sqlserver.pid; do
  [ -f "$RUN/$p" ] && { kill $(cat "$RUN/$p") 2>/dev/null; pkill -P $(cat "$RUN/$p") 2>/dev/null; rm -f "$RUN/$p"; }
done
exit 0
