/*
 * Holds a session ID and token as process-wide static strings, which RemoveCookies resets to
 * empty; SetCookies does nothing, and GetCookies always returns false.
 */
using TELRERIX.Controllers;

namespace TELRERIX.Data
{
    public static class HttpConnection
    {
        public static string SessionId { get; set; } = "";
        public static string Token { get; set; } = "";

        public static void SetCookies()
        {
            
        }

        public static void RemoveCookies()
        {
            SessionId = "";
            Token = "";
        }

        public static bool GetCookies()
        {
            return false;
        }
    }
}
