#!/usr/bin/env bash
# Starts the site on http://127.0.0.1:$PORT/ (default 8080): nginx in front of fastcgi-mono-server4.
# WEB_DIR picks the site folder (default ./web); its App_Data/BraneLio.db is made from
# App_Data/schema.sql when missing. Stops both servers on Ctrl+C / SIGTERM.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-$((PORT + 1000))}
WEB_DIR=$(cd "${WEB_DIR:-web}" && pwd)
RUN_DIR=${RUN_DIR:-/tmp/branelio-$PORT}
[ -f web/bin/BraneLio.dll ] || dotnet build BraneLio.csproj
[ -f "$WEB_DIR/App_Data/BraneLio.db" ] || sqlite3 "$WEB_DIR/App_Data/BraneLio.db" < "$WEB_DIR/App_Data/schema.sql"
mkdir -p "$RUN_DIR"
cat > "$RUN_DIR/nginx.conf" <<CONF
worker_processes 1;
daemon off;
pid $RUN_DIR/nginx.pid;
error_log $RUN_DIR/nginx-error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_body_temp_path $RUN_DIR/body;
    fastcgi_temp_path $RUN_DIR/fastcgi;
    client_max_body_size 20m;
    server {
        listen 127.0.0.1:$PORT;
        root $WEB_DIR;
        # Mono sends text/html without a charset; the pages are UTF-8.
        charset utf-8;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param HTTP_HOST \$http_host;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
        }
    }
}
CONF
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$WEB_DIR" /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN_DIR/fastcgi.log" 2>&1 &
FCGI_PID=$!
nginx -c "$RUN_DIR/nginx.conf" -p "$RUN_DIR" &
NGINX_PID=$!
trap 'kill $NGINX_PID $FCGI_PID 2>/dev/null' EXIT INT TERM
echo "BraneLio: http://127.0.0.1:$PORT/ (logs in $RUN_DIR)"
wait
