/*
 * Holds one lazily created, shared lookup of location records keyed by ID. Init or InitV2 fills it
 * asynchronously. It turns keys into names for the current UI language. NationlityDic is derived
 * from LocationDic by keeping nested items whose RelationCode has exactly one dot, so it stays
 * null until a load has completed.
 */
using System.Collections.Generic;
using System.Linq;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public class LocationHelper
    {
        private static LocationHelper m_Single;

        public static LocationHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new LocationHelper();
                }
                return m_Single;
            }
        }

        public Dictionary<int, LocationInfo> LocationDic { get; set; }

        private Dictionary<int, LocationInfo> m_NationlityDic;

        /// <summary>
        /// 国籍
        /// </summary>
        public Dictionary<int, LocationInfo> NationlityDic
        {
            get
            {
                // Once built, the derived dictionary is kept even if LocationDic is replaced
                // later.
                if (m_NationlityDic == null)
                {
                    m_NationlityDic = GetCountryList();
                }
                return m_NationlityDic;
            }
        }

        public void Init()
        {
            // LocationDic is replaced only when the callback runs; until then GetString returns an
            // empty string and NationlityDic returns null.
            YKTCmdHelper.Cmd0x0009(resultDic => {
                LocationDic = resultDic;
            });
        }

        public void InitV2()
        {
            CloudCmdHelper.Cmd0x000E(resultDic => {
                LocationDic = resultDic;
            });
        }

        /// <summary>
        /// The language decides the field: EN_US reads EName, while ZH_CN and every other value
        /// read Name. A null dictionary or an unknown key yields string.Empty.
        /// </summary>
        public string GetString(int key)
        {
            if (LocationDic != null && LocationDic.ContainsKey(key))
            {
                var curLan = LanguageConfig.Single.CurrentLanguage;
                switch (curLan)
                {
                    case LanguageType.ZH_CN:
                    default:
                        return LocationDic[key].Name;
                    case LanguageType.EN_US:
                        return LocationDic[key].EName;
                } 
            }
            return string.Empty;
        }

        private Dictionary<int, LocationInfo> GetCountryList()
        {
            // A null or empty LocationDic returns null, which the getter does not cache, so the
            // next access tries again.
            if (LocationDic != null && LocationDic.Count > 0)
            {
                // Example: RelationCode "1.2" is kept, while "1" and "1.2.3" are dropped. Item IDs
                // must be unique across all groups, or ToDictionary throws.
                var dic = LocationDic
                    .Select(c => c.Value.Items)
                    .SelectMany(c => c)
                    .ToList()
                    .FindAll(c => c.RelationCode.Count(d => d == '.') == 1)
                    .ToDictionary(c => c.ID, c => c);
                
                return dic;
            }
            return null;
        }
    }
}
