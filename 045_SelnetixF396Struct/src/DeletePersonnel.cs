/*
 * Carries user ids and a separate usersCount. usersId starts as an empty list so ids can be added
 * at once. Nothing ties usersCount to usersId.Count.
 */
using System.Collections.Generic;

namespace Selnetix.F396.Struct
{
    public class DeletePersonnel
    {
        public DeletePersonnel()
        {
            this.usersId=new List<string>();
        }
        public int usersCount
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
}
