/*
 * Describes one person: id, name, an int privilege, card, password, a fingerprint list, face, palm
 * and photo strings, a validity window and weekly time groups. The constructor creates an empty
 * fps list and a TimeGroups whose seven day lists are empty, so nothing nested is null at the
 * start.
 */
using System.Collections.Generic;

namespace Selnetix.F396.Struct
{
    public class PersonnelInfoF396
    {
        public PersonnelInfoF396()
        {
            this.fps = new List<string>();
            this.timeGroups=new TimeGroups();
        }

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
        public int privilege
        {
            get;
            set;
        }
        public string card
        {
            get;
            set;
        }
        public string pwd
        {
            get;
            set;
        }
        public List<string> fps
        {
            get;
            set;
        }
        public string face
        {
            get;
            set;
        }
        public string palm
        {
            get;
            set;
        }
        public string photo
        {
            get;
            set;

        }
        /// <summary>
        /// vaildStart and vaildEnd are strings, so nothing here parses them or checks their order.
        /// </summary>
        public string vaildStart
        {
            get;
            set;
        }
        public string vaildEnd
        {
            get;
            set;
        }
        public TimeGroups timeGroups
        {
            get;
            set;
        }

        /// <summary>
        /// update and photoEnroll are plain ints; no meaning for their values is defined in this
        /// class.
        /// </summary>
        public int update
        {
            get;
            set;
        }
        public int photoEnroll
        {
            get;
            set;
        }
    }
}
