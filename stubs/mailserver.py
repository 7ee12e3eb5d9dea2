#!/usr/bin/env python3
# Stand-in for the mail server's sign-in and unread inbox. Usage: mailserver.py PORT MAILBOX.json, where
# MAILBOX, read at every request, is {"USER": {"password": "...", "m": [messages, unread with "u" in "f"]}}
import base64, json, secrets, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

TOKENS = {}


def account(user, password):
    with open(sys.argv[2], encoding='utf-8') as f:
        found = json.load(f).get(user)
    return found if found and found['password'] == password else None


class Handler(BaseHTTPRequestHandler):
    def answer(self, code, body, *header):
        self.send_response(code)
        if header:
            self.send_header(*header)
        self.end_headers()
        self.wfile.write(json.dumps(body).encode())

    def do_POST(self):
        request = json.loads(self.rfile.read(int(self.headers['Content-Length'])))['Body']['AuthRequest']
        user = request['account']['_content']
        if self.path != '/service/soap/AuthRequest' or not account(user, request['password']['_content']):
            return self.answer(500, {'Body': {'Fault': {'Reason': {'Text': 'authentication failed for [%s]' % user},
                                                        'Detail': {'Error': {'Code': 'account.AUTH_FAILED'}}}}})
        token = secrets.token_hex(16)
        TOKENS[token] = user
        self.answer(200, {'Body': {'AuthResponse': {'authToken': [{'_content': token}]}}})

    def do_GET(self):
        url = urlparse(self.path)
        kind, _, encoded = self.headers.get('Authorization', '').partition(' ')
        found = kind == 'Basic' and account(*base64.b64decode(encoded).decode().partition(':')[::2])
        if url.path != '/home/~/inbox' or not found:
            return self.answer(401, {}, 'WWW-Authenticate', 'Basic realm="mail"')
        unread = parse_qs(url.query).get('query') == ['is:unread']
        messages = [m for m in found['m'] if not unread or 'u' in m.get('f', '')]
        self.answer(200, {'m': messages} if messages else {})


ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
