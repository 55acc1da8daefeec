/*
 * Pairs an ID string with a display name, and ToString returns only the name.
 */
namespace Selnetix.F370_390.SDK
{
    public class TIDAndName
    {
        public TIDAndName(string id, string name)
        {
            _id = id; _name = name;
        }
        /// <summary>
        /// An integer ID is stored as its decimal text, so 7 becomes "7".
        /// </summary>
        public TIDAndName(int id, string name)
        {
            _id = id.ToString(); _name = name;
        }
        string _id;

        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        string _name;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        public override string ToString()
        {
            return _name;
        }
    }
}
