#!/usr/bin/env python3
"""Stand-in for the update service that "Check for Updates" asks: serves the newest version,
as plain text, at http://127.0.0.1:PORT/version.

    python3 stubs/update_service.py 1.2.0 [PORT]     (PORT defaults to 8765)

The program finds it through the setting UpdateUrl in StyleBuilder.exe.config.
"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

VERSION = sys.argv[1] if len(sys.argv) > 1 else "1.0.0"
PORT = int(sys.argv[2]) if len(sys.argv) > 2 else 8765


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        if self.path != "/version":
            self.send_error(404)
            return
        body = VERSION.encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
