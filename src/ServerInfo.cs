/*
 * Describes one game server by name, address, area number and domain. ToString returns only the
 * name.
 */
using KingAssist.FrameWork;

namespace KingAssist
{
    using FrameWork;    

    using Game;

    public class ServerInfo
    {

        public ServerInfo(string name, string addr, int num, string domain)
        {
            Name = name;
            Addr = addr;
            AreaNum = num;
            ServerDomain = domain;
        }

        public override string ToString()
        {
            return Name;
        }

        public string Name;

        public string Addr;

        public int AreaNum;

        public string ServerDomain;
    }

}
