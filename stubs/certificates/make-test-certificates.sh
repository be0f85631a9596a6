#!/bin/sh
# make-test-certificates.sh -- makes the TEST certificates of this machine (a stand-in, not a
# Swissdec-issued certificate): self-signed RSA key pairs made with openssl for the transmitter
# and for the local stand-in Swissdec distributor. No production certificate is made here.
#
# Output (default folder: stubs/certificates/generated, or the folder given as $1):
#   TestClient.p12  transmitter's client key + certificate, embedded in sd as
#                   Quanotra.Swissdec.Resources.Certificates.TestClient.p12
#                   (password: the literal string Certificate.cs passes, <TEST_CERTIFICATE_PASSWORD>)
#   TestServer.crt  stand-in distributor's public certificate (DER), embedded in sd as
#                   Quanotra.Swissdec.Resources.Certificates.TestServer.crt
#   server.p12      stand-in distributor's key + certificate (same password), read by the stand-in
#   client.crt      transmitter's public certificate (DER), read by the stand-in
#
# Mono reads PKCS#12 only with 3DES/SHA1 protection, hence -certpbe/-keypbe PBE-SHA1-3DES and
# -macalg sha1. Existing files are kept (so a build and the stand-in keep matching keys); pass
# --force as first argument to make new ones.
set -eu

FORCE=0
if [ "${1:-}" = "--force" ]; then
  FORCE=1
  shift
fi

HERE=$(cd "$(dirname "$0")" && pwd)
OUT=${1:-"$HERE/generated"}
PASS='<TEST_CERTIFICATE_PASSWORD>'
DAYS=3650

mkdir -p "$OUT"

if [ "$FORCE" -eq 0 ] && [ -s "$OUT/TestClient.p12" ] && [ -s "$OUT/TestServer.crt" ] \
   && [ -s "$OUT/server.p12" ] && [ -s "$OUT/client.crt" ]; then
  echo "test certificates already in $OUT (use --force to remake)"
  exit 0
fi

WORK=$(mktemp -d)
trap 'rm -rf "$WORK"' EXIT

# make_pair NAME SUBJECT: self-signed RSA-2048/SHA-256 certificate usable for signing and key
# encipherment (XML signature and XML encryption).
make_pair() {
  openssl req -x509 -newkey rsa:2048 -nodes -sha256 -days "$DAYS" \
    -keyout "$WORK/$1.key" -out "$WORK/$1.pem" -subj "$2" \
    -addext "basicConstraints=critical,CA:FALSE" \
    -addext "keyUsage=critical,digitalSignature,keyEncipherment,dataEncipherment" \
    2>/dev/null
}

# export_p12 NAME FILE: key + certificate as PKCS#12 that Mono can read.
export_p12() {
  openssl pkcs12 -export -in "$WORK/$1.pem" -inkey "$WORK/$1.key" -name "$1" \
    -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1 \
    -passout "pass:$PASS" -out "$2"
}

make_pair client "/O=Quanotra test (stand-in)/CN=Transmitter test client"
make_pair server "/O=Quanotra test (stand-in)/CN=Swissdec stand-in distributor"

export_p12 client "$OUT/TestClient.p12"
export_p12 server "$OUT/server.p12"
openssl x509 -in "$WORK/server.pem" -outform DER -out "$OUT/TestServer.crt"
openssl x509 -in "$WORK/client.pem" -outform DER -out "$OUT/client.crt"

echo "test certificates written to $OUT"
