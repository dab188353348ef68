#!/usr/bin/env bash
# The printer here: starts CUPS (cupsd) and makes a cups-pdf queue, PDF, the default printer. Each printed
# page lands as a PDF in the printing user's ~/PDF (cups-pdf's Out, /etc/cups/cups-pdf.conf).
# Needs Debian's cups and printer-driver-cups-pdf.
set -euo pipefail
pgrep -x cupsd >/dev/null || cupsd
for _ in $(seq 30); do
  lpstat -r 2>/dev/null | grep -q 'is running' && break
  sleep 1
done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
lpoptions -d PDF >/dev/null
echo "CUPS: default printer PDF (cups-pdf), pages in ~/PDF"
