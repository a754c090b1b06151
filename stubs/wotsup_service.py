#!/usr/bin/env python3
# Stand-in for the program's web service, which can't be had here. The program reaches it through
# http_proxy, so each request line carries the service's full address: it answers on the path's
# last segment. Usage: wotsup_service.py [port]   (127.0.0.1, port 8080 when none is given)
import base64, binascii, json, os, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit

RATINGS = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "ratings.json")))


def battle_result(form):
    """Accepts a battle result file: prints who sent it and its size."""
    try:
        contents = base64.b64decode(form["file_contents"][0], validate=True)
        print("battle result: user %s, server %s, %d bytes" % (form["user_id"][0], form["server"][0], len(contents)), flush=True)
    except (KeyError, binascii.Error):
        return 400, ""
    return 200, ""


def team_ratings(form):
    """Both teams of the replay header in data1, team 1 first, each player rated from ratings.json."""
    try:
        vehicles = json.loads(form["data1"][0])["vehicles"].values()
    except (KeyError, ValueError, AttributeError):
        return 400, ""
    unrated = {"WgUserId": "", "WotsupUserId": "", "rating": 0, "ratingsDeviation": 0}
    teams = [{"Designation": "Team %d" % team,
              "ParticipationList": [dict(RATINGS.get(v["name"], unrated), UserName=v["name"]) for v in vehicles if v["team"] == team]}
             for team in (1, 2)]
    return 200, json.dumps(teams)


HANDLERS = {"battleResultFileSubmission.php": battle_result, "teamRatings.php": team_ratings}


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        handler = HANDLERS.get(urlsplit(self.path).path.rsplit("/", 1)[-1])
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        status, reply = handler(parse_qs(body)) if handler else (404, "")
        reply = reply.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8080), Handler).serve_forever()
