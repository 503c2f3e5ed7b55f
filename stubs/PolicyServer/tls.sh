#!/usr/bin/env bash
# The PolicyServer stand-in's TLS certificate: made once with openssl in stubs/PolicyServer/tls/
# (for 127.0.0.1: Mono checks the host against the common name), then trusted in this user's Mono
# certificate store. The stand-in hands it to Mono's HttpListener for the port it listens on.
# A random organisation makes each subject, and so its file name in that store, its own: cert-sync
# adds the new file before it removes another checkout's, and a shared name would leave none.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p tls
if [ ! -f tls/server.pvk ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -keyout tls/server.key -out tls/server.pem -days 3650 \
    -subj "/O=PolicyServer stand-in $(openssl rand -hex 8)/CN=127.0.0.1" -addext "subjectAltName=IP:127.0.0.1" 2>/dev/null
  openssl x509 -in tls/server.pem -outform DER -out tls/server.cer
  openssl rsa -in tls/server.key -outform PVK -pvk-none -out tls/server.pvk 2>/dev/null
fi
cert-sync --user tls/server.pem >/dev/null
