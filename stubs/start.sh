#!/usr/bin/env bash
# 启动：设好打印机替身，后台运行服务器替身（地址与 src/App.config 相同），再运行客户端；客户端退出后停止服务器替身
cd "$(dirname "$0")/.."
bash stubs/printer.sh
mono stubs/Server/bin/Release/net48/ZENLEREXServer.exe http://127.0.0.1:8731/ZENLEREXWebService/ &
server=$!
sleep 1
mono src/bin/Release/net48/ZENLEREX.Client.exe
kill $server
