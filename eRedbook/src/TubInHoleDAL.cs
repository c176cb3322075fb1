/*
 * Declares an eRedbookDAL subclass that adds no members.
 */
namespace eRedbook
{
    public class TubInHoleDAL : eRedbookDAL
    {
        public TubInHoleDAL()
        {
        }
    }
}
