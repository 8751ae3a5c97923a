#!/bin/bash
# 試験: 試験用の POP3 サーバーと Xvfb を起動して dotnet test を走らせ、起動したものを止める。
# MessageBox で止まった試験は 2 分で失敗にする。
here=$(cd "$(dirname "$0")" && pwd)
"$here/pop3/start.sh" || exit 1
xvfb-run -a -s "-screen 0 1024x768x24" dotnet test "$here" --blame-hang-timeout 2m
rc=$?
"$here/pop3/start.sh" stop
exit $rc
