#!/usr/bin/env bash
# Inicia o SIVApp em http://127.0.0.1:<porta>/Default.aspx (porta: 1º argumento ou PORT, 8080 por padrão):
# compila, cria o banco a partir de App_Data/schema.sql quando falta e serve o site com
# fastcgi-mono-server4 atrás do nginx. Ctrl-C para os dois. SITE_ROOT serve uma cópia já compilada.
set -e
PORTA=${1:-${PORT:-8080}}
if [ -z "$SITE_ROOT" ]; then
    SITE_ROOT=$(cd "$(dirname "$0")/src" && pwd)
    dotnet build "$SITE_ROOT/SIVApp.csproj" -v q -nologo
fi
[ -f "$SITE_ROOT/App_Data/SIVApp.db" ] || sqlite3 "$SITE_ROOT/App_Data/SIVApp.db" < "$SITE_ROOT/App_Data/schema.sql"
mkdir -p "$SITE_ROOT/App_Data/FotosRecebidas"

RUN=$(mktemp -d)
cat > "$RUN/nginx.conf" <<CONF
user $(id -un);
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
    include /etc/nginx/mime.types;
    access_log off;
    charset utf-8;
    client_body_temp_path $RUN; fastcgi_temp_path $RUN; proxy_temp_path $RUN; uwsgi_temp_path $RUN; scgi_temp_path $RUN;
    client_max_body_size 20m;
    server {
        listen 127.0.0.1:$PORTA;
        root $SITE_ROOT;
        location / {
            index Default.aspx;
            fastcgi_pass unix:$RUN/fastcgi.sock;
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$SITE_ROOT" /socket=unix /filename="$RUN/fastcgi.sock" &
FASTCGI=$!
nginx -c "$RUN/nginx.conf" -p "$RUN" -g 'daemon off;' &
NGINX=$!
trap 'kill $FASTCGI $NGINX 2>/dev/null; rm -rf "$RUN"' EXIT
trap 'exit 0' INT TERM
echo "SIVApp em http://127.0.0.1:$PORTA/Default.aspx"
wait
