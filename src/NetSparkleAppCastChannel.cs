/*
 * Holds one public, settable title string for a channel, with no other state or behavior.
 */
using System.Xml.Serialization;

namespace AppLimit.NetSparkle
{
    public class NetSparkleAppCastChannel
    {
        public string Title;
    }
}
