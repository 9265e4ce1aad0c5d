#!/usr/bin/env bash
# 安装缺少的软件，载入数据库，构建并启动网站，运行全部测试，最后结束网站
set -e
cd "$(dirname "$0")"

missing=""
command -v mono > /dev/null || missing="mono-complete"
ls /usr/lib/postgresql/*/bin/postgres > /dev/null 2>&1 || missing="$missing postgresql"
if [ -n "$missing" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi

bash 002_ObreLorPermission/db/setup.sh
trap 'bash 002_ObreLorPermission/start.sh stop' EXIT
bash 002_ObreLorPermission/start.sh
dotnet test tests/Security.Tests.csproj
