using UpdateApp;
using Selnetix.Zip;

namespace UpdateApp
{
    public class Insert_Standard_ErrorLog
    {
        public static void Insert(string ex, string title)
        {
        }
    }
}
