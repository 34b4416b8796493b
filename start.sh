#!/usr/bin/env bash
# Builds the web application and serves it on http://127.0.0.1:$PORT (default 8080):
# fastcgi-mono-server4 runs it, nginx passes the requests on. Ctrl-C ends both.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
web="$root/TorlaRioLicenses/src/MvcApplication"
run="$root/.run"
port=${PORT:-8080}
fastcgi_port=$((port + 1))

dotnet build "$web/MvcApplication.csproj"
mkdir -p "$run"
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log $run/access.log;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    server {
        listen 127.0.0.1:$port;
        root $web;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_index Home;
            fastcgi_pass 127.0.0.1:$fastcgi_port;
        }
    }
}
CONF

trap 'kill $(jobs -p) 2>/dev/null' EXIT
fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:$fastcgi_port &
nginx -p "$run" -c "$run/nginx.conf" &
echo "Serving on http://127.0.0.1:$port/"
wait -n
