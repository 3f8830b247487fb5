#!/usr/bin/env bash
# Cloud API stand-in: makes the localhost certificate it serves HTTPS with, and makes this machine
# trust it (DeviceHttpDataFactory accepts only certificates the platform reports valid).
# Usage: source stubs/CloudServer/make-cert.sh DIR   (or run it; sourcing keeps the exports)
# Writes DIR/localhost.crt, DIR/localhost.key and DIR/localhost.pfx (no password), and exports
# GALRITRA_CLOUD_CERT=DIR/localhost.pfx, which the stand-in reads when --cert is not given.
# As root the certificate is added to the system store (curl and .NET both read it); otherwise
# DIR/ca-bundle.crt (the system roots plus this certificate) is exported as SSL_CERT_FILE, which
# .NET reads, and CURL_CA_BUNDLE, which curl reads.
make_cloud_cert()
{
    local dir="$1"
    mkdir -p "$dir" && dir="$(cd "$dir" && pwd)"
    openssl req -x509 -newkey rsa:2048 -nodes -sha256 -days 825 -subj "/CN=localhost" \
        -keyout "$dir/localhost.key" -out "$dir/localhost.crt" \
        -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" \
        -addext "basicConstraints=critical,CA:FALSE" \
        -addext "keyUsage=critical,digitalSignature,keyEncipherment" \
        -addext "extendedKeyUsage=serverAuth" 2>/dev/null || return 1
    openssl pkcs12 -export -passout pass: -inkey "$dir/localhost.key" -in "$dir/localhost.crt" \
        -out "$dir/localhost.pfx" || return 1
    if [ "$(id -u)" = 0 ] && command -v update-ca-certificates >/dev/null; then
        cp "$dir/localhost.crt" /usr/local/share/ca-certificates/galritra-cloud-localhost.crt
        update-ca-certificates >/dev/null 2>&1 || return 1
    else
        cat "${SSL_CERT_FILE:-/etc/ssl/certs/ca-certificates.crt}" "$dir/localhost.crt" > "$dir/ca-bundle.crt.new" || return 1
        mv "$dir/ca-bundle.crt.new" "$dir/ca-bundle.crt" || return 1
        export SSL_CERT_FILE="$dir/ca-bundle.crt" CURL_CA_BUNDLE="$dir/ca-bundle.crt"
    fi
    export GALRITRA_CLOUD_CERT="$dir/localhost.pfx"
}
make_cloud_cert "${1:?usage: make-cert.sh DIR}"
