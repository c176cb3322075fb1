/*
 * An empty subclass of eRedbookDAL that adds no members of its own.
 */
using System.Xml.Serialization;

namespace eRedbook
{
    public class CapacityDAL : eRedbookDAL
    {
        public CapacityDAL()
        {
        }
    }
}
