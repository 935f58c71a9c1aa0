#!/usr/bin/env bash
# Runs a command inside the network namespace "drscanner", which holds loopback alone (lo up,
# multicast on, 224.0.0.0/4 routed to lo), so the mDNS stand-in's multicast never leaves this
# machine. Creates the namespace when it is missing. Needs root.
set -e
ns=drscanner
if ! ip netns list | grep -qw "$ns"; then
    ip netns add "$ns"
    ip netns exec "$ns" ip link set lo up
    ip netns exec "$ns" ip link set lo multicast on
    ip netns exec "$ns" ip route add 224.0.0.0/4 dev lo
fi
exec ip netns exec "$ns" "$@"
