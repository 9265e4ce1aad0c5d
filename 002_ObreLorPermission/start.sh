#!/usr/bin/env bash
# 启动 ObreLor.Permission：fastcgi-mono-server4 运行网站，nginx 在 127.0.0.1:$PORT（默认 8080）转给它，都在后台
# bash start.sh stop 结束这两个进程
set -e
cd "$(dirname "$0")"
here=$(pwd)
port=${PORT:-8080}
mkdir -p run

# 按保存的进程号结束上次启动的
for name in nginx fastcgi; do
    if [ -f run/$name.pid ]; then
        kill "$(cat run/$name.pid)" 2> /dev/null || true
        rm -f run/$name.pid
    fi
done
[ "$1" = stop ] && exit 0

missing=""
command -v mono > /dev/null || missing="mono-complete"
command -v fastcgi-mono-server4 > /dev/null || missing="$missing mono-fastcgi-server4"
command -v nginx > /dev/null || missing="$missing nginx-light"
if [ -n "$missing" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi

# 服务未运行时，删去上次被强行结束的 PostgreSQL 留下的套接字锁文件，它会挡住启动
service postgresql status > /dev/null || rm -f /var/run/postgresql/.s.PGSQL.*.lock
service postgresql start > /dev/null
[ "$(runuser -u postgres -- psql -tAc "SELECT 1 FROM pg_database WHERE datname = 'obrelor'")" = 1 ] || bash db/setup.sh
dotnet build src/ObreLor.Permission.csproj

export MONO_IOMAP=all
nohup fastcgi-mono-server4 /applications=/:$here/src/ /socket=tcp:127.0.0.1:$((port + 1)) > run/fastcgi.log 2>&1 &
echo $! > run/fastcgi.pid
sed -e "s/127.0.0.1:8080/127.0.0.1:$port/" -e "s/127.0.0.1:8081/127.0.0.1:$((port + 1))/" nginx.conf > run/nginx.conf
nginx -p "$here/" -c run/nginx.conf -e run/error.log
echo "http://127.0.0.1:$port/Default.aspx"
