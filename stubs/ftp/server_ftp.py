# Server FTP di prova: sostituisce il server FTP reale del programma (usato da Garnetia.UtFtp).
# Serve una cartella su 127.0.0.1 con pyftpdlib; l'unica differenza da pyftpdlib e' il formato
# delle righe LIST, in stile DOS a colonne fisse come lo legge UtFtp.FilterFile:
#   data 0-7, ora 11-17, "<DIR>" a 24 oppure dimensione allineata a destra in 18-37, nome da 39.
# Uso: /usr/bin/python3 stubs/ftp/server_ftp.py <root> <utente> <password> <porta>
import os
import stat
import sys
import time

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.filesystems import AbstractedFS, FilesystemError
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer


class DosFS(AbstractedFS):
    def format_list(self, basedir, listing, ignore_err=True):
        ora = time.gmtime if self.cmd_channel.use_gmt_times else time.localtime
        for nome in listing:
            try:
                st = self.lstat(os.path.join(basedir, nome))
            except (OSError, FilesystemError):
                if ignore_err:
                    continue
                raise
            # "MM-dd-yy   hh:mmAM" occupa le colonne 0-17
            riga = time.strftime("%m-%d-%y   %I:%M%p", ora(st.st_mtime))
            if stat.S_ISDIR(st.st_mode):
                riga += "      <DIR>          "
            else:
                riga += "%20d " % st.st_size
            yield (riga + nome + "\r\n").encode("utf8", self.cmd_channel.unicode_errors)


def main():
    root, utente, password, porta = sys.argv[1:5]
    autorizzazioni = DummyAuthorizer()
    autorizzazioni.add_user(utente, password, os.path.abspath(root), perm="elradfmwMT")
    handler = FTPHandler
    handler.authorizer = autorizzazioni
    handler.abstracted_fs = DosFS
    FTPServer(("127.0.0.1", int(porta)), handler).serve_forever()


if __name__ == "__main__":
    main()
