-- Test/run configuration of the XMPP server (Debian's prosody) that stands in for the company's XMPP service.
-- Loopback only: clients on 127.0.0.1:5222 (plain SASL allowed without TLS), the gateway component
-- "gateway.localhost" on 127.0.0.1:5347. Data under $SYRIREN_PROSODY_DATA (default /tmp/syriren-prosody).
local data = os.getenv("SYRIREN_PROSODY_DATA") or "/tmp/syriren-prosody"

data_path = data
pidfile = data .. "/prosody.pid"
run_as_root = true
log = { info = data .. "/prosody.log" }
certificates = data

interfaces = { "127.0.0.1" }
c2s_ports = { 5222 }
c2s_interfaces = { "127.0.0.1" }
component_ports = { 5347 }
component_interfaces = { "127.0.0.1" }
http_ports = { }
https_ports = { }
c2s_direct_tls_ports = { }

modules_enabled = { "roster"; "saslauth"; "disco"; "ping"; "posix" }
modules_disabled = { "s2s"; "tls" }

c2s_require_encryption = false
allow_unencrypted_plain_auth = true
authentication = "internal_plain"
storage = "internal"

VirtualHost "localhost"

Component "gateway.localhost"
	component_secret = os.getenv("SYRIREN_GATEWAY_SECRET") or "gateway-secret"
