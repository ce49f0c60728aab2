"""Stand-in for the update server's web service (http://updates.example/checkversion.asmx).

Answers CheckVersion over SOAP 1.1 from a tab-separated file of releases (product id, build number,
version, download address, notes): the newest build of that product newer than BuildNo, else a nil
result. It listens on 127.0.0.1 and takes requests sent to it as an HTTP proxy, so the program
reaches it when started with http_proxy=http://127.0.0.1:PORT.

Usage: python3 update_server.py PORT [RELEASES_FILE]   (default: releases.tsv beside this file)
"""
import os
import sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, HTTPServer
from xml.sax.saxutils import escape

NS = "http://updates.example/"
RELEASES = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "releases.tsv")


def newest_release(pid, build_no):
    newest = None
    with open(RELEASES, encoding="utf-8") as f:
        for line in f:
            fields = line.rstrip("\n").split("\t")
            if len(fields) == 5 and fields[0] == pid and int(fields[1]) > build_no:
                if newest is None or int(fields[1]) > int(newest[1]):
                    newest = fields
    return newest


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = ET.fromstring(self.rfile.read(int(self.headers["Content-Length"])))
        pid = body.findtext(".//{%s}PID" % NS)
        build_no = int(body.findtext(".//{%s}BuildNo" % NS))
        release = newest_release(pid, build_no)
        if release is None:
            result = '<CheckVersionResult xsi:nil="true" />'
        else:
            result = "<CheckVersionResult>%s</CheckVersionResult>" % "".join(
                "<string>%s</string>" % escape(value) for value in release[2:])
        answer = ('<?xml version="1.0" encoding="utf-8"?>'
                  '<soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/" '
                  'xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><soap:Body>'
                  '<CheckVersionResponse xmlns="%s">%s</CheckVersionResponse>'
                  '</soap:Body></soap:Envelope>' % (NS, result)).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(answer)))
        self.end_headers()
        self.wfile.write(answer)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
