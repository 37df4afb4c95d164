#!/bin/bash
# Serves this example site at http://127.0.0.1:<port>/ (default 8080): nginx in front,
# Debian's fastcgi-mono-server4 behind it on the next port. Ctrl-C stops both.
set -e
cd "$(dirname "$0")"
PORT=${1:-8080}
FASTCGI_PORT=$((PORT + 1))
dotnet build ../../src/JalriVia.csproj -o bin
CONF=$(mktemp -d)
cat > "$CONF/nginx.conf" <<END
pid $CONF/nginx.pid;
error_log $CONF/error.log;
events {}
http {
	access_log off;
	server {
		listen 127.0.0.1:$PORT;
		root $PWD;
		location / {
			include /etc/nginx/fastcgi.conf;
			fastcgi_index Default.aspx;
			fastcgi_param PATH_INFO "";
			fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
		}
	}
}
END
fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:$FASTCGI_PORT &
FASTCGI=$!
trap 'kill $FASTCGI; rm -rf "$CONF"' EXIT
echo "Open http://127.0.0.1:$PORT/Default.aspx"
nginx -c "$CONF/nginx.conf" -g 'daemon off;'
