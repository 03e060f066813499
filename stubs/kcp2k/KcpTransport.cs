// Stand-in for kcp2k's KcpTransport (the kcp2k package is not available here): keeps its port setting only;
// the host never binds it, so a port is never busy.
using Mirror;

namespace kcp2k
{
    public class KcpTransport : Transport
    {
        public ushort port = 7777;

        public override string ToString()
        {
            return $"KCP [{port}]";
        }
    }
}
