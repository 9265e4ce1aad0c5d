#!/usr/bin/env bash
# 安装缺少的软件，运行全部测试
set -e
cd "$(dirname "$0")"

if ! command -v mono > /dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete
fi

dotnet test tests/Security.Tests.csproj
