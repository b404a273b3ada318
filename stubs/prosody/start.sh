#!/bin/bash
# Starts the test XMPP server (prosody, config next to this script) as the current user unless 127.0.0.1:5222 listens,
# and creates the accounts given as arguments (default: the two test accounts), each "e-mail:password".
# Account names are e-mail addresses: the node is XEP-0106 escaped ("a@b.com" becomes "a\40b.com").
# Environment: SYRIREN_PROSODY_DATA (data dir, default /tmp/syriren-prosody), SYRIREN_GATEWAY_SECRET.
set -e
here=$(cd "$(dirname "$0")" && pwd)
cfg="$here/prosody.cfg.lua"
data="${SYRIREN_PROSODY_DATA:-/tmp/syriren-prosody}"
export SYRIREN_PROSODY_DATA="$data"
mkdir -p "$data"

listening() { (exec 3<>/dev/tcp/127.0.0.1/5222) 2>/dev/null; }
listening || prosody --config "$cfg" -D
i=0
until listening; do
	i=$((i + 1)); [ $i -gt 50 ] && { echo "prosody did not start, see $data/prosody.log" >&2; exit 1; }
	sleep 0.2
done

[ $# -gt 0 ] || set -- "site@example.com:sitepass" "viewer@example.com:viewerpass"
for account in "$@"; do
	email=${account%%:*}; password=${account#*:}
	node=$(printf '%s' "$email" | sed -e 's/ /\\20/g' -e 's/"/\\22/g' -e 's/&/\\26/g' -e "s/'/\\\\27/g" \
		-e 's#/#\\2f#g' -e 's/:/\\3a/g' -e 's/</\\3c/g' -e 's/>/\\3e/g' -e 's/@/\\40/g')
	prosodyctl --config "$cfg" register "$node" localhost "$password" >/dev/null
done
