#!/usr/bin/env python3
"""Stand-in for Watcher's update site: an HTTP proxy (Python's http.server) that ends each CONNECT
tunnel with TLS, on a certificate for www.updates.example that it makes once, FOLDER/site.pem,
and serves FOLDER. Usage: serve.py PORT FOLDER"""
import functools
import http.server
import os
import ssl
import subprocess
import sys


class Handler(http.server.SimpleHTTPRequestHandler):
    def do_CONNECT(self):
        self.send_response(200)
        self.end_headers()
        self.request = context.wrap_socket(self.connection, server_side=True)
        self.setup()
        self.close_connection = False


certificate = sys.argv[2] + "/site.pem"
if not os.path.exists(certificate):
    subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa", "-nodes", "-subj", "/CN=www.updates.example",
                    "-keyout", certificate, "-out", certificate], stderr=subprocess.DEVNULL)
context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.load_cert_chain(certificate)
http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])),
                                functools.partial(Handler, directory=sys.argv[2])).serve_forever()
