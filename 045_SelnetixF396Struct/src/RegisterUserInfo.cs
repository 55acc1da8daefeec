/*
 * A package of BaseUserInfo entries, each holding only a userId and a name. With no constructor,
 * users stays null until assigned, and usersCount is not derived from it.
 */
using System.Collections.Generic;

namespace Selnetix.F396.Struct
{
    public class RegisterUserInfo
    {
       
        public int packageId
        {
            get;
            set;
        }
        public int usersCount
        {
            get;
            set;
        }
        public List<BaseUserInfo> users
        {
            get;
            set;
        }
       
    }

    public class BaseUserInfo
    {
        public string userId
        {
            get;
            set;
        }
        public string name
        {
            get;
            set;
        }
    }
}
