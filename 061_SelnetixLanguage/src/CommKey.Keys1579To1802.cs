/*
 * Exposes 224 WPF ComponentResourceKey values, Comm_Key1579 through Comm_Key1802, as public static
 * read-only properties of the static class CommKey. Each getter does no work of its own: it
 * indexes LanguageDic with a string literal that spells the property's own name and returns the
 * result. This code keeps no state; the only shared state is LanguageDic, which must already hold
 * an entry for a key before that key's property is read. Callers get a compile-checked property
 * name in place of a raw lookup string, while LanguageDic decides which key object each name maps
 * to.
 */
namespace Selnetix.Language
{
    using System.Collections.Generic;
    using System.Windows;

    public static partial class CommKey
    {
        /// <summary>
        /// Nothing is stored in a field: each read calls LanguageDic's indexer again with
        /// "Comm_Key1579". The value returned is whatever that indexer yields at the moment of the
        /// read, so a replaced entry shows up at the next access.
        /// </summary>
        public static ComponentResourceKey Comm_Key1579 { get { return LanguageDic["Comm_Key1579"]; } }

        /// <summary>
        /// The lookup matches by text, so the literal and the property name must stay in step.
        /// Renaming Comm_Key1580 alone would still look up "Comm_Key1580". Editing only the literal
        /// would quietly point this property at a different entry with no compile error.
        /// </summary>
        public static ComponentResourceKey Comm_Key1580 { get { return LanguageDic["Comm_Key1580"]; } }

        /// <summary>
        /// There is no TryGetValue, default or fallback here. If LanguageDic has no "Comm_Key1581"
        /// entry, whatever its indexer does for an absent key reaches the caller unchanged; a
        /// standard Dictionary, for example, throws KeyNotFoundException.
        /// </summary>
        public static ComponentResourceKey Comm_Key1581 { get { return LanguageDic["Comm_Key1581"]; } }

        /// <summary>
        /// The getter does no null check. A null stored under "Comm_Key1582" is handed on as is,
        /// and only fails later in whatever code uses it as a resource key.
        /// </summary>
        public static ComponentResourceKey Comm_Key1582 { get { return LanguageDic["Comm_Key1582"]; } }

        public static ComponentResourceKey Comm_Key1583 { get { return LanguageDic["Comm_Key1583"]; } }

        public static ComponentResourceKey Comm_Key1584 { get { return LanguageDic["Comm_Key1584"]; } }

        /// <summary>
        /// The result of LanguageDic's indexer must be a ComponentResourceKey or implicitly
        /// convertible to one. Otherwise this return statement, and every other one in the class,
        /// fails to compile.
        /// </summary>
        public static ComponentResourceKey Comm_Key1585 { get { return LanguageDic["Comm_Key1585"]; } }

        public static ComponentResourceKey Comm_Key1586 { get { return LanguageDic["Comm_Key1586"]; } }

        public static ComponentResourceKey Comm_Key1587 { get { return LanguageDic["Comm_Key1587"]; } }

        public static ComponentResourceKey Comm_Key1588 { get { return LanguageDic["Comm_Key1588"]; } }

        public static ComponentResourceKey Comm_Key1589 { get { return LanguageDic["Comm_Key1589"]; } }

        /// <summary>
        /// A getter with no setter means callers cannot swap the key through CommKey. Changing
        /// which object Comm_Key1590 returns has to be done through LanguageDic.
        /// </summary>
        public static ComponentResourceKey Comm_Key1590 { get { return LanguageDic["Comm_Key1590"]; } }

        public static ComponentResourceKey Comm_Key1591 { get { return LanguageDic["Comm_Key1591"]; } }

        public static ComponentResourceKey Comm_Key1592 { get { return LanguageDic["Comm_Key1592"]; } }

        public static ComponentResourceKey Comm_Key1593 { get { return LanguageDic["Comm_Key1593"]; } }

        public static ComponentResourceKey Comm_Key1594 { get { return LanguageDic["Comm_Key1594"]; } }

        public static ComponentResourceKey Comm_Key1595 { get { return LanguageDic["Comm_Key1595"]; } }

        public static ComponentResourceKey Comm_Key1596 { get { return LanguageDic["Comm_Key1596"]; } }

        public static ComponentResourceKey Comm_Key1597 { get { return LanguageDic["Comm_Key1597"]; } }

        public static ComponentResourceKey Comm_Key1598 { get { return LanguageDic["Comm_Key1598"]; } }

        public static ComponentResourceKey Comm_Key1599 { get { return LanguageDic["Comm_Key1599"]; } }

        /// <summary>
        /// Reading this property before LanguageDic is filled fails the same way as a missing
        /// entry. The getter has no loading step of its own, so whatever populates LanguageDic must
        /// run before the first read of any key here.
        /// </summary>
        public static ComponentResourceKey Comm_Key1600 { get { return LanguageDic["Comm_Key1600"]; } }

        public static ComponentResourceKey Comm_Key1601 { get { return LanguageDic["Comm_Key1601"]; } }

        public static ComponentResourceKey Comm_Key1602 { get { return LanguageDic["Comm_Key1602"]; } }

        public static ComponentResourceKey Comm_Key1603 { get { return LanguageDic["Comm_Key1603"]; } }

        public static ComponentResourceKey Comm_Key1604 { get { return LanguageDic["Comm_Key1604"]; } }

        public static ComponentResourceKey Comm_Key1605 { get { return LanguageDic["Comm_Key1605"]; } }

        public static ComponentResourceKey Comm_Key1606 { get { return LanguageDic["Comm_Key1606"]; } }

        public static ComponentResourceKey Comm_Key1607 { get { return LanguageDic["Comm_Key1607"]; } }

        public static ComponentResourceKey Comm_Key1608 { get { return LanguageDic["Comm_Key1608"]; } }

        public static ComponentResourceKey Comm_Key1609 { get { return LanguageDic["Comm_Key1609"]; } }

        /// <summary>
        /// CommKey is a static class and cannot be instantiated, so this key is read only as
        /// CommKey.Comm_Key1610. It is the same for every caller in the process, because it comes
        /// from the single shared LanguageDic.
        /// </summary>
        public static ComponentResourceKey Comm_Key1610 { get { return LanguageDic["Comm_Key1610"]; } }

        public static ComponentResourceKey Comm_Key1611 { get { return LanguageDic["Comm_Key1611"]; } }

        public static ComponentResourceKey Comm_Key1612 { get { return LanguageDic["Comm_Key1612"]; } }

        public static ComponentResourceKey Comm_Key1613 { get { return LanguageDic["Comm_Key1613"]; } }

        public static ComponentResourceKey Comm_Key1614 { get { return LanguageDic["Comm_Key1614"]; } }

        public static ComponentResourceKey Comm_Key1615 { get { return LanguageDic["Comm_Key1615"]; } }

        public static ComponentResourceKey Comm_Key1616 { get { return LanguageDic["Comm_Key1616"]; } }

        public static ComponentResourceKey Comm_Key1617 { get { return LanguageDic["Comm_Key1617"]; } }

        public static ComponentResourceKey Comm_Key1618 { get { return LanguageDic["Comm_Key1618"]; } }

        public static ComponentResourceKey Comm_Key1619 { get { return LanguageDic["Comm_Key1619"]; } }

        /// <summary>
        /// A ComponentResourceKey equals another only when both TypeInTargetAssembly and ResourceId
        /// match. A resource declared with a ComponentResourceKey as its x:Key is therefore found
        /// through this property only if the object in LanguageDic under "Comm_Key1620" carries
        /// that same pair.
        /// </summary>
        public static ComponentResourceKey Comm_Key1620 { get { return LanguageDic["Comm_Key1620"]; } }

        public static ComponentResourceKey Comm_Key1621 { get { return LanguageDic["Comm_Key1621"]; } }

        public static ComponentResourceKey Comm_Key1622 { get { return LanguageDic["Comm_Key1622"]; } }

        public static ComponentResourceKey Comm_Key1623 { get { return LanguageDic["Comm_Key1623"]; } }

        public static ComponentResourceKey Comm_Key1624 { get { return LanguageDic["Comm_Key1624"]; } }

        public static ComponentResourceKey Comm_Key1625 { get { return LanguageDic["Comm_Key1625"]; } }

        public static ComponentResourceKey Comm_Key1626 { get { return LanguageDic["Comm_Key1626"]; } }

        public static ComponentResourceKey Comm_Key1627 { get { return LanguageDic["Comm_Key1627"]; } }

        public static ComponentResourceKey Comm_Key1628 { get { return LanguageDic["Comm_Key1628"]; } }

        public static ComponentResourceKey Comm_Key1629 { get { return LanguageDic["Comm_Key1629"]; } }

        public static ComponentResourceKey Comm_Key1630 { get { return LanguageDic["Comm_Key1630"]; } }

        public static ComponentResourceKey Comm_Key1631 { get { return LanguageDic["Comm_Key1631"]; } }

        public static ComponentResourceKey Comm_Key1632 { get { return LanguageDic["Comm_Key1632"]; } }

        public static ComponentResourceKey Comm_Key1633 { get { return LanguageDic["Comm_Key1633"]; } }

        public static ComponentResourceKey Comm_Key1634 { get { return LanguageDic["Comm_Key1634"]; } }

        /// <summary>
        /// Each read repeats the indexer call, including hashing the string when LanguageDic is a
        /// hashed dictionary. Code that needs Comm_Key1635 many times in a loop can read it once
        /// into a local and reuse that value.
        /// </summary>
        public static ComponentResourceKey Comm_Key1635 { get { return LanguageDic["Comm_Key1635"]; } }

        public static ComponentResourceKey Comm_Key1636 { get { return LanguageDic["Comm_Key1636"]; } }

        public static ComponentResourceKey Comm_Key1637 { get { return LanguageDic["Comm_Key1637"]; } }

        public static ComponentResourceKey Comm_Key1638 { get { return LanguageDic["Comm_Key1638"]; } }

        public static ComponentResourceKey Comm_Key1639 { get { return LanguageDic["Comm_Key1639"]; } }

        public static ComponentResourceKey Comm_Key1640 { get { return LanguageDic["Comm_Key1640"]; } }

        public static ComponentResourceKey Comm_Key1641 { get { return LanguageDic["Comm_Key1641"]; } }

        public static ComponentResourceKey Comm_Key1642 { get { return LanguageDic["Comm_Key1642"]; } }

        public static ComponentResourceKey Comm_Key1643 { get { return LanguageDic["Comm_Key1643"]; } }

        public static ComponentResourceKey Comm_Key1644 { get { return LanguageDic["Comm_Key1644"]; } }

        public static ComponentResourceKey Comm_Key1645 { get { return LanguageDic["Comm_Key1645"]; } }

        public static ComponentResourceKey Comm_Key1646 { get { return LanguageDic["Comm_Key1646"]; } }

        public static ComponentResourceKey Comm_Key1647 { get { return LanguageDic["Comm_Key1647"]; } }

        public static ComponentResourceKey Comm_Key1648 { get { return LanguageDic["Comm_Key1648"]; } }

        public static ComponentResourceKey Comm_Key1649 { get { return LanguageDic["Comm_Key1649"]; } }

        /// <summary>
        /// Worked example: CommKey.Comm_Key1650 evaluates LanguageDic["Comm_Key1650"]. Across this
        /// whole run, the digits after "Comm_Key" in each literal are the same digits that end the
        /// property name.
        /// </summary>
        public static ComponentResourceKey Comm_Key1650 { get { return LanguageDic["Comm_Key1650"]; } }

        public static ComponentResourceKey Comm_Key1651 { get { return LanguageDic["Comm_Key1651"]; } }

        public static ComponentResourceKey Comm_Key1652 { get { return LanguageDic["Comm_Key1652"]; } }

        public static ComponentResourceKey Comm_Key1653 { get { return LanguageDic["Comm_Key1653"]; } }

        public static ComponentResourceKey Comm_Key1654 { get { return LanguageDic["Comm_Key1654"]; } }

        public static ComponentResourceKey Comm_Key1655 { get { return LanguageDic["Comm_Key1655"]; } }

        public static ComponentResourceKey Comm_Key1656 { get { return LanguageDic["Comm_Key1656"]; } }

        public static ComponentResourceKey Comm_Key1657 { get { return LanguageDic["Comm_Key1657"]; } }

        public static ComponentResourceKey Comm_Key1658 { get { return LanguageDic["Comm_Key1658"]; } }

        public static ComponentResourceKey Comm_Key1659 { get { return LanguageDic["Comm_Key1659"]; } }

        public static ComponentResourceKey Comm_Key1660 { get { return LanguageDic["Comm_Key1660"]; } }

        public static ComponentResourceKey Comm_Key1661 { get { return LanguageDic["Comm_Key1661"]; } }

        public static ComponentResourceKey Comm_Key1662 { get { return LanguageDic["Comm_Key1662"]; } }

        public static ComponentResourceKey Comm_Key1663 { get { return LanguageDic["Comm_Key1663"]; } }

        public static ComponentResourceKey Comm_Key1664 { get { return LanguageDic["Comm_Key1664"]; } }

        public static ComponentResourceKey Comm_Key1665 { get { return LanguageDic["Comm_Key1665"]; } }

        public static ComponentResourceKey Comm_Key1666 { get { return LanguageDic["Comm_Key1666"]; } }

        public static ComponentResourceKey Comm_Key1667 { get { return LanguageDic["Comm_Key1667"]; } }

        public static ComponentResourceKey Comm_Key1668 { get { return LanguageDic["Comm_Key1668"]; } }

        public static ComponentResourceKey Comm_Key1669 { get { return LanguageDic["Comm_Key1669"]; } }

        public static ComponentResourceKey Comm_Key1670 { get { return LanguageDic["Comm_Key1670"]; } }

        public static ComponentResourceKey Comm_Key1671 { get { return LanguageDic["Comm_Key1671"]; } }

        public static ComponentResourceKey Comm_Key1672 { get { return LanguageDic["Comm_Key1672"]; } }

        public static ComponentResourceKey Comm_Key1673 { get { return LanguageDic["Comm_Key1673"]; } }

        public static ComponentResourceKey Comm_Key1674 { get { return LanguageDic["Comm_Key1674"]; } }

        public static ComponentResourceKey Comm_Key1675 { get { return LanguageDic["Comm_Key1675"]; } }

        /// <summary>
        /// Being public and static, this property can be named in XAML with x:Static. That markup
        /// reads the getter once, when it is processed. A later change to LanguageDic's
        /// "Comm_Key1676" entry does not update markup that has already resolved the key.
        /// </summary>
        public static ComponentResourceKey Comm_Key1676 { get { return LanguageDic["Comm_Key1676"]; } }

        public static ComponentResourceKey Comm_Key1677 { get { return LanguageDic["Comm_Key1677"]; } }

        public static ComponentResourceKey Comm_Key1678 { get { return LanguageDic["Comm_Key1678"]; } }

        public static ComponentResourceKey Comm_Key1679 { get { return LanguageDic["Comm_Key1679"]; } }

        public static ComponentResourceKey Comm_Key1680 { get { return LanguageDic["Comm_Key1680"]; } }

        public static ComponentResourceKey Comm_Key1681 { get { return LanguageDic["Comm_Key1681"]; } }

        public static ComponentResourceKey Comm_Key1682 { get { return LanguageDic["Comm_Key1682"]; } }

        public static ComponentResourceKey Comm_Key1683 { get { return LanguageDic["Comm_Key1683"]; } }

        public static ComponentResourceKey Comm_Key1684 { get { return LanguageDic["Comm_Key1684"]; } }

        public static ComponentResourceKey Comm_Key1685 { get { return LanguageDic["Comm_Key1685"]; } }

        public static ComponentResourceKey Comm_Key1686 { get { return LanguageDic["Comm_Key1686"]; } }

        public static ComponentResourceKey Comm_Key1687 { get { return LanguageDic["Comm_Key1687"]; } }

        public static ComponentResourceKey Comm_Key1688 { get { return LanguageDic["Comm_Key1688"]; } }

        public static ComponentResourceKey Comm_Key1689 { get { return LanguageDic["Comm_Key1689"]; } }

        public static ComponentResourceKey Comm_Key1690 { get { return LanguageDic["Comm_Key1690"]; } }

        public static ComponentResourceKey Comm_Key1691 { get { return LanguageDic["Comm_Key1691"]; } }

        public static ComponentResourceKey Comm_Key1692 { get { return LanguageDic["Comm_Key1692"]; } }

        public static ComponentResourceKey Comm_Key1693 { get { return LanguageDic["Comm_Key1693"]; } }

        public static ComponentResourceKey Comm_Key1694 { get { return LanguageDic["Comm_Key1694"]; } }

        public static ComponentResourceKey Comm_Key1695 { get { return LanguageDic["Comm_Key1695"]; } }

        public static ComponentResourceKey Comm_Key1696 { get { return LanguageDic["Comm_Key1696"]; } }

        public static ComponentResourceKey Comm_Key1697 { get { return LanguageDic["Comm_Key1697"]; } }

        public static ComponentResourceKey Comm_Key1698 { get { return LanguageDic["Comm_Key1698"]; } }

        public static ComponentResourceKey Comm_Key1699 { get { return LanguageDic["Comm_Key1699"]; } }

        /// <summary>
        /// Pairing x:Static with DynamicResource fixes the key object when the markup loads, but
        /// lets the resource stored under that key change afterwards. Only the key comes from this
        /// getter, never the resource value itself.
        /// </summary>
        public static ComponentResourceKey Comm_Key1700 { get { return LanguageDic["Comm_Key1700"]; } }

        public static ComponentResourceKey Comm_Key1701 { get { return LanguageDic["Comm_Key1701"]; } }

        public static ComponentResourceKey Comm_Key1702 { get { return LanguageDic["Comm_Key1702"]; } }

        public static ComponentResourceKey Comm_Key1703 { get { return LanguageDic["Comm_Key1703"]; } }

        public static ComponentResourceKey Comm_Key1704 { get { return LanguageDic["Comm_Key1704"]; } }

        public static ComponentResourceKey Comm_Key1705 { get { return LanguageDic["Comm_Key1705"]; } }

        public static ComponentResourceKey Comm_Key1706 { get { return LanguageDic["Comm_Key1706"]; } }

        public static ComponentResourceKey Comm_Key1707 { get { return LanguageDic["Comm_Key1707"]; } }

        public static ComponentResourceKey Comm_Key1708 { get { return LanguageDic["Comm_Key1708"]; } }

        public static ComponentResourceKey Comm_Key1709 { get { return LanguageDic["Comm_Key1709"]; } }

        public static ComponentResourceKey Comm_Key1710 { get { return LanguageDic["Comm_Key1710"]; } }

        public static ComponentResourceKey Comm_Key1711 { get { return LanguageDic["Comm_Key1711"]; } }

        public static ComponentResourceKey Comm_Key1712 { get { return LanguageDic["Comm_Key1712"]; } }

        public static ComponentResourceKey Comm_Key1713 { get { return LanguageDic["Comm_Key1713"]; } }

        public static ComponentResourceKey Comm_Key1714 { get { return LanguageDic["Comm_Key1714"]; } }

        public static ComponentResourceKey Comm_Key1715 { get { return LanguageDic["Comm_Key1715"]; } }

        public static ComponentResourceKey Comm_Key1716 { get { return LanguageDic["Comm_Key1716"]; } }

        public static ComponentResourceKey Comm_Key1717 { get { return LanguageDic["Comm_Key1717"]; } }

        public static ComponentResourceKey Comm_Key1718 { get { return LanguageDic["Comm_Key1718"]; } }

        public static ComponentResourceKey Comm_Key1719 { get { return LanguageDic["Comm_Key1719"]; } }

        public static ComponentResourceKey Comm_Key1720 { get { return LanguageDic["Comm_Key1720"]; } }

        public static ComponentResourceKey Comm_Key1721 { get { return LanguageDic["Comm_Key1721"]; } }

        public static ComponentResourceKey Comm_Key1722 { get { return LanguageDic["Comm_Key1722"]; } }

        public static ComponentResourceKey Comm_Key1723 { get { return LanguageDic["Comm_Key1723"]; } }

        public static ComponentResourceKey Comm_Key1724 { get { return LanguageDic["Comm_Key1724"]; } }

        /// <summary>
        /// Two reads of Comm_Key1725 yield keys that compare equal as long as LanguageDic's entry
        /// carries the same type and id. Equality does not depend on both reads returning the
        /// identical object.
        /// </summary>
        public static ComponentResourceKey Comm_Key1725 { get { return LanguageDic["Comm_Key1725"]; } }

        public static ComponentResourceKey Comm_Key1726 { get { return LanguageDic["Comm_Key1726"]; } }

        public static ComponentResourceKey Comm_Key1727 { get { return LanguageDic["Comm_Key1727"]; } }

        public static ComponentResourceKey Comm_Key1728 { get { return LanguageDic["Comm_Key1728"]; } }

        public static ComponentResourceKey Comm_Key1729 { get { return LanguageDic["Comm_Key1729"]; } }

        public static ComponentResourceKey Comm_Key1730 { get { return LanguageDic["Comm_Key1730"]; } }

        public static ComponentResourceKey Comm_Key1731 { get { return LanguageDic["Comm_Key1731"]; } }

        public static ComponentResourceKey Comm_Key1732 { get { return LanguageDic["Comm_Key1732"]; } }

        public static ComponentResourceKey Comm_Key1733 { get { return LanguageDic["Comm_Key1733"]; } }

        public static ComponentResourceKey Comm_Key1734 { get { return LanguageDic["Comm_Key1734"]; } }

        public static ComponentResourceKey Comm_Key1735 { get { return LanguageDic["Comm_Key1735"]; } }

        public static ComponentResourceKey Comm_Key1736 { get { return LanguageDic["Comm_Key1736"]; } }

        public static ComponentResourceKey Comm_Key1737 { get { return LanguageDic["Comm_Key1737"]; } }

        public static ComponentResourceKey Comm_Key1738 { get { return LanguageDic["Comm_Key1738"]; } }

        public static ComponentResourceKey Comm_Key1739 { get { return LanguageDic["Comm_Key1739"]; } }

        public static ComponentResourceKey Comm_Key1740 { get { return LanguageDic["Comm_Key1740"]; } }

        public static ComponentResourceKey Comm_Key1741 { get { return LanguageDic["Comm_Key1741"]; } }

        public static ComponentResourceKey Comm_Key1742 { get { return LanguageDic["Comm_Key1742"]; } }

        public static ComponentResourceKey Comm_Key1743 { get { return LanguageDic["Comm_Key1743"]; } }

        public static ComponentResourceKey Comm_Key1744 { get { return LanguageDic["Comm_Key1744"]; } }

        public static ComponentResourceKey Comm_Key1745 { get { return LanguageDic["Comm_Key1745"]; } }

        public static ComponentResourceKey Comm_Key1746 { get { return LanguageDic["Comm_Key1746"]; } }

        public static ComponentResourceKey Comm_Key1747 { get { return LanguageDic["Comm_Key1747"]; } }

        public static ComponentResourceKey Comm_Key1748 { get { return LanguageDic["Comm_Key1748"]; } }

        public static ComponentResourceKey Comm_Key1749 { get { return LanguageDic["Comm_Key1749"]; } }

        /// <summary>
        /// Exceptions raised inside LanguageDic's indexer are not caught here. A failure while
        /// reading Comm_Key1750 surfaces at the call site, which in XAML means while the markup
        /// that names it is being loaded.
        /// </summary>
        public static ComponentResourceKey Comm_Key1750 { get { return LanguageDic["Comm_Key1750"]; } }

        public static ComponentResourceKey Comm_Key1751 { get { return LanguageDic["Comm_Key1751"]; } }

        public static ComponentResourceKey Comm_Key1752 { get { return LanguageDic["Comm_Key1752"]; } }

        public static ComponentResourceKey Comm_Key1753 { get { return LanguageDic["Comm_Key1753"]; } }

        public static ComponentResourceKey Comm_Key1754 { get { return LanguageDic["Comm_Key1754"]; } }

        public static ComponentResourceKey Comm_Key1755 { get { return LanguageDic["Comm_Key1755"]; } }

        public static ComponentResourceKey Comm_Key1756 { get { return LanguageDic["Comm_Key1756"]; } }

        public static ComponentResourceKey Comm_Key1757 { get { return LanguageDic["Comm_Key1757"]; } }

        public static ComponentResourceKey Comm_Key1758 { get { return LanguageDic["Comm_Key1758"]; } }

        public static ComponentResourceKey Comm_Key1759 { get { return LanguageDic["Comm_Key1759"]; } }

        public static ComponentResourceKey Comm_Key1760 { get { return LanguageDic["Comm_Key1760"]; } }

        public static ComponentResourceKey Comm_Key1761 { get { return LanguageDic["Comm_Key1761"]; } }

        public static ComponentResourceKey Comm_Key1762 { get { return LanguageDic["Comm_Key1762"]; } }

        public static ComponentResourceKey Comm_Key1763 { get { return LanguageDic["Comm_Key1763"]; } }

        public static ComponentResourceKey Comm_Key1764 { get { return LanguageDic["Comm_Key1764"]; } }

        public static ComponentResourceKey Comm_Key1765 { get { return LanguageDic["Comm_Key1765"]; } }

        public static ComponentResourceKey Comm_Key1766 { get { return LanguageDic["Comm_Key1766"]; } }

        public static ComponentResourceKey Comm_Key1767 { get { return LanguageDic["Comm_Key1767"]; } }

        public static ComponentResourceKey Comm_Key1768 { get { return LanguageDic["Comm_Key1768"]; } }

        public static ComponentResourceKey Comm_Key1769 { get { return LanguageDic["Comm_Key1769"]; } }

        public static ComponentResourceKey Comm_Key1770 { get { return LanguageDic["Comm_Key1770"]; } }

        public static ComponentResourceKey Comm_Key1771 { get { return LanguageDic["Comm_Key1771"]; } }

        public static ComponentResourceKey Comm_Key1772 { get { return LanguageDic["Comm_Key1772"]; } }

        public static ComponentResourceKey Comm_Key1773 { get { return LanguageDic["Comm_Key1773"]; } }

        public static ComponentResourceKey Comm_Key1774 { get { return LanguageDic["Comm_Key1774"]; } }

        /// <summary>
        /// The key text is case-sensitive or not depending on how LanguageDic compares strings.
        /// This getter passes the literal "Comm_Key1775" through exactly as written.
        /// </summary>
        public static ComponentResourceKey Comm_Key1775 { get { return LanguageDic["Comm_Key1775"]; } }

        public static ComponentResourceKey Comm_Key1776 { get { return LanguageDic["Comm_Key1776"]; } }

        public static ComponentResourceKey Comm_Key1777 { get { return LanguageDic["Comm_Key1777"]; } }

        public static ComponentResourceKey Comm_Key1778 { get { return LanguageDic["Comm_Key1778"]; } }

        public static ComponentResourceKey Comm_Key1779 { get { return LanguageDic["Comm_Key1779"]; } }

        public static ComponentResourceKey Comm_Key1780 { get { return LanguageDic["Comm_Key1780"]; } }

        public static ComponentResourceKey Comm_Key1781 { get { return LanguageDic["Comm_Key1781"]; } }

        public static ComponentResourceKey Comm_Key1782 { get { return LanguageDic["Comm_Key1782"]; } }

        public static ComponentResourceKey Comm_Key1783 { get { return LanguageDic["Comm_Key1783"]; } }

        public static ComponentResourceKey Comm_Key1784 { get { return LanguageDic["Comm_Key1784"]; } }

        public static ComponentResourceKey Comm_Key1785 { get { return LanguageDic["Comm_Key1785"]; } }

        public static ComponentResourceKey Comm_Key1786 { get { return LanguageDic["Comm_Key1786"]; } }

        public static ComponentResourceKey Comm_Key1787 { get { return LanguageDic["Comm_Key1787"]; } }

        public static ComponentResourceKey Comm_Key1788 { get { return LanguageDic["Comm_Key1788"]; } }

        public static ComponentResourceKey Comm_Key1789 { get { return LanguageDic["Comm_Key1789"]; } }

        /// <summary>
        /// The getter is an expression with no side effects of its own. Reading Comm_Key1790
        /// changes no state in CommKey, so properties may be read in any order and any number of
        /// times.
        /// </summary>
        public static ComponentResourceKey Comm_Key1790 { get { return LanguageDic["Comm_Key1790"]; } }

        public static ComponentResourceKey Comm_Key1791 { get { return LanguageDic["Comm_Key1791"]; } }

        public static ComponentResourceKey Comm_Key1792 { get { return LanguageDic["Comm_Key1792"]; } }

        public static ComponentResourceKey Comm_Key1793 { get { return LanguageDic["Comm_Key1793"]; } }

        public static ComponentResourceKey Comm_Key1794 { get { return LanguageDic["Comm_Key1794"]; } }

        public static ComponentResourceKey Comm_Key1795 { get { return LanguageDic["Comm_Key1795"]; } }

        public static ComponentResourceKey Comm_Key1796 { get { return LanguageDic["Comm_Key1796"]; } }

        public static ComponentResourceKey Comm_Key1797 { get { return LanguageDic["Comm_Key1797"]; } }

        public static ComponentResourceKey Comm_Key1798 { get { return LanguageDic["Comm_Key1798"]; } }

        public static ComponentResourceKey Comm_Key1799 { get { return LanguageDic["Comm_Key1799"]; } }

        public static ComponentResourceKey Comm_Key1800 { get { return LanguageDic["Comm_Key1800"]; } }

        public static ComponentResourceKey Comm_Key1801 { get { return LanguageDic["Comm_Key1801"]; } }

        /// <summary>
        /// This is the last key in the run. The run covers 1579 through 1802 with no gaps, and
        /// every key uses the same one-line form. A new key needs both a property written this way
        /// and a matching LanguageDic entry, or its first read fails.
        /// </summary>
        public static ComponentResourceKey Comm_Key1802 { get { return LanguageDic["Comm_Key1802"]; } }
    }
}
