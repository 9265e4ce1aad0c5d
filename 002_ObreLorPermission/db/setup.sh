#!/usr/bin/env bash
# 启动本机的 PostgreSQL，建立 obrelor 角色和数据库，载入 schema.sql
set -e
cd "$(dirname "$0")"

# 服务未运行时，删去上次被强行结束的 PostgreSQL 留下的套接字锁文件，它会挡住启动
service postgresql status > /dev/null || rm -f /var/run/postgresql/.s.PGSQL.*.lock
service postgresql start > /dev/null
sql() {
    runuser -u postgres -- psql -tAc "$1"
}
[ "$(sql "SELECT 1 FROM pg_roles WHERE rolname = 'obrelor'")" = 1 ] || sql "CREATE ROLE obrelor LOGIN PASSWORD 'obrelor'"
[ "$(sql "SELECT 1 FROM pg_database WHERE datname = 'obrelor'")" = 1 ] || sql "CREATE DATABASE obrelor OWNER obrelor"
PGPASSWORD=obrelor PGOPTIONS="--client-min-messages=warning" psql -h localhost -U obrelor -d obrelor -q -v ON_ERROR_STOP=1 -f schema.sql
