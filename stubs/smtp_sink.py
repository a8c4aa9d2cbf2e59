# Stand-in for the SMTP server: a local sink that accepts every mail and prints it.
import asyncore, smtpd, sys, warnings
warnings.simplefilter("ignore")

class Sink(smtpd.SMTPServer):
    def process_message(self, peer, mailfrom, rcpttos, data, **kwargs):
        print(mailfrom, "->", rcpttos, len(data), "bytes", flush=True)

Sink((sys.argv[1], int(sys.argv[2])), None)
asyncore.loop()
