#!/usr/bin/env bash
# Gives the machine a printer, as a desktop has one: CUPS with the cups-pdf virtual printer
# "PDF" as the default printer. Printed jobs are written as PDF files to /tmp/cups-pdf
# (pdftotext reads them back in tests/Printing/PrnTests.cs).
set -euo pipefail
export DEBIAN_FRONTEND=noninteractive
dpkg -s cups cups-bsd printer-driver-cups-pdf poppler-utils >/dev/null 2>&1 ||
  apt-get install -y -qq cups cups-bsd cups-client printer-driver-cups-pdf poppler-utils >/dev/null
mkdir -p /tmp/cups-pdf && chmod 1777 /tmp/cups-pdf
sed -i 's|^#\?Out .*|Out /tmp/cups-pdf|;s|^#\?AnonDirName .*|AnonDirName /tmp/cups-pdf|' /etc/cups/cups-pdf.conf
running() { lpstat -r 2>/dev/null | grep -q "is running"; }
running || cupsd
for i in $(seq 50); do running && break; sleep 0.2; done
lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
lpadmin -d PDF
lpstat -d
