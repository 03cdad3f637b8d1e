#!/usr/bin/env bash
# Builds the site and serves it on 127.0.0.1:PORT (argument, default 8080): nginx in front of
# fastcgi-mono-server4 on PORT+1. Ctrl-C (or SIGTERM) stops both servers.
set -e
port=${1:-8080}
site=$(cd "$(dirname "$0")/src/JalvaRel.DaoTraining/JalvaRel.DaoTraining" && pwd)
dotnet build "$site" -nologo -v q
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$port;
        location / {
            root $site;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$((port + 1));
        }
    }
}
CONF
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
fastcgi-mono-server4 /applications=/:"$site"/ /socket=tcp:127.0.0.1:$((port + 1)) &
nginx -c "$run/nginx.conf" -e "$run/error.log" -g 'daemon off;' &
echo "CustomerService: http://127.0.0.1:$port/BusinessLogicLayer/CustomerService.asmx"
echo "OrderService:    http://127.0.0.1:$port/BusinessLogicLayer/OrderService.asmx"
wait
