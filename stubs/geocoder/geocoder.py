#!/usr/bin/env python3
"""Stand-in for the map server that WSCard.GetGPSInfoFromAddress asks for coordinates.

An HTTP server on 127.0.0.1 and the port given on the command line. It answers
GET /maps/geo?q=...&output=csv&key=... by finding a place of places.csv (beside this file) in the
query text, case not mattering, and answers "200,<accuracy>,<latitude>,<longitude>"; when it
finds none, "602,0,0,0". Requests reach it as a proxy too (an absolute URL in the request line),
so http_proxy=http://127.0.0.1:PORT points the library's fixed URL at it.
"""
import csv
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "places.csv"), encoding="utf-8") as f:
    PLACES = [row for row in csv.DictReader(f)]


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        if url.path != "/maps/geo":
            self.send_error(404)
            return
        query = " ".join(parse_qs(url.query).get("q", [""])).lower()
        body = "602,0,0,0"
        for place in PLACES:
            if place["place"].lower() in query:
                body = "200,%s,%s,%s" % (place["accuracy"], place["latitude"], place["longitude"])
                break
        data = body.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
