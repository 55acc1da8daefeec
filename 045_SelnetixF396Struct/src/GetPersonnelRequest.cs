/*
 * Four personnel message shapes share this file: a packaged reply holding users, an id query with
 * a package number, an id list of failed users, and a list of users to set.
 */
using System.Collections.Generic;

namespace Selnetix.F396.Struct
{
    /// <summary>
    /// Having only the default constructor, it leaves users null until assigned, and usersCount is
    /// not derived from that list.
    /// </summary>
    public class GetUserInfoInfoRespone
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
        public List<PersonnelInfoF396> users
        {
            get;
            set;
        }
    }

    public class GetPersonnelInfo
    {
        public GetPersonnelInfo()
        {
           this.usersId=new List<string>();
        }
        public int packageId
        {
            get;
            set;
        }

        public List<string> usersId
        {
            get;
            set;
        }
    }
    /// <summary>
    /// ErrorUserInfo also has no constructor, so usersId stays null unless set.
    /// </summary>
    public class ErrorUserInfo
    {
        public List<string> usersId
        {
            get;
            set;
        }
    }
    public class SetPersonnelInfo
    {
        public SetPersonnelInfo()
        {
            this.users=new List<PersonnelInfoF396>();
        }
        public List<PersonnelInfoF396> users
        {
            get;
            set;
        }
    }
}
