/*
 * Holds seven string lists, one per weekday from sun to sat. The constructor creates all seven
 * empty, so any day can be added to at once.
 */
using System.Collections.Generic;

namespace Selnetix.F396.Struct
{
     public class TimeGroups
    {
         public TimeGroups()
         {
             this.sun=new List<string>();
             this.mon=new List<string>();
             this.tue=new List<string>();
             this.wed=new List<string>();
             this.thu=new List<string>();
             this.fri=new List<string>();
             this.sat=new List<string>();
         }
        /// <summary>
        /// Entries in each day list are plain strings that this class never parses or checks.
        /// </summary>
        public List<string> sun
        {
            get;
            set;
        }
        public List<string> mon
        {
            get;
            set;
        }
        public List<string> tue
        {
            get;
            set;

        }
        public List<string> wed
        {
            get;
            set;
        }
        public List<string> thu
        {
            get;
            set;
        }
        public List<string> fri
        {
            get;
            set;
        }
        public List<string> sat
        {
            get;
            set;
        }
    }
}
