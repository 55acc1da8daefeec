/*
 * Contract whose Query takes a GatherRecord, a list of SwingCardRecord and extra parameters.
 */
using System.Collections.Generic;

namespace Selnetix.YKT.Windows
{
    internal interface IGatherRecord
    {
        void Query(GatherRecord @record, List<SwingCardRecord> recordList, params object[] param);
    }
}
