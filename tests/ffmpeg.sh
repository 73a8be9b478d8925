#!/bin/sh
# 测试用：把参数中的 \ 换成 /，再交给 Debian 的 ffmpeg（产品保留 Windows 路径）
for arg; do
    shift
    set -- "$@" "$(printf '%s' "$arg" | tr '\\' /)"
done
exec ffmpeg "$@"
