#!/bin/sh
# snmpd pass_persist program of the WOS3000 stand-in (stubs/wos3k.conf): the trap destination
# IPs, table 2 column 2, entries 1 and 2. They are IpAddress values that SET changes, which an
# "override" line can't hold. They live as long as the snmpd that started this program.
COL=.1.3.6.1.4.1.2000.1.3000.1.2.1.2
ip1=127.0.0.1
ip2=0.0.0.0

reply()
{
    eval "value=\$ip$1"
    printf '%s.%s\nipaddress\n%s\n' "$COL" "$1" "$value"
}

while read -r cmd; do
    case "$cmd" in
    PING)
        echo PONG ;;
    get)
        read -r oid
        case "$oid" in
        "$COL.1"|"$COL.2") reply "${oid##*.}" ;;
        *) echo NONE ;;
        esac ;;
    getnext)
        read -r oid
        case "$oid" in
        "$COL"|"$COL.0"|"$COL.0."*) reply 1 ;;
        "$COL.1"|"$COL.1."*) reply 2 ;;
        *) echo NONE ;;
        esac ;;
    set)
        read -r oid
        read -r type value
        case "$oid" in
        "$COL.1"|"$COL.2")
            if [ "$type" = ipaddress ]; then
                eval "ip${oid##*.}=\$value"
                echo DONE
            else
                echo wrong-type
            fi ;;
        *) echo not-writable ;;
        esac ;;
    esac
done
