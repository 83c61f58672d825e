#!/usr/bin/env python3
"""Stand-in for Watcher's update site: Python's http.server, which also answers requests sent to
it as an HTTP proxy (their request line carries the whole URL) with the file that the URL's path
names, from FOLDER. Usage: serve.py PORT FOLDER"""
import functools
import http.server
import sys
import urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def do_GET(self):
        self.path = urllib.parse.urlsplit(self.path).path
        super().do_GET()


http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])),
                                functools.partial(Handler, directory=sys.argv[2])).serve_forever()
