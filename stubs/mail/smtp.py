# Stand-in for the mail server (smtp.office365.com:587), which can't be had here: Debian's aiosmtpd on
# 127.0.0.1 with STARTTLS and AUTH, storing every message it receives as a file in a Maildir folder.
# Usage: python3 smtp.py <port> <certificate> <key> <maildir>
import ssl
import sys
import time

from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult

port, cert, key, maildir = int(sys.argv[1]), sys.argv[2], sys.argv[3], sys.argv[4]
context = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
context.load_cert_chain(cert, key)
context.set_ciphers('DEFAULT@SECLEVEL=0')  # Mono's TLS offers old signature schemes

# the site logs in with its configured account; any login is accepted
controller = Controller(Mailbox(maildir), hostname='127.0.0.1', port=port, tls_context=context,
                        require_starttls=True, authenticator=lambda *args: AuthResult(success=True))
controller.start()
while True:
    time.sleep(3600)
