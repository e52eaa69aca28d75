#!/usr/bin/env bash
# Installs and starts what the jobs run on, as root; safe to run again.
# - MariaDB, with the database and user that config.xml's DefConnStr names, for PelroLio.Data.
# - CUPS with the cups-pdf printer as default printer, standing in for the receipt printer of
#   yzPosPrinter (receipts land as PDF files in ~/PDF), and libgdiplus for System.Drawing.
set -e
export DEBIAN_FRONTEND=noninteractive
packages="mariadb-server libgdiplus cups printer-driver-cups-pdf poppler-utils"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update
    apt-get install -y $packages
fi

service mariadb status >/dev/null 2>&1 || service mariadb start
mariadb -e "CREATE DATABASE IF NOT EXISTS pelrolio;
CREATE USER IF NOT EXISTS 'pelrolio'@'localhost' IDENTIFIED BY 'pelrolio';
GRANT ALL ON pelrolio.* TO 'pelrolio'@'localhost';"

service cups status >/dev/null 2>&1 || service cups start
lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
