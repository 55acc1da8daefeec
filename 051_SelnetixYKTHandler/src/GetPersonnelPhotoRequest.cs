/*
 * Request body holding the personnel IDs whose photos are wanted; the list starts empty rather
 * than null.
 */
using System;
using System.Collections.Generic;
using Selnetix.DataStructure;
namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class GetPersonnelPhotoRequest
    {
        public GetPersonnelPhotoRequest()
        {
            IDList = new List<int>();
        }
        public List<int> IDList { get; set; }
    }
}
