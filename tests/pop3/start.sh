#!/bin/bash
# 試験用の POP3 サーバー (Debian の dovecot-pop3d) を 127.0.0.1:110 で起動する。
# ユーザー test、パスワード secret、メールボックスは mail/ の見本のメール。
# "start.sh stop" は止めるだけ。
set -e
here=$(cd "$(dirname "$0")" && pwd)
dir=/tmp/mail-pop3
if [ -f "$dir/dovecot.conf" ]; then dovecot -c "$dir/dovecot.conf" stop 2>/dev/null && sleep 1 || true; fi
[ "$1" = stop ] && exit 0
rm -rf "$dir"
mkdir -p -m 755 "$dir" && mkdir -p "$dir/home/Maildir/new" "$dir/home/Maildir/cur" "$dir/home/Maildir/tmp"
for f in "$here"/mail/*.eml; do
  cp "$f" "$dir/home/Maildir/new/$(basename "$f" .eml).sample"
done
chown -R mail:mail "$dir/home"
echo "test:{PLAIN}secret" > "$dir/users"
sed "s|@DIR@|$dir|g" "$here/dovecot.conf" > "$dir/dovecot.conf"
dovecot -c "$dir/dovecot.conf"
