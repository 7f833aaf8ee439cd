/*
 * Holds the server, database, user and password that DBConnect joins into every connection string.
 */
using SyleLin;

namespace SyleLin
{
    public static class DBInit
    {
        public static string Server { get; set; }
        public static string Database { get; set; }
        public static string Uid { get; set; }
        public static string Password { get; set; }
    }
}
