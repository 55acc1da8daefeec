/*
 * Exposes 224 WPF ComponentResourceKey values, numbered Comm_Key2027 through Comm_Key2250, as
 * public static read-only properties of CommKey. Each getter builds nothing itself: it indexes the
 * shared LanguageDic with a string literal that spells its own property name and returns whatever
 * that entry holds at the moment of the read. LanguageDic is the only state involved, and it must
 * already contain an entry for every name before the matching property is first read, because no
 * getter here checks for a missing key or falls back to a default. Since nothing is cached, later
 * changes to LanguageDic show through on the next read.
 */
namespace Selnetix.Language
{
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// 公共key
    /// </summary>
    public static partial class CommKey
    {
        #region 键定义

        /// <summary>
        /// Comm_Key2027
        /// </summary>
        public static ComponentResourceKey Comm_Key2027
        {
            // The lookup runs again on every read and the result is never stored in a field, so if
            // the entry under "Comm_Key2027" in LanguageDic is replaced, every later read of this
            // property returns the new key while references taken earlier keep the old one.
            get { return LanguageDic["Comm_Key2027"]; }
        }

        /// <summary>
        /// Comm_Key2028
        /// </summary>
        public static ComponentResourceKey Comm_Key2028
        {
            // The string literal alone decides which entry is read, not the property name, so it
            // must carry the same four digits as the property: this one reads "Comm_Key2028", and
            // a literal left at "Comm_Key2027" would still compile but make two properties return
            // the same key.
            get { return LanguageDic["Comm_Key2028"]; }
        }

        /// <summary>
        /// Comm_Key2029
        /// </summary>
        public static ComponentResourceKey Comm_Key2029
        {
            // No check for a missing entry happens here, so the outcome of an absent
            // "Comm_Key2029" is whatever LanguageDic's indexer does; if it is a generic
            // Dictionary, that is a KeyNotFoundException thrown at the point of the read, at run
            // time and not at compile time.
            get { return LanguageDic["Comm_Key2029"]; }
        }

        /// <summary>
        /// Comm_Key2030
        /// </summary>
        public static ComponentResourceKey Comm_Key2030
        {
            // A ComponentResourceKey compares equal to another when both its type and its resource
            // id match, so a XAML resource lookup with this value finds a resource defined under
            // an equal key even if it is not the same object instance.
            get { return LanguageDic["Comm_Key2030"]; }
        }

        /// <summary>
        /// Comm_Key2031
        /// </summary>
        public static ComponentResourceKey Comm_Key2031
        {
            // The property has only a getter, so callers cannot swap this key through CommKey; the
            // only way to change what Comm_Key2031 returns is to change the LanguageDic entry
            // stored under "Comm_Key2031".
            get { return LanguageDic["Comm_Key2031"]; }
        }

        /// <summary>
        /// Comm_Key2032
        /// </summary>
        public static ComponentResourceKey Comm_Key2032
        {
            // Being public and static, this property can be referenced from XAML through x:Static
            // as well as from code, and both routes end in the same LanguageDic read, so both see
            // the same key.
            get { return LanguageDic["Comm_Key2032"]; }
        }

        /// <summary>
        /// Comm_Key2033
        /// </summary>
        public static ComponentResourceKey Comm_Key2033
        {
            // If LanguageDic holds null under "Comm_Key2033", the getter passes that null on
            // unchanged; code that uses the result as a resource key must be prepared for it,
            // since nothing here substitutes a value.
            get { return LanguageDic["Comm_Key2033"]; }
        }

        /// <summary>
        /// Comm_Key2034
        /// </summary>
        public static ComponentResourceKey Comm_Key2034
        {
            // ComponentResourceKey is a class, so the getter returns the reference held in
            // LanguageDic rather than a new object; every caller reading Comm_Key2034 between two
            // changes to that entry gets the very same instance.
            get { return LanguageDic["Comm_Key2034"]; }
        }

        /// <summary>
        /// Comm_Key2035
        /// </summary>
        public static ComponentResourceKey Comm_Key2035
        {
            get { return LanguageDic["Comm_Key2035"]; }
        }

        /// <summary>
        /// Comm_Key2036
        /// </summary>
        public static ComponentResourceKey Comm_Key2036
        {
            get { return LanguageDic["Comm_Key2036"]; }
        }

        /// <summary>
        /// Comm_Key2037
        /// </summary>
        public static ComponentResourceKey Comm_Key2037
        {
            get { return LanguageDic["Comm_Key2037"]; }
        }

        /// <summary>
        /// Comm_Key2038
        /// </summary>
        public static ComponentResourceKey Comm_Key2038
        {
            // The getter adds no locking, so a read that races with a write to LanguageDic relies
            // only on whatever thread guarantees that collection itself gives; reads made after
            // LanguageDic is fully filled and no longer changed see a stable value.
            get { return LanguageDic["Comm_Key2038"]; }
        }

        /// <summary>
        /// Comm_Key2039
        /// </summary>
        public static ComponentResourceKey Comm_Key2039
        {
            get { return LanguageDic["Comm_Key2039"]; }
        }

        /// <summary>
        /// Comm_Key2040
        /// </summary>
        public static ComponentResourceKey Comm_Key2040
        {
            get { return LanguageDic["Comm_Key2040"]; }
        }

        /// <summary>
        /// Comm_Key2041
        /// </summary>
        public static ComponentResourceKey Comm_Key2041
        {
            get { return LanguageDic["Comm_Key2041"]; }
        }

        /// <summary>
        /// Comm_Key2042
        /// </summary>
        public static ComponentResourceKey Comm_Key2042
        {
            get { return LanguageDic["Comm_Key2042"]; }
        }

        /// <summary>
        /// Comm_Key2043
        /// </summary>
        public static ComponentResourceKey Comm_Key2043
        {
            get { return LanguageDic["Comm_Key2043"]; }
        }

        /// <summary>
        /// Comm_Key2044
        /// </summary>
        public static ComponentResourceKey Comm_Key2044
        {
            // Renaming this property does not change the string it looks up: a property renamed
            // away from Comm_Key2044 would still read the "Comm_Key2044" entry, so the literal and
            // any data that fills LanguageDic must be kept in step by hand.
            get { return LanguageDic["Comm_Key2044"]; }
        }

        /// <summary>
        /// Comm_Key2045
        /// </summary>
        public static ComponentResourceKey Comm_Key2045
        {
            get { return LanguageDic["Comm_Key2045"]; }
        }

        /// <summary>
        /// Comm_Key2046
        /// </summary>
        public static ComponentResourceKey Comm_Key2046
        {
            get { return LanguageDic["Comm_Key2046"]; }
        }

        /// <summary>
        /// Comm_Key2047
        /// </summary>
        public static ComponentResourceKey Comm_Key2047
        {
            get { return LanguageDic["Comm_Key2047"]; }
        }

        /// <summary>
        /// Comm_Key2048
        /// </summary>
        public static ComponentResourceKey Comm_Key2048
        {
            get { return LanguageDic["Comm_Key2048"]; }
        }

        /// <summary>
        /// Comm_Key2049
        /// </summary>
        public static ComponentResourceKey Comm_Key2049
        {
            get { return LanguageDic["Comm_Key2049"]; }
        }

        /// <summary>
        /// Comm_Key2050
        /// </summary>
        public static ComponentResourceKey Comm_Key2050
        {
            // The names follow one pattern, "Comm_Key" followed by four digits, and the numbers in
            // this range run from 2027 to 2250 with no gap; "Comm_Key2050" is the twenty-fourth of
            // them.
            get { return LanguageDic["Comm_Key2050"]; }
        }

        /// <summary>
        /// Comm_Key2051
        /// </summary>
        public static ComponentResourceKey Comm_Key2051
        {
            get { return LanguageDic["Comm_Key2051"]; }
        }

        /// <summary>
        /// Comm_Key2052
        /// </summary>
        public static ComponentResourceKey Comm_Key2052
        {
            get { return LanguageDic["Comm_Key2052"]; }
        }

        /// <summary>
        /// Comm_Key2053
        /// </summary>
        public static ComponentResourceKey Comm_Key2053
        {
            get { return LanguageDic["Comm_Key2053"]; }
        }

        /// <summary>
        /// Comm_Key2054
        /// </summary>
        public static ComponentResourceKey Comm_Key2054
        {
            get { return LanguageDic["Comm_Key2054"]; }
        }

        /// <summary>
        /// Comm_Key2055
        /// </summary>
        public static ComponentResourceKey Comm_Key2055
        {
            get { return LanguageDic["Comm_Key2055"]; }
        }

        /// <summary>
        /// Comm_Key2056
        /// </summary>
        public static ComponentResourceKey Comm_Key2056
        {
            get { return LanguageDic["Comm_Key2056"]; }
        }

        /// <summary>
        /// Comm_Key2057
        /// </summary>
        public static ComponentResourceKey Comm_Key2057
        {
            get { return LanguageDic["Comm_Key2057"]; }
        }

        /// <summary>
        /// Comm_Key2058
        /// </summary>
        public static ComponentResourceKey Comm_Key2058
        {
            get { return LanguageDic["Comm_Key2058"]; }
        }

        /// <summary>
        /// Comm_Key2059
        /// </summary>
        public static ComponentResourceKey Comm_Key2059
        {
            get { return LanguageDic["Comm_Key2059"]; }
        }

        /// <summary>
        /// Comm_Key2060
        /// </summary>
        public static ComponentResourceKey Comm_Key2060
        {
            get { return LanguageDic["Comm_Key2060"]; }
        }

        /// <summary>
        /// Comm_Key2061
        /// </summary>
        public static ComponentResourceKey Comm_Key2061
        {
            get { return LanguageDic["Comm_Key2061"]; }
        }

        /// <summary>
        /// Comm_Key2062
        /// </summary>
        public static ComponentResourceKey Comm_Key2062
        {
            // A read costs one LanguageDic indexer call and nothing more; a caller that uses
            // Comm_Key2062 many times in a loop pays that lookup on each pass unless it keeps the
            // result in a local.
            get { return LanguageDic["Comm_Key2062"]; }
        }

        /// <summary>
        /// Comm_Key2063
        /// </summary>
        public static ComponentResourceKey Comm_Key2063
        {
            get { return LanguageDic["Comm_Key2063"]; }
        }

        /// <summary>
        /// Comm_Key2064
        /// </summary>
        public static ComponentResourceKey Comm_Key2064
        {
            get { return LanguageDic["Comm_Key2064"]; }
        }

        /// <summary>
        /// Comm_Key2065
        /// </summary>
        public static ComponentResourceKey Comm_Key2065
        {
            get { return LanguageDic["Comm_Key2065"]; }
        }

        /// <summary>
        /// Comm_Key2066
        /// </summary>
        public static ComponentResourceKey Comm_Key2066
        {
            get { return LanguageDic["Comm_Key2066"]; }
        }

        /// <summary>
        /// Comm_Key2067
        /// </summary>
        public static ComponentResourceKey Comm_Key2067
        {
            get { return LanguageDic["Comm_Key2067"]; }
        }

        /// <summary>
        /// Comm_Key2068
        /// </summary>
        public static ComponentResourceKey Comm_Key2068
        {
            get { return LanguageDic["Comm_Key2068"]; }
        }

        /// <summary>
        /// Comm_Key2069
        /// </summary>
        public static ComponentResourceKey Comm_Key2069
        {
            get { return LanguageDic["Comm_Key2069"]; }
        }

        /// <summary>
        /// Comm_Key2070
        /// </summary>
        public static ComponentResourceKey Comm_Key2070
        {
            get { return LanguageDic["Comm_Key2070"]; }
        }

        /// <summary>
        /// Comm_Key2071
        /// </summary>
        public static ComponentResourceKey Comm_Key2071
        {
            get { return LanguageDic["Comm_Key2071"]; }
        }

        /// <summary>
        /// Comm_Key2072
        /// </summary>
        public static ComponentResourceKey Comm_Key2072
        {
            get { return LanguageDic["Comm_Key2072"]; }
        }

        /// <summary>
        /// Comm_Key2073
        /// </summary>
        public static ComponentResourceKey Comm_Key2073
        {
            get { return LanguageDic["Comm_Key2073"]; }
        }

        /// <summary>
        /// Comm_Key2074
        /// </summary>
        public static ComponentResourceKey Comm_Key2074
        {
            get { return LanguageDic["Comm_Key2074"]; }
        }

        /// <summary>
        /// Comm_Key2075
        /// </summary>
        public static ComponentResourceKey Comm_Key2075
        {
            // Adding a key between existing ones means adding both a property with its matching
            // literal and an entry in LanguageDic under the identical string; adding only the
            // property compiles cleanly and fails on the first read instead.
            get { return LanguageDic["Comm_Key2075"]; }
        }

        /// <summary>
        /// Comm_Key2076
        /// </summary>
        public static ComponentResourceKey Comm_Key2076
        {
            get { return LanguageDic["Comm_Key2076"]; }
        }

        /// <summary>
        /// Comm_Key2077
        /// </summary>
        public static ComponentResourceKey Comm_Key2077
        {
            get { return LanguageDic["Comm_Key2077"]; }
        }

        /// <summary>
        /// Comm_Key2078
        /// </summary>
        public static ComponentResourceKey Comm_Key2078
        {
            get { return LanguageDic["Comm_Key2078"]; }
        }

        /// <summary>
        /// Comm_Key2079
        /// </summary>
        public static ComponentResourceKey Comm_Key2079
        {
            get { return LanguageDic["Comm_Key2079"]; }
        }

        /// <summary>
        /// Comm_Key2080
        /// </summary>
        public static ComponentResourceKey Comm_Key2080
        {
            get { return LanguageDic["Comm_Key2080"]; }
        }

        /// <summary>
        /// Comm_Key2081
        /// </summary>
        public static ComponentResourceKey Comm_Key2081
        {
            get { return LanguageDic["Comm_Key2081"]; }
        }

        /// <summary>
        /// Comm_Key2082
        /// </summary>
        public static ComponentResourceKey Comm_Key2082
        {
            get { return LanguageDic["Comm_Key2082"]; }
        }

        /// <summary>
        /// Comm_Key2083
        /// </summary>
        public static ComponentResourceKey Comm_Key2083
        {
            get { return LanguageDic["Comm_Key2083"]; }
        }

        /// <summary>
        /// Comm_Key2084
        /// </summary>
        public static ComponentResourceKey Comm_Key2084
        {
            get { return LanguageDic["Comm_Key2084"]; }
        }

        /// <summary>
        /// Comm_Key2085
        /// </summary>
        public static ComponentResourceKey Comm_Key2085
        {
            get { return LanguageDic["Comm_Key2085"]; }
        }

        /// <summary>
        /// Comm_Key2086
        /// </summary>
        public static ComponentResourceKey Comm_Key2086
        {
            get { return LanguageDic["Comm_Key2086"]; }
        }

        /// <summary>
        /// Comm_Key2087
        /// </summary>
        public static ComponentResourceKey Comm_Key2087
        {
            get { return LanguageDic["Comm_Key2087"]; }
        }

        /// <summary>
        /// Comm_Key2088
        /// </summary>
        public static ComponentResourceKey Comm_Key2088
        {
            // Whether the lookup of "Comm_Key2088" is case-sensitive depends on the comparer
            // LanguageDic uses; the literal here is written in the same case as the property, so
            // it matches under an ordinal comparer.
            get { return LanguageDic["Comm_Key2088"]; }
        }

        /// <summary>
        /// Comm_Key2089
        /// </summary>
        public static ComponentResourceKey Comm_Key2089
        {
            get { return LanguageDic["Comm_Key2089"]; }
        }

        /// <summary>
        /// Comm_Key2090
        /// </summary>
        public static ComponentResourceKey Comm_Key2090
        {
            get { return LanguageDic["Comm_Key2090"]; }
        }

        /// <summary>
        /// Comm_Key2091
        /// </summary>
        public static ComponentResourceKey Comm_Key2091
        {
            get { return LanguageDic["Comm_Key2091"]; }
        }

        /// <summary>
        /// Comm_Key2092
        /// </summary>
        public static ComponentResourceKey Comm_Key2092
        {
            get { return LanguageDic["Comm_Key2092"]; }
        }

        /// <summary>
        /// Comm_Key2093
        /// </summary>
        public static ComponentResourceKey Comm_Key2093
        {
            get { return LanguageDic["Comm_Key2093"]; }
        }

        /// <summary>
        /// Comm_Key2094
        /// </summary>
        public static ComponentResourceKey Comm_Key2094
        {
            get { return LanguageDic["Comm_Key2094"]; }
        }

        /// <summary>
        /// Comm_Key2095
        /// </summary>
        public static ComponentResourceKey Comm_Key2095
        {
            get { return LanguageDic["Comm_Key2095"]; }
        }

        /// <summary>
        /// Comm_Key2096
        /// </summary>
        public static ComponentResourceKey Comm_Key2096
        {
            get { return LanguageDic["Comm_Key2096"]; }
        }

        /// <summary>
        /// Comm_Key2097
        /// </summary>
        public static ComponentResourceKey Comm_Key2097
        {
            get { return LanguageDic["Comm_Key2097"]; }
        }

        /// <summary>
        /// Comm_Key2098
        /// </summary>
        public static ComponentResourceKey Comm_Key2098
        {
            get { return LanguageDic["Comm_Key2098"]; }
        }

        /// <summary>
        /// Comm_Key2099
        /// </summary>
        public static ComponentResourceKey Comm_Key2099
        {
            get { return LanguageDic["Comm_Key2099"]; }
        }

        /// <summary>
        /// Comm_Key2100
        /// </summary>
        public static ComponentResourceKey Comm_Key2100
        {
            // Reading this property has no side effect on LanguageDic or on any other key, so the
            // order in which Comm_Key2100 and its neighbours are read does not matter once
            // LanguageDic has been filled.
            get { return LanguageDic["Comm_Key2100"]; }
        }

        /// <summary>
        /// Comm_Key2101
        /// </summary>
        public static ComponentResourceKey Comm_Key2101
        {
            get { return LanguageDic["Comm_Key2101"]; }
        }

        /// <summary>
        /// Comm_Key2102
        /// </summary>
        public static ComponentResourceKey Comm_Key2102
        {
            get { return LanguageDic["Comm_Key2102"]; }
        }

        /// <summary>
        /// Comm_Key2103
        /// </summary>
        public static ComponentResourceKey Comm_Key2103
        {
            get { return LanguageDic["Comm_Key2103"]; }
        }

        /// <summary>
        /// Comm_Key2104
        /// </summary>
        public static ComponentResourceKey Comm_Key2104
        {
            get { return LanguageDic["Comm_Key2104"]; }
        }

        /// <summary>
        /// Comm_Key2105
        /// </summary>
        public static ComponentResourceKey Comm_Key2105
        {
            get { return LanguageDic["Comm_Key2105"]; }
        }

        /// <summary>
        /// Comm_Key2106
        /// </summary>
        public static ComponentResourceKey Comm_Key2106
        {
            get { return LanguageDic["Comm_Key2106"]; }
        }

        /// <summary>
        /// Comm_Key2107
        /// </summary>
        public static ComponentResourceKey Comm_Key2107
        {
            get { return LanguageDic["Comm_Key2107"]; }
        }

        /// <summary>
        /// Comm_Key2108
        /// </summary>
        public static ComponentResourceKey Comm_Key2108
        {
            get { return LanguageDic["Comm_Key2108"]; }
        }

        /// <summary>
        /// Comm_Key2109
        /// </summary>
        public static ComponentResourceKey Comm_Key2109
        {
            get { return LanguageDic["Comm_Key2109"]; }
        }

        /// <summary>
        /// Comm_Key2110
        /// </summary>
        public static ComponentResourceKey Comm_Key2110
        {
            get { return LanguageDic["Comm_Key2110"]; }
        }

        /// <summary>
        /// Comm_Key2111
        /// </summary>
        public static ComponentResourceKey Comm_Key2111
        {
            get { return LanguageDic["Comm_Key2111"]; }
        }

        /// <summary>
        /// Comm_Key2112
        /// </summary>
        public static ComponentResourceKey Comm_Key2112
        {
            get { return LanguageDic["Comm_Key2112"]; }
        }

        /// <summary>
        /// Comm_Key2113
        /// </summary>
        public static ComponentResourceKey Comm_Key2113
        {
            get { return LanguageDic["Comm_Key2113"]; }
        }

        /// <summary>
        /// Comm_Key2114
        /// </summary>
        public static ComponentResourceKey Comm_Key2114
        {
            // Because the value comes from LanguageDic and not from a constant, two runs of the
            // program may return different ComponentResourceKey objects for Comm_Key2114, and only
            // equality of type and resource id, not identity, can be relied on across such
            // changes.
            get { return LanguageDic["Comm_Key2114"]; }
        }

        /// <summary>
        /// Comm_Key2115
        /// </summary>
        public static ComponentResourceKey Comm_Key2115
        {
            get { return LanguageDic["Comm_Key2115"]; }
        }

        /// <summary>
        /// Comm_Key2116
        /// </summary>
        public static ComponentResourceKey Comm_Key2116
        {
            get { return LanguageDic["Comm_Key2116"]; }
        }

        /// <summary>
        /// Comm_Key2117
        /// </summary>
        public static ComponentResourceKey Comm_Key2117
        {
            get { return LanguageDic["Comm_Key2117"]; }
        }

        /// <summary>
        /// Comm_Key2118
        /// </summary>
        public static ComponentResourceKey Comm_Key2118
        {
            get { return LanguageDic["Comm_Key2118"]; }
        }

        /// <summary>
        /// Comm_Key2119
        /// </summary>
        public static ComponentResourceKey Comm_Key2119
        {
            get { return LanguageDic["Comm_Key2119"]; }
        }

        /// <summary>
        /// Comm_Key2120
        /// </summary>
        public static ComponentResourceKey Comm_Key2120
        {
            get { return LanguageDic["Comm_Key2120"]; }
        }

        /// <summary>
        /// Comm_Key2121
        /// </summary>
        public static ComponentResourceKey Comm_Key2121
        {
            get { return LanguageDic["Comm_Key2121"]; }
        }

        /// <summary>
        /// Comm_Key2122
        /// </summary>
        public static ComponentResourceKey Comm_Key2122
        {
            get { return LanguageDic["Comm_Key2122"]; }
        }

        /// <summary>
        /// Comm_Key2123
        /// </summary>
        public static ComponentResourceKey Comm_Key2123
        {
            get { return LanguageDic["Comm_Key2123"]; }
        }

        /// <summary>
        /// Comm_Key2124
        /// </summary>
        public static ComponentResourceKey Comm_Key2124
        {
            get { return LanguageDic["Comm_Key2124"]; }
        }

        /// <summary>
        /// Comm_Key2125
        /// </summary>
        public static ComponentResourceKey Comm_Key2125
        {
            get { return LanguageDic["Comm_Key2125"]; }
        }

        /// <summary>
        /// Comm_Key2126
        /// </summary>
        public static ComponentResourceKey Comm_Key2126
        {
            get { return LanguageDic["Comm_Key2126"]; }
        }

        /// <summary>
        /// Comm_Key2127
        /// </summary>
        public static ComponentResourceKey Comm_Key2127
        {
            get { return LanguageDic["Comm_Key2127"]; }
        }

        /// <summary>
        /// Comm_Key2128
        /// </summary>
        public static ComponentResourceKey Comm_Key2128
        {
            get { return LanguageDic["Comm_Key2128"]; }
        }

        /// <summary>
        /// Comm_Key2129
        /// </summary>
        public static ComponentResourceKey Comm_Key2129
        {
            get { return LanguageDic["Comm_Key2129"]; }
        }

        /// <summary>
        /// Comm_Key2130
        /// </summary>
        public static ComponentResourceKey Comm_Key2130
        {
            get { return LanguageDic["Comm_Key2130"]; }
        }

        /// <summary>
        /// Comm_Key2131
        /// </summary>
        public static ComponentResourceKey Comm_Key2131
        {
            get { return LanguageDic["Comm_Key2131"]; }
        }

        /// <summary>
        /// Comm_Key2132
        /// </summary>
        public static ComponentResourceKey Comm_Key2132
        {
            get { return LanguageDic["Comm_Key2132"]; }
        }

        /// <summary>
        /// Comm_Key2133
        /// </summary>
        public static ComponentResourceKey Comm_Key2133
        {
            get { return LanguageDic["Comm_Key2133"]; }
        }

        /// <summary>
        /// Comm_Key2134
        /// </summary>
        public static ComponentResourceKey Comm_Key2134
        {
            get { return LanguageDic["Comm_Key2134"]; }
        }

        /// <summary>
        /// Comm_Key2135
        /// </summary>
        public static ComponentResourceKey Comm_Key2135
        {
            get { return LanguageDic["Comm_Key2135"]; }
        }

        /// <summary>
        /// Comm_Key2136
        /// </summary>
        public static ComponentResourceKey Comm_Key2136
        {
            get { return LanguageDic["Comm_Key2136"]; }
        }

        /// <summary>
        /// Comm_Key2137
        /// </summary>
        public static ComponentResourceKey Comm_Key2137
        {
            get { return LanguageDic["Comm_Key2137"]; }
        }

        /// <summary>
        /// Comm_Key2138
        /// </summary>
        public static ComponentResourceKey Comm_Key2138
        {
            // The getter never throws by itself; any exception on reading Comm_Key2138 comes from
            // the LanguageDic indexer, so a failure here points to the state of LanguageDic rather
            // than to this property.
            get { return LanguageDic["Comm_Key2138"]; }
        }

        /// <summary>
        /// Comm_Key2139
        /// </summary>
        public static ComponentResourceKey Comm_Key2139
        {
            get { return LanguageDic["Comm_Key2139"]; }
        }

        /// <summary>
        /// Comm_Key2140
        /// </summary>
        public static ComponentResourceKey Comm_Key2140
        {
            get { return LanguageDic["Comm_Key2140"]; }
        }

        /// <summary>
        /// Comm_Key2141
        /// </summary>
        public static ComponentResourceKey Comm_Key2141
        {
            get { return LanguageDic["Comm_Key2141"]; }
        }

        /// <summary>
        /// Comm_Key2142
        /// </summary>
        public static ComponentResourceKey Comm_Key2142
        {
            get { return LanguageDic["Comm_Key2142"]; }
        }

        /// <summary>
        /// Comm_Key2143
        /// </summary>
        public static ComponentResourceKey Comm_Key2143
        {
            get { return LanguageDic["Comm_Key2143"]; }
        }

        /// <summary>
        /// Comm_Key2144
        /// </summary>
        public static ComponentResourceKey Comm_Key2144
        {
            get { return LanguageDic["Comm_Key2144"]; }
        }

        /// <summary>
        /// Comm_Key2145
        /// </summary>
        public static ComponentResourceKey Comm_Key2145
        {
            get { return LanguageDic["Comm_Key2145"]; }
        }

        /// <summary>
        /// Comm_Key2146
        /// </summary>
        public static ComponentResourceKey Comm_Key2146
        {
            get { return LanguageDic["Comm_Key2146"]; }
        }

        /// <summary>
        /// Comm_Key2147
        /// </summary>
        public static ComponentResourceKey Comm_Key2147
        {
            get { return LanguageDic["Comm_Key2147"]; }
        }

        /// <summary>
        /// Comm_Key2148
        /// </summary>
        public static ComponentResourceKey Comm_Key2148
        {
            get { return LanguageDic["Comm_Key2148"]; }
        }

        /// <summary>
        /// Comm_Key2149
        /// </summary>
        public static ComponentResourceKey Comm_Key2149
        {
            get { return LanguageDic["Comm_Key2149"]; }
        }

        /// <summary>
        /// Comm_Key2150
        /// </summary>
        public static ComponentResourceKey Comm_Key2150
        {
            get { return LanguageDic["Comm_Key2150"]; }
        }

        /// <summary>
        /// Comm_Key2151
        /// </summary>
        public static ComponentResourceKey Comm_Key2151
        {
            get { return LanguageDic["Comm_Key2151"]; }
        }

        /// <summary>
        /// Comm_Key2152
        /// </summary>
        public static ComponentResourceKey Comm_Key2152
        {
            get { return LanguageDic["Comm_Key2152"]; }
        }

        /// <summary>
        /// Comm_Key2153
        /// </summary>
        public static ComponentResourceKey Comm_Key2153
        {
            get { return LanguageDic["Comm_Key2153"]; }
        }

        /// <summary>
        /// Comm_Key2154
        /// </summary>
        public static ComponentResourceKey Comm_Key2154
        {
            get { return LanguageDic["Comm_Key2154"]; }
        }

        /// <summary>
        /// Comm_Key2155
        /// </summary>
        public static ComponentResourceKey Comm_Key2155
        {
            get { return LanguageDic["Comm_Key2155"]; }
        }

        /// <summary>
        /// Comm_Key2156
        /// </summary>
        public static ComponentResourceKey Comm_Key2156
        {
            get { return LanguageDic["Comm_Key2156"]; }
        }

        /// <summary>
        /// Comm_Key2157
        /// </summary>
        public static ComponentResourceKey Comm_Key2157
        {
            get { return LanguageDic["Comm_Key2157"]; }
        }

        /// <summary>
        /// Comm_Key2158
        /// </summary>
        public static ComponentResourceKey Comm_Key2158
        {
            get { return LanguageDic["Comm_Key2158"]; }
        }

        /// <summary>
        /// Comm_Key2159
        /// </summary>
        public static ComponentResourceKey Comm_Key2159
        {
            get { return LanguageDic["Comm_Key2159"]; }
        }

        /// <summary>
        /// Comm_Key2160
        /// </summary>
        public static ComponentResourceKey Comm_Key2160
        {
            get { return LanguageDic["Comm_Key2160"]; }
        }

        /// <summary>
        /// Comm_Key2161
        /// </summary>
        public static ComponentResourceKey Comm_Key2161
        {
            get { return LanguageDic["Comm_Key2161"]; }
        }

        /// <summary>
        /// Comm_Key2162
        /// </summary>
        public static ComponentResourceKey Comm_Key2162
        {
            get { return LanguageDic["Comm_Key2162"]; }
        }

        /// <summary>
        /// Comm_Key2163
        /// </summary>
        public static ComponentResourceKey Comm_Key2163
        {
            get { return LanguageDic["Comm_Key2163"]; }
        }

        /// <summary>
        /// Comm_Key2164
        /// </summary>
        public static ComponentResourceKey Comm_Key2164
        {
            get { return LanguageDic["Comm_Key2164"]; }
        }

        /// <summary>
        /// Comm_Key2165
        /// </summary>
        public static ComponentResourceKey Comm_Key2165
        {
            // The key returned is only a lookup token; the text or other resource it stands for is
            // found by WPF when the key is used in a resource lookup, so updating the resource
            // behind an unchanged key needs no change to this property.
            get { return LanguageDic["Comm_Key2165"]; }
        }

        /// <summary>
        /// Comm_Key2166
        /// </summary>
        public static ComponentResourceKey Comm_Key2166
        {
            get { return LanguageDic["Comm_Key2166"]; }
        }

        /// <summary>
        /// Comm_Key2167
        /// </summary>
        public static ComponentResourceKey Comm_Key2167
        {
            get { return LanguageDic["Comm_Key2167"]; }
        }

        /// <summary>
        /// Comm_Key2168
        /// </summary>
        public static ComponentResourceKey Comm_Key2168
        {
            get { return LanguageDic["Comm_Key2168"]; }
        }

        /// <summary>
        /// Comm_Key2169
        /// </summary>
        public static ComponentResourceKey Comm_Key2169
        {
            get { return LanguageDic["Comm_Key2169"]; }
        }

        /// <summary>
        /// Comm_Key2170
        /// </summary>
        public static ComponentResourceKey Comm_Key2170
        {
            get { return LanguageDic["Comm_Key2170"]; }
        }

        /// <summary>
        /// Comm_Key2171
        /// </summary>
        public static ComponentResourceKey Comm_Key2171
        {
            get { return LanguageDic["Comm_Key2171"]; }
        }

        /// <summary>
        /// Comm_Key2172
        /// </summary>
        public static ComponentResourceKey Comm_Key2172
        {
            get { return LanguageDic["Comm_Key2172"]; }
        }

        /// <summary>
        /// Comm_Key2173
        /// </summary>
        public static ComponentResourceKey Comm_Key2173
        {
            get { return LanguageDic["Comm_Key2173"]; }
        }

        /// <summary>
        /// Comm_Key2174
        /// </summary>
        public static ComponentResourceKey Comm_Key2174
        {
            get { return LanguageDic["Comm_Key2174"]; }
        }

        /// <summary>
        /// Comm_Key2175
        /// </summary>
        public static ComponentResourceKey Comm_Key2175
        {
            get { return LanguageDic["Comm_Key2175"]; }
        }

        /// <summary>
        /// Comm_Key2176
        /// </summary>
        public static ComponentResourceKey Comm_Key2176
        {
            get { return LanguageDic["Comm_Key2176"]; }
        }

        /// <summary>
        /// Comm_Key2177
        /// </summary>
        public static ComponentResourceKey Comm_Key2177
        {
            get { return LanguageDic["Comm_Key2177"]; }
        }

        /// <summary>
        /// Comm_Key2178
        /// </summary>
        public static ComponentResourceKey Comm_Key2178
        {
            get { return LanguageDic["Comm_Key2178"]; }
        }

        /// <summary>
        /// Comm_Key2179
        /// </summary>
        public static ComponentResourceKey Comm_Key2179
        {
            get { return LanguageDic["Comm_Key2179"]; }
        }

        /// <summary>
        /// Comm_Key2180
        /// </summary>
        public static ComponentResourceKey Comm_Key2180
        {
            get { return LanguageDic["Comm_Key2180"]; }
        }

        /// <summary>
        /// Comm_Key2181
        /// </summary>
        public static ComponentResourceKey Comm_Key2181
        {
            get { return LanguageDic["Comm_Key2181"]; }
        }

        /// <summary>
        /// Comm_Key2182
        /// </summary>
        public static ComponentResourceKey Comm_Key2182
        {
            get { return LanguageDic["Comm_Key2182"]; }
        }

        /// <summary>
        /// Comm_Key2183
        /// </summary>
        public static ComponentResourceKey Comm_Key2183
        {
            get { return LanguageDic["Comm_Key2183"]; }
        }

        /// <summary>
        /// Comm_Key2184
        /// </summary>
        public static ComponentResourceKey Comm_Key2184
        {
            get { return LanguageDic["Comm_Key2184"]; }
        }

        /// <summary>
        /// Comm_Key2185
        /// </summary>
        public static ComponentResourceKey Comm_Key2185
        {
            get { return LanguageDic["Comm_Key2185"]; }
        }

        /// <summary>
        /// Comm_Key2186
        /// </summary>
        public static ComponentResourceKey Comm_Key2186
        {
            get { return LanguageDic["Comm_Key2186"]; }
        }

        /// <summary>
        /// Comm_Key2187
        /// </summary>
        public static ComponentResourceKey Comm_Key2187
        {
            get { return LanguageDic["Comm_Key2187"]; }
        }

        /// <summary>
        /// Comm_Key2188
        /// </summary>
        public static ComponentResourceKey Comm_Key2188
        {
            get { return LanguageDic["Comm_Key2188"]; }
        }

        /// <summary>
        /// Comm_Key2189
        /// </summary>
        public static ComponentResourceKey Comm_Key2189
        {
            get { return LanguageDic["Comm_Key2189"]; }
        }

        /// <summary>
        /// Comm_Key2190
        /// </summary>
        public static ComponentResourceKey Comm_Key2190
        {
            get { return LanguageDic["Comm_Key2190"]; }
        }

        /// <summary>
        /// Comm_Key2191
        /// </summary>
        public static ComponentResourceKey Comm_Key2191
        {
            get { return LanguageDic["Comm_Key2191"]; }
        }

        /// <summary>
        /// Comm_Key2192
        /// </summary>
        public static ComponentResourceKey Comm_Key2192
        {
            get { return LanguageDic["Comm_Key2192"]; }
        }

        /// <summary>
        /// Comm_Key2193
        /// </summary>
        public static ComponentResourceKey Comm_Key2193
        {
            get { return LanguageDic["Comm_Key2193"]; }
        }

        /// <summary>
        /// Comm_Key2194
        /// </summary>
        public static ComponentResourceKey Comm_Key2194
        {
            get { return LanguageDic["Comm_Key2194"]; }
        }

        /// <summary>
        /// Comm_Key2195
        /// </summary>
        public static ComponentResourceKey Comm_Key2195
        {
            get { return LanguageDic["Comm_Key2195"]; }
        }

        /// <summary>
        /// Comm_Key2196
        /// </summary>
        public static ComponentResourceKey Comm_Key2196
        {
            get { return LanguageDic["Comm_Key2196"]; }
        }

        /// <summary>
        /// Comm_Key2197
        /// </summary>
        public static ComponentResourceKey Comm_Key2197
        {
            get { return LanguageDic["Comm_Key2197"]; }
        }

        /// <summary>
        /// Comm_Key2198
        /// </summary>
        public static ComponentResourceKey Comm_Key2198
        {
            get { return LanguageDic["Comm_Key2198"]; }
        }

        /// <summary>
        /// Comm_Key2199
        /// </summary>
        public static ComponentResourceKey Comm_Key2199
        {
            get { return LanguageDic["Comm_Key2199"]; }
        }

        /// <summary>
        /// Comm_Key2200
        /// </summary>
        public static ComponentResourceKey Comm_Key2200
        {
            // Comm_Key2200 reads "Comm_Key2200"; a typo in the digits would not be caught by the
            // compiler, and because every getter looks alike, checking that each literal's number
            // matches its property is the one thing to verify after editing this list.
            get { return LanguageDic["Comm_Key2200"]; }
        }

        /// <summary>
        /// Comm_Key2201
        /// </summary>
        public static ComponentResourceKey Comm_Key2201
        {
            get { return LanguageDic["Comm_Key2201"]; }
        }

        /// <summary>
        /// Comm_Key2202
        /// </summary>
        public static ComponentResourceKey Comm_Key2202
        {
            get { return LanguageDic["Comm_Key2202"]; }
        }

        /// <summary>
        /// Comm_Key2203
        /// </summary>
        public static ComponentResourceKey Comm_Key2203
        {
            get { return LanguageDic["Comm_Key2203"]; }
        }

        /// <summary>
        /// Comm_Key2204
        /// </summary>
        public static ComponentResourceKey Comm_Key2204
        {
            get { return LanguageDic["Comm_Key2204"]; }
        }

        /// <summary>
        /// Comm_Key2205
        /// </summary>
        public static ComponentResourceKey Comm_Key2205
        {
            get { return LanguageDic["Comm_Key2205"]; }
        }

        /// <summary>
        /// Comm_Key2206
        /// </summary>
        public static ComponentResourceKey Comm_Key2206
        {
            get { return LanguageDic["Comm_Key2206"]; }
        }

        /// <summary>
        /// Comm_Key2207
        /// </summary>
        public static ComponentResourceKey Comm_Key2207
        {
            get { return LanguageDic["Comm_Key2207"]; }
        }

        /// <summary>
        /// Comm_Key2208
        /// </summary>
        public static ComponentResourceKey Comm_Key2208
        {
            get { return LanguageDic["Comm_Key2208"]; }
        }

        /// <summary>
        /// Comm_Key2209
        /// </summary>
        public static ComponentResourceKey Comm_Key2209
        {
            get { return LanguageDic["Comm_Key2209"]; }
        }

        /// <summary>
        /// Comm_Key2210
        /// </summary>
        public static ComponentResourceKey Comm_Key2210
        {
            get { return LanguageDic["Comm_Key2210"]; }
        }

        /// <summary>
        /// Comm_Key2211
        /// </summary>
        public static ComponentResourceKey Comm_Key2211
        {
            get { return LanguageDic["Comm_Key2211"]; }
        }

        /// <summary>
        /// Comm_Key2212
        /// </summary>
        public static ComponentResourceKey Comm_Key2212
        {
            get { return LanguageDic["Comm_Key2212"]; }
        }

        /// <summary>
        /// Comm_Key2213
        /// </summary>
        public static ComponentResourceKey Comm_Key2213
        {
            get { return LanguageDic["Comm_Key2213"]; }
        }

        /// <summary>
        /// Comm_Key2214
        /// </summary>
        public static ComponentResourceKey Comm_Key2214
        {
            get { return LanguageDic["Comm_Key2214"]; }
        }

        /// <summary>
        /// Comm_Key2215
        /// </summary>
        public static ComponentResourceKey Comm_Key2215
        {
            get { return LanguageDic["Comm_Key2215"]; }
        }

        /// <summary>
        /// Comm_Key2216
        /// </summary>
        public static ComponentResourceKey Comm_Key2216
        {
            get { return LanguageDic["Comm_Key2216"]; }
        }

        /// <summary>
        /// Comm_Key2217
        /// </summary>
        public static ComponentResourceKey Comm_Key2217
        {
            get { return LanguageDic["Comm_Key2217"]; }
        }

        /// <summary>
        /// Comm_Key2218
        /// </summary>
        public static ComponentResourceKey Comm_Key2218
        {
            get { return LanguageDic["Comm_Key2218"]; }
        }

        /// <summary>
        /// Comm_Key2219
        /// </summary>
        public static ComponentResourceKey Comm_Key2219
        {
            get { return LanguageDic["Comm_Key2219"]; }
        }

        /// <summary>
        /// Comm_Key2220
        /// </summary>
        public static ComponentResourceKey Comm_Key2220
        {
            get { return LanguageDic["Comm_Key2220"]; }
        }

        /// <summary>
        /// Comm_Key2221
        /// </summary>
        public static ComponentResourceKey Comm_Key2221
        {
            get { return LanguageDic["Comm_Key2221"]; }
        }

        /// <summary>
        /// Comm_Key2222
        /// </summary>
        public static ComponentResourceKey Comm_Key2222
        {
            get { return LanguageDic["Comm_Key2222"]; }
        }

        /// <summary>
        /// Comm_Key2223
        /// </summary>
        public static ComponentResourceKey Comm_Key2223
        {
            get { return LanguageDic["Comm_Key2223"]; }
        }

        /// <summary>
        /// Comm_Key2224
        /// </summary>
        public static ComponentResourceKey Comm_Key2224
        {
            get { return LanguageDic["Comm_Key2224"]; }
        }

        /// <summary>
        /// Comm_Key2225
        /// </summary>
        public static ComponentResourceKey Comm_Key2225
        {
            // Code bound through DynamicResource to the value read here keeps the key it was
            // given; a later change to the LanguageDic entry affects only bindings made from a
            // fresh read of Comm_Key2225.
            get { return LanguageDic["Comm_Key2225"]; }
        }

        /// <summary>
        /// Comm_Key2226
        /// </summary>
        public static ComponentResourceKey Comm_Key2226
        {
            get { return LanguageDic["Comm_Key2226"]; }
        }

        /// <summary>
        /// Comm_Key2227
        /// </summary>
        public static ComponentResourceKey Comm_Key2227
        {
            get { return LanguageDic["Comm_Key2227"]; }
        }

        /// <summary>
        /// Comm_Key2228
        /// </summary>
        public static ComponentResourceKey Comm_Key2228
        {
            get { return LanguageDic["Comm_Key2228"]; }
        }

        /// <summary>
        /// Comm_Key2229
        /// </summary>
        public static ComponentResourceKey Comm_Key2229
        {
            get { return LanguageDic["Comm_Key2229"]; }
        }

        /// <summary>
        /// Comm_Key2230
        /// </summary>
        public static ComponentResourceKey Comm_Key2230
        {
            get { return LanguageDic["Comm_Key2230"]; }
        }

        /// <summary>
        /// Comm_Key2231
        /// </summary>
        public static ComponentResourceKey Comm_Key2231
        {
            get { return LanguageDic["Comm_Key2231"]; }
        }

        /// <summary>
        /// Comm_Key2232
        /// </summary>
        public static ComponentResourceKey Comm_Key2232
        {
            get { return LanguageDic["Comm_Key2232"]; }
        }

        /// <summary>
        /// Comm_Key2233
        /// </summary>
        public static ComponentResourceKey Comm_Key2233
        {
            get { return LanguageDic["Comm_Key2233"]; }
        }

        /// <summary>
        /// Comm_Key2234
        /// </summary>
        public static ComponentResourceKey Comm_Key2234
        {
            get { return LanguageDic["Comm_Key2234"]; }
        }

        /// <summary>
        /// Comm_Key2235
        /// </summary>
        public static ComponentResourceKey Comm_Key2235
        {
            get { return LanguageDic["Comm_Key2235"]; }
        }

        /// <summary>
        /// Comm_Key2236
        /// </summary>
        public static ComponentResourceKey Comm_Key2236
        {
            get { return LanguageDic["Comm_Key2236"]; }
        }

        /// <summary>
        /// Comm_Key2237
        /// </summary>
        public static ComponentResourceKey Comm_Key2237
        {
            get { return LanguageDic["Comm_Key2237"]; }
        }

        /// <summary>
        /// Comm_Key2238
        /// </summary>
        public static ComponentResourceKey Comm_Key2238
        {
            get { return LanguageDic["Comm_Key2238"]; }
        }

        /// <summary>
        /// Comm_Key2239
        /// </summary>
        public static ComponentResourceKey Comm_Key2239
        {
            get { return LanguageDic["Comm_Key2239"]; }
        }

        /// <summary>
        /// Comm_Key2240
        /// </summary>
        public static ComponentResourceKey Comm_Key2240
        {
            get { return LanguageDic["Comm_Key2240"]; }
        }

        /// <summary>
        /// Comm_Key2241
        /// </summary>
        public static ComponentResourceKey Comm_Key2241
        {
            get { return LanguageDic["Comm_Key2241"]; }
        }

        /// <summary>
        /// Comm_Key2242
        /// </summary>
        public static ComponentResourceKey Comm_Key2242
        {
            get { return LanguageDic["Comm_Key2242"]; }
        }

        /// <summary>
        /// Comm_Key2243
        /// </summary>
        public static ComponentResourceKey Comm_Key2243
        {
            get { return LanguageDic["Comm_Key2243"]; }
        }

        /// <summary>
        /// Comm_Key2244
        /// </summary>
        public static ComponentResourceKey Comm_Key2244
        {
            get { return LanguageDic["Comm_Key2244"]; }
        }

        /// <summary>
        /// Comm_Key2245
        /// </summary>
        public static ComponentResourceKey Comm_Key2245
        {
            get { return LanguageDic["Comm_Key2245"]; }
        }

        /// <summary>
        /// Comm_Key2246
        /// </summary>
        public static ComponentResourceKey Comm_Key2246
        {
            get { return LanguageDic["Comm_Key2246"]; }
        }

        /// <summary>
        /// Comm_Key2247
        /// </summary>
        public static ComponentResourceKey Comm_Key2247
        {
            get { return LanguageDic["Comm_Key2247"]; }
        }

        /// <summary>
        /// Comm_Key2248
        /// </summary>
        public static ComponentResourceKey Comm_Key2248
        {
            get { return LanguageDic["Comm_Key2248"]; }
        }

        /// <summary>
        /// Comm_Key2249
        /// </summary>
        public static ComponentResourceKey Comm_Key2249
        {
            get { return LanguageDic["Comm_Key2249"]; }
        }

        /// <summary>
        /// Comm_Key2250
        /// </summary>
        public static ComponentResourceKey Comm_Key2250
        {
            // Comm_Key2250 is the upper end of the range 2027 to 2250 covered by these properties;
            // like every getter above it, it returns the LanguageDic entry under its own name on
            // each read, with no caching or fallback.
            get { return LanguageDic["Comm_Key2250"]; }
        }
        #endregion 键定义
    }
}
