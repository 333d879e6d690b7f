#!/bin/bash
# Serves an ASP.NET site folder on 127.0.0.1: Debian's fastcgi-mono-server4 behind nginx.
# Usage: examples/serve.sh [SITE_FOLDER] [PORT]   (defaults: examples/KingSite, 8090)
# Debian's xsp4 (4.2) does not start under its Mono 6.8: it still refers to TLS classes that
# Mono.Security no longer has (mono/mono#18500), so nginx takes its place in front of Mono's
# ASP.NET FastCGI server. The FastCGI server listens on PORT+1.
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
ROOT=$(cd "${1:-$HERE/KingSite}" && pwd)
PORT=${2:-8090}
RUN=$(mktemp -d)
if [ ! -f "$ROOT/bin/King.dll" ]; then
    dotnet build "$HERE/../004_King/King.csproj" -c Release -o "$ROOT/bin" >/dev/null
fi
cat > "$RUN/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUN; proxy_temp_path $RUN; fastcgi_temp_path $RUN;
    uwsgi_temp_path $RUN; scgi_temp_path $RUN;
    server {
        listen 127.0.0.1:$PORT;
        root $ROOT;
        location / {
            fastcgi_index Default.aspx;
            fastcgi_pass 127.0.0.1:$((PORT + 1));
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
        }
    }
}
CONF
export MONO_IOMAP=all
# King.DataBase.Oracle loads the Oracle client stand-in (stubs/oci, built by make -C stubs).
export LD_LIBRARY_PATH="$HERE/../stubs/lib${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
fastcgi-mono-server4 /applications=/:"$ROOT" /socket=tcp:127.0.0.1:$((PORT + 1)) &
FCGI=$!
trap 'kill $FCGI $NGINX 2>/dev/null; rm -rf "$RUN"' EXIT INT TERM
nginx -c "$RUN/nginx.conf" &
NGINX=$!
echo "Serving $ROOT at http://127.0.0.1:$PORT/"
wait $NGINX
