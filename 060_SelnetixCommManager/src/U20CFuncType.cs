/*
 * Lists the function kinds a U20C operation can take: user, setting, empty and IC cards, plus
 * reading user or setting cards.
 */
using System.Windows;
using System.IO.Ports;

using Selnetix.Config;
using Selnetix.Language;

using Selnetix.YKT.Devices;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;

using System.Collections.Concurrent;

namespace Selnetix.CommManager
{
    public enum U20CFuncType
    {
        /// <summary>
        /// As the first member, None is what an unassigned field of this type holds by default.
        /// </summary>
        None,
        UserCard,
        SettingCard,
        Empty,
        ReadUserCard,
        ReadSettingCard,
        ICCard,
    }
}
