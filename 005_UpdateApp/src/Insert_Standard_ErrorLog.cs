/*
 * Exposes a static Insert that takes an error text and a title.
 */
using UpdateApp;

namespace UpdateApp
{
    public class Insert_Standard_ErrorLog
    {
        public static void Insert(string ex, string title)
        {
        }
    }
}
