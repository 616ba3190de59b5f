#!/usr/bin/env bash
# Starts the web services: fastcgi-mono-server4 serving src/ behind nginx, both on 127.0.0.1.
#   ./start.sh          start (waits until the services answer), ./start.sh stop   stop
# Settings from the environment: CCS_HTTP_PORT (8080), CCS_FCGI_PORT (9000), CCS_DATA_DIR (./data, the
# stand-in database's files), CCS_RUN_DIR (./run, pid files, logs and nginx's configuration).
set -eu
top=$(cd "$(dirname "$0")" && pwd)
http_port=${CCS_HTTP_PORT:-8080}
fcgi_port=${CCS_FCGI_PORT:-9000}
run=$(mkdir -p "${CCS_RUN_DIR:-$top/run}" && cd "${CCS_RUN_DIR:-$top/run}" && pwd)
export CCS_DATA_DIR=$(mkdir -p "${CCS_DATA_DIR:-$top/data}" && cd "${CCS_DATA_DIR:-$top/data}" && pwd)
export MONO_IOMAP=all

stop() {
  [ -f "$run/nginx.pid" ] && kill "$(cat "$run/nginx.pid")" 2>/dev/null || true
  [ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")" 2>/dev/null || true
  rm -f "$run/nginx.pid" "$run/fastcgi.pid"
}
if [ "${1:-}" = stop ]; then stop; exit 0; fi

mkdir -p "$top/src/FpDownload" "$run/tmp"
cat > "$run/nginx.conf" <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 256; }
http {
  access_log off;
  client_max_body_size 64m;
  client_body_temp_path $run/tmp/body;
  fastcgi_temp_path $run/tmp/fastcgi;
  proxy_temp_path $run/tmp/proxy;
  server {
    listen 127.0.0.1:$http_port;
    root $top/src;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_read_timeout 300;
      fastcgi_pass 127.0.0.1:$fcgi_port;
    }
  }
}
CONF
nohup fastcgi-mono-server4 /applications=/:"$top/src" /socket=tcp:127.0.0.1:"$fcgi_port" > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -c "$run/nginx.conf" -p "$run" -g "user root;"
for i in $(seq 1 120); do
  if curl -sf -o /dev/null "http://127.0.0.1:$http_port/velranexFpService.asmx?wsdl"; then
    echo "started: http://127.0.0.1:$http_port/ (data in $CCS_DATA_DIR)"; exit 0
  fi
  sleep 1
done
echo "the services did not answer; see $run/fastcgi.log" >&2
stop; exit 1
