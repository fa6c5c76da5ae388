// Stand-in for the game's server (not available): the tutorial's end.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        /// CUserTutorial: the lobby tutorial's last step; the record's tutorial becomes 1 (the gacha draws paid from then on).
        static object UserTutorial(Server s, JObject req)
        {
            Player p = s.Session(req);
            p.tutorial = 1;
            return Fields("resources", Goods(p));
        }
    }
}
