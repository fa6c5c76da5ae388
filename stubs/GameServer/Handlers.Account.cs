// Stand-in for the game's PHP server (not available): device transfer keys, and the setting that makes the server answer maintenance or stop answering.
using System;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        /// "" answers as usual; "maintenance" answers every key with E_SERVER_MAINTENANCE; "down" answers no key (HTTP 503), as a
        /// stopped server does. Tests set it; a run through host sets it with GET mode/<value> (curl http://127.0.0.1:<port>/mode/down).
        public string Mode = string.Empty;

        static readonly Random otpRandom = new Random();

        /// The mode/<value> page, or a 503 for a key while the mode is "down"; false for every other request.
        bool ServeMode(HttpListenerContext ctx, string path)
        {
            if (path.StartsWith("mode/") || path == "mode")
            {
                Mode = path.Length > 5 ? path.Substring(5) : string.Empty;
                Log("GameServer mode: " + (Mode == string.Empty ? "answering" : Mode));
                byte[] body = Encoding.UTF8.GetBytes("mode " + Mode + "\n");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                return true;
            }
            if (Mode == "down" && path.EndsWith(".php"))
            {
                Log("GameServer down: " + path);
                ctx.Response.StatusCode = 503;
                return true;
            }
            return false;
        }

        /// CUserDeviceChange: a new one-time code for the signed-in account (an earlier one stops working).
        static object UserDevicesOut(Server s, JObject req)
        {
            Player p = s.Session(req);
            string otp;
            do
                otp = otpRandom.Next(10000000, 100000000).ToString();
            while (s.Record.players.Exists(x => x.tb_otp == otp));
            p.tb_otp = otp;
            return Fields("tb_otp", otp);
        }

        /// Moves the account holding the code to the new devices_id, uses the code up and ends the old device's session. The code is checked by the account
        /// server (tb_otp, tb_token), whose refusal the game's server passes on as E_TB_CONNECTION.
        static object UserDevicesIn(Server s, JObject req)
        {
            string device = Str(req, "devices_id"), otp = Str(req, "tb_otp");
            if (device == string.Empty || otp == string.Empty)
                throw new Fail("E_NULL_POST");
            Player p = s.Record.players.Find(x => x.tb_otp == otp);
            if (p == null)
                throw new Fail("E_TB_CONNECTION");
            p.devices_id = device;
            p.tb_otp = null;
            p.session_key = null;
            return new JObject();
        }
    }
}
