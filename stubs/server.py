#!/usr/bin/env python3
"""Stand-in for the servers that Light Rain calls: weather.gov's current-observation feeds, condition
icons and radar image, the update server (updates.example) and the crash-log collector
(crashlogs.example). The program reaches it as its HTTP proxy, so each request line carries the full URL.
A GET is answered with the file of that name from data/ (404 when there is none); a request with a
`log` parameter has the decoded log appended to crashlogs.txt in the working folder and is answered `ok`.
It listens on a free port and prints it.
"""
import os
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        query = parse_qs(url.query)
        if "log" in query:
            with open("crashlogs.txt", "a") as logs:
                logs.write(query["log"][0] + "\n")
            return self.answer(200, b"ok")
        path = os.path.join(DATA, os.path.basename(url.path))
        if not os.path.isfile(path):
            return self.answer(404, b"not found")
        with open(path, "rb") as data:
            self.answer(200, data.read())

    def answer(self, code, body):
        self.send_response(code)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


server = ThreadingHTTPServer(("127.0.0.1", 0), Handler)
print(server.server_address[1], flush=True)
server.serve_forever()
