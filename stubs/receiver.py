# Stand-in for the user's server that receives the counts: prints each body it receives and answers 200.
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Receiver(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers["Content-Length"]))
        print(body.decode(), flush=True)
        reply = f"received {len(body)} bytes".encode()
        self.send_response(200)
        self.end_headers()
        self.wfile.write(reply)


HTTPServer(("127.0.0.1", int(sys.argv[1])), Receiver).serve_forever()
