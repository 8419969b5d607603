#!/usr/bin/env python3
"""Stand-in for the LinkVault web server (the real one can't be had).

Serves on 127.0.0.1 at the port given on the command line the PHP endpoints that the program
calls under /webbookm/ and /general/, answering in the formats its parsers read, from the state
kept in the data folder given on the command line (state.json, and outbox.txt for the mails it
"sends"). Every answer ends with (END-OF-TRANSACT). Any other path is served from stubs/site/,
a small web site standing in for the sites that users bookmark.

    python3 stubs/linkvault.py PORT DATADIR
"""
import datetime, json, os, sys, threading, xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote

HERE = os.path.dirname(os.path.abspath(__file__))
ROOT = os.path.dirname(HERE)
END = "(END-OF-TRANSACT)"
BLOCK_AFTER = 5  # wrong passwords in a row before a user is blocked
LOCK = threading.Lock()


def read_languages(path):
    """(version, [(language, control, text)]) of a file in the program's languages.xml format."""
    root = ET.parse(path).getroot()
    rows = [(l.findtext("languagename"), l.findtext("control"), l.findtext("text") or "") for l in root.iter("language")]
    return root.findtext("version"), rows


def language_table():
    """The program's own English table and the Danish one of stubs/, under the Danish file's version."""
    _, english = read_languages(os.path.join(ROOT, "src", "languages.xml"))
    version, danish = read_languages(os.path.join(HERE, "languages-da.xml"))
    return version, english + danish


def decode(value):
    """Undoes the URL encoding and then fn_text2ascii's encoding of a request value."""
    value = unquote(value)
    for code, char in (("  35", "#"), ("  38", "&"), ("  39", "'"), ("  43", "+"), ("  47", "/")):
        value = value.replace(code, char)
    return value


def label(name, value):
    return "(  %s)%s(/  %s)" % (name, value, name)


def tf(flag):
    return "T" if flag else "F"


class Store:
    def __init__(self, folder):
        self.folder = folder
        os.makedirs(folder, exist_ok=True)
        self.path = os.path.join(folder, "state.json")

    def load(self):
        if not os.path.exists(self.path):
            with open(os.path.join(HERE, "commercial.json"), encoding="utf-8") as f:
                return {"next_index": 1, "users": [], "commercial": json.load(f)}
        with open(self.path, encoding="utf-8") as f:
            return json.load(f)

    def save(self, state):
        with open(self.path + ".tmp", "w", encoding="utf-8") as f:
            json.dump(state, f, indent=1, ensure_ascii=False)
        os.replace(self.path + ".tmp", self.path)


def find_user(state, index=None, name=None):
    for u in state["users"]:
        if index is not None and str(u["index"]) == str(index):
            return u
        if name is not None and u["name"].upper() == name.upper():
            return u
    return None


def bookmark_text(rows):
    return "".join(label("linx", b["index"]) + label("pntr", b["pointer"]) + label("fold", b["folder"]) + label("link", b["link"])
                   + label("text", b["text"]) + label("brws", b["browser"]) for b in rows)


class Handler(BaseHTTPRequestHandler):
    store = None
    site = None

    def log_message(self, *args):
        pass

    def answer(self, body, status=200, ctype="text/html; charset=utf-8"):
        data = body.encode("utf-8") if isinstance(body, str) else body
        self.send_response(status)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        path, _, query = self.path.partition("?")
        params = {}
        for part in query.split("&") if query else []:
            key, _, value = part.partition("=")
            params[key] = decode(value)
        name = path.rsplit("/", 1)[-1]
        handler = getattr(self, "php_" + name[:-4], None) if name.endswith(".php") else None
        if handler is None:
            return self.static(path)
        with LOCK:
            state = self.store.load()
            body = handler(state, params)
            self.store.save(state)
        self.answer(body + END)

    def static(self, path):
        rel = unquote(path).lstrip("/")
        full = os.path.realpath(os.path.join(HERE, "site", rel))
        if os.path.isdir(full):
            full = os.path.join(full, "index.html")
        if not full.startswith(os.path.join(HERE, "site")) or not os.path.isfile(full):
            return self.answer("not found", 404)
        types = {".html": "text/html; charset=utf-8", ".ico": "image/x-icon"}
        with open(full, "rb") as f:
            self.answer(f.read(), ctype=types.get(os.path.splitext(full)[1], "application/octet-stream"))

    # --- /webbookm/ ---
    def php_lstversion(self, state, p):
        return "(version)%s(/version)" % language_table()[0]

    def php_lstlanguage(self, state, p):
        return "".join("(language)%s(/language)(%s)%s(/%s)" % (lang, ctrl, text, ctrl) for lang, ctrl, text in language_table()[1])

    def authorized(self, state, p):
        """The user of par1 (index) or par2 (name) when par3 is the password, else None."""
        if p.get("par1", "-1") != "-1":
            user = find_user(state, index=p.get("par1"))
        else:
            user = find_user(state, name=p.get("par2", ""))
        if user is None or user["password"] != p.get("par3"):
            return None
        return user

    def php_userloginwbm(self, state, p):
        if p.get("par1", "-1") != "-1":
            user = find_user(state, index=p.get("par1"))
        else:
            user = find_user(state, name=p.get("par2", ""))
        if user is None:
            return "MEDLEM FINDES IKKE"
        now = datetime.datetime.now().replace(microsecond=0)
        blocked = user.get("blocked_until")
        if blocked and datetime.datetime.fromisoformat(blocked) > now:
            user["failures"] += 1
            return self.block(user, now, "MEDLEM EXCEED BLOCKED")
        if user["password"] != p.get("par3"):
            user["failures"] = user.get("failures", 0) + 1
            if user["failures"] >= BLOCK_AFTER:
                return self.block(user, now, "BLOCKED")
            return "PASSWORD FEJL"
        user["failures"] = 0
        user["blocked_until"] = None
        site = "http://%s" % self.headers.get("Host")
        commercial = [dict(b, link=b["link"].replace("{site}", site)) for b in state["commercial"]]
        text = ("LOGON OK" + label("medlname", user["name"]) + label("medlindex", user["index"]) + label("email", user["email"])
                + label("language", user["language"]) + label("medlversion", user["version"]) + label("medlshowlink", tf(user["showlink"]))
                + label("medlopenall", tf(user["openall"])) + "(  bookmark)" + bookmark_text(user["bookmarks"]))
        if commercial:
            text += "(  commbookmark)" + bookmark_text(commercial)
        return text

    def block(self, user, now, word):
        # each failure from the fifth on blocks for ten minutes more than the one before
        until = now + datetime.timedelta(minutes=10 * (user["failures"] - BLOCK_AFTER + 1))
        user["blocked_until"] = until.isoformat(sep=" ")
        return word + label("timeleft", until.isoformat(sep=" ")) + label("now", now.isoformat(sep=" ")) + label("count", user["failures"])

    def php_userchangewbm(self, state, p):
        user = self.authorized(state, p)
        if user is None:
            return "PASSWORD FEJL"
        user["showlink"] = p.get("par4") == "T"
        user["openall"] = p.get("par5") == "T"
        return "RETTELSE OK"

    def php_deltempwbm(self, state, p):
        user = self.authorized(state, p)
        if user is None:
            return "PASSWORD FEJL"
        if str(user["version"]) != p.get("par4"):
            return "VERSIONSFEJL"
        user["temp"] = []
        return "TABEL SLETTET" + label("medlversion", user["version"])

    def php_oprtempwbm(self, state, p):
        user = self.authorized(state, p)
        if user is None:
            return "PASSWORD FEJL"
        user.setdefault("temp", []).append({"action": p.get("par5"), "text": p.get("par6", ""), "link": p.get("par7", ""),
                                            "browser": p.get("par8", ""), "index": int(p.get("par9", "0")),
                                            "pointer": int(p.get("par10", "0")), "folder": int(p.get("par11", "0"))})
        return "LINK OPRETTET"

    def php_oprwbm(self, state, p):
        user = self.authorized(state, p)
        if user is None:
            return "PASSWORD FEJL"
        if str(user["version"]) != p.get("par4"):
            return "VERSIONSFEJL"
        ops = user.get("temp", [])
        fields = ("index", "pointer", "folder", "text", "link", "browser")
        for op in (o for o in ops if o["action"] == "D"):
            user["bookmarks"] = [b for b in user["bookmarks"] if any(b[f] != op[f] for f in fields)]
        for op in (o for o in ops if o["action"] == "I"):
            user["bookmarks"].append({f: op[f] for f in fields})
        user["temp"] = []
        user["version"] += 1
        return "OK" + label("medlversion", user["version"])

    # --- /general/ ---
    def php_usercreate(self, state, p):
        if find_user(state, name=p.get("par1", "")) is not None:
            return "NYOPRETTELSE FINDES"
        index = state["next_index"]
        state["next_index"] += 1
        state["users"].append({"index": index, "name": p.get("par1", ""), "password": p.get("par2", ""), "email": p.get("par3", "").lower(),
                               "language": p.get("par4", ""), "showlink": True, "openall": True, "version": 1,
                               "failures": 0, "blocked_until": None, "bookmarks": [], "temp": []})
        return "NYOPRETTELSE OK (  %d)" % index

    def php_userupdate(self, state, p):
        user = self.authorized(state, p)
        if user is None:
            return "PASSWORD FEJL"
        other = find_user(state, name=p.get("par4", ""))
        if other is not None and other is not user:
            return "RETTELSE FINDES"
        user.update(name=p.get("par4", ""), password=p.get("par5", ""), email=p.get("par6", "").lower(), language=p.get("par7", ""))
        return "RETTELSE OK"

    def php_userforgotpass(self, state, p):
        email = p.get("par1", "").lower()
        users = [u for u in state["users"] if u["email"] == email]
        if not users:
            return "EMAIL FINDES IKKE"
        with open(os.path.join(self.store.folder, "outbox.txt"), "a", encoding="utf-8") as f:
            for u in users:
                f.write("To: %s\nLanguage: %s\nSubject: DranoLix WebBookMarks\n\nUser name: %s\nPassword: %s\n\n"
                        % (email, p.get("par2", ""), u["name"], u["password"]))
        return "MAIL SENT(email)%s(/email)" % email


def main():
    port, folder = int(sys.argv[1]), sys.argv[2]
    Handler.store = Store(folder)
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("LinkVault stand-in on http://127.0.0.1:%d, data in %s" % (port, folder), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
