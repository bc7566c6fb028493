#!/usr/bin/env bash
# 打印机替身：启动 CUPS，添加 CUPS-PDF 队列 PDF 并设为默认打印机；打印的页面成为打印用户 ~/PDF 下的 PDF 文件
running() { lpstat -r 2>/dev/null | grep -q "is running"; }
running || cupsd
for i in $(seq 50); do running && break; sleep 0.2; done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd -E
lpadmin -d PDF
