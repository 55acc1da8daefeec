/*
 * Publishes a run of resource keys as static properties of CommKey, numbered Comm_Key1803 through
 * Comm_Key2026. Each getter does one thing: it indexes the class-wide LanguageDic with a string
 * literal identical to its own property name and returns the ComponentResourceKey found there.
 * This part keeps no state of its own. LanguageDic is the one shared store, so the keys handed out
 * are only as current and complete as LanguageDic is at the moment a property is read. The
 * properties do not depend on each other and can be read in any order.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.Windows;



namespace Selnetix.Language
{
    public static partial class  CommKey
    {
        /// <summary>
        /// Every property from here to Comm_Key2026 has the same shape: a get-only static property
        /// whose getter performs a single indexer read on LanguageDic. Reading Comm_Key1803 passes
        /// the text "Comm_Key1803" and returns, with nothing added by the getter, whatever
        /// ComponentResourceKey LanguageDic yields for that text.
        /// </summary>
        public static ComponentResourceKey Comm_Key1803
        {
            get
            {
                // The string literal, not the property name, decides which entry is fetched, and
                // nothing ties the two together at compile time. Editing one without the other
                // makes the property return a different entry, or fail on lookup, with no build
                // error.
                return LanguageDic["Comm_Key1803"];
            }
        }

        /// <summary>
        /// There is no backing field or cache. Each read of Comm_Key1804 repeats the lookup, so a
        /// later change to the "Comm_Key1804" entry in LanguageDic shows up on the next read. A
        /// caller that stored an earlier result keeps the object it got then.
        /// </summary>
        public static ComponentResourceKey Comm_Key1804
        {
            get
            {
                return LanguageDic["Comm_Key1804"];
            }
        }

        public static ComponentResourceKey Comm_Key1805
        {
            get
            {
                return LanguageDic["Comm_Key1805"];
            }
        }

        /// <summary>
        /// Nothing here catches a failed lookup or supplies a default. Whatever LanguageDic's
        /// indexer does for a key it lacks reaches the caller unchanged. For example, if
        /// LanguageDic is a Dictionary with string keys and has no "Comm_Key1806",
        /// KeyNotFoundException propagates straight out of this getter.
        /// </summary>
        public static ComponentResourceKey Comm_Key1806
        {
            get
            {
                return LanguageDic["Comm_Key1806"];
            }
        }

        public static ComponentResourceKey Comm_Key1807
        {
            get
            {
                return LanguageDic["Comm_Key1807"];
            }
        }

        /// <summary>
        /// The property has no setter, so outside code can only read Comm_Key1808. To change the
        /// key it returns, replace the "Comm_Key1808" entry in LanguageDic; every later reader of
        /// this property then picks up the new entry.
        /// </summary>
        public static ComponentResourceKey Comm_Key1808
        {
            get
            {
                return LanguageDic["Comm_Key1808"];
            }
        }

        public static ComponentResourceKey Comm_Key1809
        {
            get
            {
                return LanguageDic["Comm_Key1809"];
            }
        }

        public static ComponentResourceKey Comm_Key1810
        {
            get
            {
                return LanguageDic["Comm_Key1810"];
            }
        }

        /// <summary>
        /// CommKey is a static partial class, so these members share one type with every other part
        /// of CommKey. Two parts that both declared Comm_Key1811 would not compile, so each
        /// numbered name can appear in only one part.
        /// </summary>
        public static ComponentResourceKey Comm_Key1811
        {
            get
            {
                return LanguageDic["Comm_Key1811"];
            }
        }

        public static ComponentResourceKey Comm_Key1812
        {
            get
            {
                return LanguageDic["Comm_Key1812"];
            }
        }

        public static ComponentResourceKey Comm_Key1813
        {
            get
            {
                return LanguageDic["Comm_Key1813"];
            }
        }

        /// <summary>
        /// The number in the name is plain text inside the key, not an index into anything.
        /// Comm_Key1814 looks up "Comm_Key1814" as a whole string; nothing computes it from 1814 or
        /// from the property's position in this list.
        /// </summary>
        public static ComponentResourceKey Comm_Key1814
        {
            get
            {
                return LanguageDic["Comm_Key1814"];
            }
        }

        public static ComponentResourceKey Comm_Key1815
        {
            get
            {
                return LanguageDic["Comm_Key1815"];
            }
        }

        public static ComponentResourceKey Comm_Key1816
        {
            get
            {
                return LanguageDic["Comm_Key1816"];
            }
        }

        public static ComponentResourceKey Comm_Key1817
        {
            get
            {
                return LanguageDic["Comm_Key1817"];
            }
        }

        public static ComponentResourceKey Comm_Key1818
        {
            get
            {
                return LanguageDic["Comm_Key1818"];
            }
        }

        public static ComponentResourceKey Comm_Key1819
        {
            get
            {
                return LanguageDic["Comm_Key1819"];
            }
        }

        /// <summary>
        /// The getter does no work beyond the lookup, so its cost and behavior are those of
        /// LanguageDic's indexer. Reading Comm_Key1820 in a loop of 100 iterations performs 100
        /// lookups.
        /// </summary>
        public static ComponentResourceKey Comm_Key1820
        {
            get
            {
                return LanguageDic["Comm_Key1820"];
            }
        }

        public static ComponentResourceKey Comm_Key1821
        {
            get
            {
                return LanguageDic["Comm_Key1821"];
            }
        }

        public static ComponentResourceKey Comm_Key1822
        {
            get
            {
                return LanguageDic["Comm_Key1822"];
            }
        }

        public static ComponentResourceKey Comm_Key1823
        {
            get
            {
                return LanguageDic["Comm_Key1823"];
            }
        }

        public static ComponentResourceKey Comm_Key1824
        {
            get
            {
                return LanguageDic["Comm_Key1824"];
            }
        }

        public static ComponentResourceKey Comm_Key1825
        {
            get
            {
                return LanguageDic["Comm_Key1825"];
            }
        }

        /// <summary>
        /// Declaration order carries no meaning at runtime. Comm_Key1826 may be read before or
        /// after its neighbors, and its getter contains no assignment, so reading it changes no
        /// field of this class.
        /// </summary>
        public static ComponentResourceKey Comm_Key1826
        {
            get
            {
                return LanguageDic["Comm_Key1826"];
            }
        }

        public static ComponentResourceKey Comm_Key1827
        {
            get
            {
                return LanguageDic["Comm_Key1827"];
            }
        }

        public static ComponentResourceKey Comm_Key1828
        {
            get
            {
                return LanguageDic["Comm_Key1828"];
            }
        }

        public static ComponentResourceKey Comm_Key1829
        {
            get
            {
                return LanguageDic["Comm_Key1829"];
            }
        }

        public static ComponentResourceKey Comm_Key1830
        {
            get
            {
                return LanguageDic["Comm_Key1830"];
            }
        }

        public static ComponentResourceKey Comm_Key1831
        {
            get
            {
                return LanguageDic["Comm_Key1831"];
            }
        }

        /// <summary>
        /// Trace for Comm_Key1832: the caller reads CommKey.Comm_Key1832, the getter evaluates
        /// LanguageDic["Comm_Key1832"], and that result goes back to the caller as the property
        /// value, with no branch or conversion in between.
        /// </summary>
        public static ComponentResourceKey Comm_Key1832
        {
            get
            {
                return LanguageDic["Comm_Key1832"];
            }
        }

        public static ComponentResourceKey Comm_Key1833
        {
            get
            {
                return LanguageDic["Comm_Key1833"];
            }
        }

        public static ComponentResourceKey Comm_Key1834
        {
            get
            {
                return LanguageDic["Comm_Key1834"];
            }
        }

        public static ComponentResourceKey Comm_Key1835
        {
            get
            {
                return LanguageDic["Comm_Key1835"];
            }
        }

        public static ComponentResourceKey Comm_Key1836
        {
            get
            {
                return LanguageDic["Comm_Key1836"];
            }
        }

        public static ComponentResourceKey Comm_Key1837
        {
            get
            {
                return LanguageDic["Comm_Key1837"];
            }
        }

        public static ComponentResourceKey Comm_Key1838
        {
            get
            {
                return LanguageDic["Comm_Key1838"];
            }
        }

        public static ComponentResourceKey Comm_Key1839
        {
            get
            {
                return LanguageDic["Comm_Key1839"];
            }
        }

        /// <summary>
        /// A WPF ComponentResourceKey identifies a resource by an owning type plus an id. This
        /// getter only returns the key object. Finding the resource it names is left to whatever
        /// lookup the caller does with it, such as FindResource.
        /// </summary>
        public static ComponentResourceKey Comm_Key1840
        {
            get
            {
                return LanguageDic["Comm_Key1840"];
            }
        }

        public static ComponentResourceKey Comm_Key1841
        {
            get
            {
                return LanguageDic["Comm_Key1841"];
            }
        }

        public static ComponentResourceKey Comm_Key1842
        {
            get
            {
                return LanguageDic["Comm_Key1842"];
            }
        }

        public static ComponentResourceKey Comm_Key1843
        {
            get
            {
                return LanguageDic["Comm_Key1843"];
            }
        }

        public static ComponentResourceKey Comm_Key1844
        {
            get
            {
                return LanguageDic["Comm_Key1844"];
            }
        }

        public static ComponentResourceKey Comm_Key1845
        {
            get
            {
                return LanguageDic["Comm_Key1845"];
            }
        }

        public static ComponentResourceKey Comm_Key1846
        {
            get
            {
                return LanguageDic["Comm_Key1846"];
            }
        }

        public static ComponentResourceKey Comm_Key1847
        {
            get
            {
                return LanguageDic["Comm_Key1847"];
            }
        }

        public static ComponentResourceKey Comm_Key1848
        {
            get
            {
                return LanguageDic["Comm_Key1848"];
            }
        }

        public static ComponentResourceKey Comm_Key1849
        {
            get
            {
                return LanguageDic["Comm_Key1849"];
            }
        }

        /// <summary>
        /// LanguageDic is dereferenced with no null check. If LanguageDic itself is null when
        /// Comm_Key1850 is read, the indexer access throws NullReferenceException from this getter.
        /// </summary>
        public static ComponentResourceKey Comm_Key1850
        {
            get
            {
                return LanguageDic["Comm_Key1850"];
            }
        }

        public static ComponentResourceKey Comm_Key1851
        {
            get
            {
                return LanguageDic["Comm_Key1851"];
            }
        }

        public static ComponentResourceKey Comm_Key1852
        {
            get
            {
                return LanguageDic["Comm_Key1852"];
            }
        }

        public static ComponentResourceKey Comm_Key1853
        {
            get
            {
                return LanguageDic["Comm_Key1853"];
            }
        }

        public static ComponentResourceKey Comm_Key1854
        {
            get
            {
                return LanguageDic["Comm_Key1854"];
            }
        }

        public static ComponentResourceKey Comm_Key1855
        {
            get
            {
                return LanguageDic["Comm_Key1855"];
            }
        }

        public static ComponentResourceKey Comm_Key1856
        {
            get
            {
                return LanguageDic["Comm_Key1856"];
            }
        }

        public static ComponentResourceKey Comm_Key1857
        {
            get
            {
                return LanguageDic["Comm_Key1857"];
            }
        }

        public static ComponentResourceKey Comm_Key1858
        {
            get
            {
                return LanguageDic["Comm_Key1858"];
            }
        }

        public static ComponentResourceKey Comm_Key1859
        {
            get
            {
                return LanguageDic["Comm_Key1859"];
            }
        }

        /// <summary>
        /// A null value stored in LanguageDic under "Comm_Key1860" is passed through unchanged.
        /// Callers that use the returned key directly therefore rely on that entry holding a real
        /// ComponentResourceKey.
        /// </summary>
        public static ComponentResourceKey Comm_Key1860
        {
            get
            {
                return LanguageDic["Comm_Key1860"];
            }
        }

        public static ComponentResourceKey Comm_Key1861
        {
            get
            {
                return LanguageDic["Comm_Key1861"];
            }
        }

        public static ComponentResourceKey Comm_Key1862
        {
            get
            {
                return LanguageDic["Comm_Key1862"];
            }
        }

        public static ComponentResourceKey Comm_Key1863
        {
            get
            {
                return LanguageDic["Comm_Key1863"];
            }
        }

        public static ComponentResourceKey Comm_Key1864
        {
            get
            {
                return LanguageDic["Comm_Key1864"];
            }
        }

        public static ComponentResourceKey Comm_Key1865
        {
            get
            {
                return LanguageDic["Comm_Key1865"];
            }
        }

        public static ComponentResourceKey Comm_Key1866
        {
            get
            {
                return LanguageDic["Comm_Key1866"];
            }
        }

        public static ComponentResourceKey Comm_Key1867
        {
            get
            {
                return LanguageDic["Comm_Key1867"];
            }
        }

        public static ComponentResourceKey Comm_Key1868
        {
            get
            {
                return LanguageDic["Comm_Key1868"];
            }
        }

        public static ComponentResourceKey Comm_Key1869
        {
            get
            {
                return LanguageDic["Comm_Key1869"];
            }
        }

        /// <summary>
        /// No getter in this block assigns to LanguageDic or to any field; each only reads. Reading
        /// Comm_Key1870, or all of its neighbors, leaves this class's state as it was.
        /// </summary>
        public static ComponentResourceKey Comm_Key1870
        {
            get
            {
                return LanguageDic["Comm_Key1870"];
            }
        }

        public static ComponentResourceKey Comm_Key1871
        {
            get
            {
                return LanguageDic["Comm_Key1871"];
            }
        }

        public static ComponentResourceKey Comm_Key1872
        {
            get
            {
                return LanguageDic["Comm_Key1872"];
            }
        }

        public static ComponentResourceKey Comm_Key1873
        {
            get
            {
                return LanguageDic["Comm_Key1873"];
            }
        }

        public static ComponentResourceKey Comm_Key1874
        {
            get
            {
                return LanguageDic["Comm_Key1874"];
            }
        }

        public static ComponentResourceKey Comm_Key1875
        {
            get
            {
                return LanguageDic["Comm_Key1875"];
            }
        }

        public static ComponentResourceKey Comm_Key1876
        {
            get
            {
                return LanguageDic["Comm_Key1876"];
            }
        }

        public static ComponentResourceKey Comm_Key1877
        {
            get
            {
                return LanguageDic["Comm_Key1877"];
            }
        }

        public static ComponentResourceKey Comm_Key1878
        {
            get
            {
                return LanguageDic["Comm_Key1878"];
            }
        }

        public static ComponentResourceKey Comm_Key1879
        {
            get
            {
                return LanguageDic["Comm_Key1879"];
            }
        }

        /// <summary>
        /// This code adds no locking around the lookup. Reads of Comm_Key1880 from several threads
        /// behave exactly as LanguageDic's indexer does under concurrent reads.
        /// </summary>
        public static ComponentResourceKey Comm_Key1880
        {
            get
            {
                return LanguageDic["Comm_Key1880"];
            }
        }

        public static ComponentResourceKey Comm_Key1881
        {
            get
            {
                return LanguageDic["Comm_Key1881"];
            }
        }

        public static ComponentResourceKey Comm_Key1882
        {
            get
            {
                return LanguageDic["Comm_Key1882"];
            }
        }

        public static ComponentResourceKey Comm_Key1883
        {
            get
            {
                return LanguageDic["Comm_Key1883"];
            }
        }

        public static ComponentResourceKey Comm_Key1884
        {
            get
            {
                return LanguageDic["Comm_Key1884"];
            }
        }

        public static ComponentResourceKey Comm_Key1885
        {
            get
            {
                return LanguageDic["Comm_Key1885"];
            }
        }

        public static ComponentResourceKey Comm_Key1886
        {
            get
            {
                return LanguageDic["Comm_Key1886"];
            }
        }

        public static ComponentResourceKey Comm_Key1887
        {
            get
            {
                return LanguageDic["Comm_Key1887"];
            }
        }

        public static ComponentResourceKey Comm_Key1888
        {
            get
            {
                return LanguageDic["Comm_Key1888"];
            }
        }

        public static ComponentResourceKey Comm_Key1889
        {
            get
            {
                return LanguageDic["Comm_Key1889"];
            }
        }

        /// <summary>
        /// Neighboring keys do not stand in for each other. A missing "Comm_Key1890" entry is not
        /// replaced by "Comm_Key1889" or "Comm_Key1891"; each property reaches exactly one entry.
        /// </summary>
        public static ComponentResourceKey Comm_Key1890
        {
            get
            {
                return LanguageDic["Comm_Key1890"];
            }
        }

        public static ComponentResourceKey Comm_Key1891
        {
            get
            {
                return LanguageDic["Comm_Key1891"];
            }
        }

        public static ComponentResourceKey Comm_Key1892
        {
            get
            {
                return LanguageDic["Comm_Key1892"];
            }
        }

        public static ComponentResourceKey Comm_Key1893
        {
            get
            {
                return LanguageDic["Comm_Key1893"];
            }
        }

        public static ComponentResourceKey Comm_Key1894
        {
            get
            {
                return LanguageDic["Comm_Key1894"];
            }
        }

        public static ComponentResourceKey Comm_Key1895
        {
            get
            {
                return LanguageDic["Comm_Key1895"];
            }
        }

        public static ComponentResourceKey Comm_Key1896
        {
            get
            {
                return LanguageDic["Comm_Key1896"];
            }
        }

        public static ComponentResourceKey Comm_Key1897
        {
            get
            {
                return LanguageDic["Comm_Key1897"];
            }
        }

        public static ComponentResourceKey Comm_Key1898
        {
            get
            {
                return LanguageDic["Comm_Key1898"];
            }
        }

        public static ComponentResourceKey Comm_Key1899
        {
            get
            {
                return LanguageDic["Comm_Key1899"];
            }
        }

        /// <summary>
        /// The literal "Comm_Key1900" is the prefix "Comm_Key" joined to 1900. Code that indexes
        /// LanguageDic with that same text directly gets the same result this property returns.
        /// </summary>
        public static ComponentResourceKey Comm_Key1900
        {
            get
            {
                return LanguageDic["Comm_Key1900"];
            }
        }

        public static ComponentResourceKey Comm_Key1901
        {
            get
            {
                return LanguageDic["Comm_Key1901"];
            }
        }

        public static ComponentResourceKey Comm_Key1902
        {
            get
            {
                return LanguageDic["Comm_Key1902"];
            }
        }

        public static ComponentResourceKey Comm_Key1903
        {
            get
            {
                return LanguageDic["Comm_Key1903"];
            }
        }

        public static ComponentResourceKey Comm_Key1904
        {
            get
            {
                return LanguageDic["Comm_Key1904"];
            }
        }

        public static ComponentResourceKey Comm_Key1905
        {
            get
            {
                return LanguageDic["Comm_Key1905"];
            }
        }

        public static ComponentResourceKey Comm_Key1906
        {
            get
            {
                return LanguageDic["Comm_Key1906"];
            }
        }

        public static ComponentResourceKey Comm_Key1907
        {
            get
            {
                return LanguageDic["Comm_Key1907"];
            }
        }

        public static ComponentResourceKey Comm_Key1908
        {
            get
            {
                return LanguageDic["Comm_Key1908"];
            }
        }

        public static ComponentResourceKey Comm_Key1909
        {
            get
            {
                return LanguageDic["Comm_Key1909"];
            }
        }

        /// <summary>
        /// Reading Comm_Key1910 is equivalent to writing LanguageDic["Comm_Key1910"] at the call
        /// site. The property gives that lookup a member name the compiler checks where it is used,
        /// while the string inside stays unchecked.
        /// </summary>
        public static ComponentResourceKey Comm_Key1910
        {
            get
            {
                return LanguageDic["Comm_Key1910"];
            }
        }

        public static ComponentResourceKey Comm_Key1911
        {
            get
            {
                return LanguageDic["Comm_Key1911"];
            }
        }

        public static ComponentResourceKey Comm_Key1912
        {
            get
            {
                return LanguageDic["Comm_Key1912"];
            }
        }

        public static ComponentResourceKey Comm_Key1913
        {
            get
            {
                return LanguageDic["Comm_Key1913"];
            }
        }

        public static ComponentResourceKey Comm_Key1914
        {
            get
            {
                return LanguageDic["Comm_Key1914"];
            }
        }

        public static ComponentResourceKey Comm_Key1915
        {
            get
            {
                return LanguageDic["Comm_Key1915"];
            }
        }

        public static ComponentResourceKey Comm_Key1916
        {
            get
            {
                return LanguageDic["Comm_Key1916"];
            }
        }

        public static ComponentResourceKey Comm_Key1917
        {
            get
            {
                return LanguageDic["Comm_Key1917"];
            }
        }

        public static ComponentResourceKey Comm_Key1918
        {
            get
            {
                return LanguageDic["Comm_Key1918"];
            }
        }

        public static ComponentResourceKey Comm_Key1919
        {
            get
            {
                return LanguageDic["Comm_Key1919"];
            }
        }

        /// <summary>
        /// A typo in one of these literals, such as "Comm_Key192" in place of "Comm_Key1920", would
        /// still compile. It would only show up on the first read, because the compiler treats the
        /// string as opaque.
        /// </summary>
        public static ComponentResourceKey Comm_Key1920
        {
            get
            {
                return LanguageDic["Comm_Key1920"];
            }
        }

        public static ComponentResourceKey Comm_Key1921
        {
            get
            {
                return LanguageDic["Comm_Key1921"];
            }
        }

        public static ComponentResourceKey Comm_Key1922
        {
            get
            {
                return LanguageDic["Comm_Key1922"];
            }
        }

        public static ComponentResourceKey Comm_Key1923
        {
            get
            {
                return LanguageDic["Comm_Key1923"];
            }
        }

        public static ComponentResourceKey Comm_Key1924
        {
            get
            {
                return LanguageDic["Comm_Key1924"];
            }
        }

        public static ComponentResourceKey Comm_Key1925
        {
            get
            {
                return LanguageDic["Comm_Key1925"];
            }
        }

        public static ComponentResourceKey Comm_Key1926
        {
            get
            {
                return LanguageDic["Comm_Key1926"];
            }
        }

        public static ComponentResourceKey Comm_Key1927
        {
            get
            {
                return LanguageDic["Comm_Key1927"];
            }
        }

        public static ComponentResourceKey Comm_Key1928
        {
            get
            {
                return LanguageDic["Comm_Key1928"];
            }
        }

        public static ComponentResourceKey Comm_Key1929
        {
            get
            {
                return LanguageDic["Comm_Key1929"];
            }
        }

        public static ComponentResourceKey Comm_Key1930
        {
            get
            {
                return LanguageDic["Comm_Key1930"];
            }
        }

        public static ComponentResourceKey Comm_Key1931
        {
            get
            {
                return LanguageDic["Comm_Key1931"];
            }
        }

        public static ComponentResourceKey Comm_Key1932
        {
            get
            {
                return LanguageDic["Comm_Key1932"];
            }
        }

        public static ComponentResourceKey Comm_Key1933
        {
            get
            {
                return LanguageDic["Comm_Key1933"];
            }
        }

        public static ComponentResourceKey Comm_Key1934
        {
            get
            {
                return LanguageDic["Comm_Key1934"];
            }
        }

        public static ComponentResourceKey Comm_Key1935
        {
            get
            {
                return LanguageDic["Comm_Key1935"];
            }
        }

        public static ComponentResourceKey Comm_Key1936
        {
            get
            {
                return LanguageDic["Comm_Key1936"];
            }
        }

        public static ComponentResourceKey Comm_Key1937
        {
            get
            {
                return LanguageDic["Comm_Key1937"];
            }
        }

        public static ComponentResourceKey Comm_Key1938
        {
            get
            {
                return LanguageDic["Comm_Key1938"];
            }
        }

        public static ComponentResourceKey Comm_Key1939
        {
            get
            {
                return LanguageDic["Comm_Key1939"];
            }
        }

        /// <summary>
        /// Each get block holds one return and no branch. Every property in this file therefore has
        /// exactly two possible outcomes: LanguageDic's result for its string, or whatever that
        /// indexer raises.
        /// </summary>
        public static ComponentResourceKey Comm_Key1940
        {
            get
            {
                return LanguageDic["Comm_Key1940"];
            }
        }

        public static ComponentResourceKey Comm_Key1941
        {
            get
            {
                return LanguageDic["Comm_Key1941"];
            }
        }

        public static ComponentResourceKey Comm_Key1942
        {
            get
            {
                return LanguageDic["Comm_Key1942"];
            }
        }

        public static ComponentResourceKey Comm_Key1943
        {
            get
            {
                return LanguageDic["Comm_Key1943"];
            }
        }

        public static ComponentResourceKey Comm_Key1944
        {
            get
            {
                return LanguageDic["Comm_Key1944"];
            }
        }

        public static ComponentResourceKey Comm_Key1945
        {
            get
            {
                return LanguageDic["Comm_Key1945"];
            }
        }

        public static ComponentResourceKey Comm_Key1946
        {
            get
            {
                return LanguageDic["Comm_Key1946"];
            }
        }

        public static ComponentResourceKey Comm_Key1947
        {
            get
            {
                return LanguageDic["Comm_Key1947"];
            }
        }

        public static ComponentResourceKey Comm_Key1948
        {
            get
            {
                return LanguageDic["Comm_Key1948"];
            }
        }

        public static ComponentResourceKey Comm_Key1949
        {
            get
            {
                return LanguageDic["Comm_Key1949"];
            }
        }

        public static ComponentResourceKey Comm_Key1950
        {
            get
            {
                return LanguageDic["Comm_Key1950"];
            }
        }

        public static ComponentResourceKey Comm_Key1951
        {
            get
            {
                return LanguageDic["Comm_Key1951"];
            }
        }

        public static ComponentResourceKey Comm_Key1952
        {
            get
            {
                return LanguageDic["Comm_Key1952"];
            }
        }

        public static ComponentResourceKey Comm_Key1953
        {
            get
            {
                return LanguageDic["Comm_Key1953"];
            }
        }

        public static ComponentResourceKey Comm_Key1954
        {
            get
            {
                return LanguageDic["Comm_Key1954"];
            }
        }

        public static ComponentResourceKey Comm_Key1955
        {
            get
            {
                return LanguageDic["Comm_Key1955"];
            }
        }

        public static ComponentResourceKey Comm_Key1956
        {
            get
            {
                return LanguageDic["Comm_Key1956"];
            }
        }

        public static ComponentResourceKey Comm_Key1957
        {
            get
            {
                return LanguageDic["Comm_Key1957"];
            }
        }

        public static ComponentResourceKey Comm_Key1958
        {
            get
            {
                return LanguageDic["Comm_Key1958"];
            }
        }

        public static ComponentResourceKey Comm_Key1959
        {
            get
            {
                return LanguageDic["Comm_Key1959"];
            }
        }

        /// <summary>
        /// The getters take no parameter. The result for Comm_Key1960 is decided entirely by what
        /// LanguageDic holds under "Comm_Key1960" when it is read, so changing what these
        /// properties return means changing LanguageDic's contents.
        /// </summary>
        public static ComponentResourceKey Comm_Key1960
        {
            get
            {
                return LanguageDic["Comm_Key1960"];
            }
        }

        public static ComponentResourceKey Comm_Key1961
        {
            get
            {
                return LanguageDic["Comm_Key1961"];
            }
        }

        public static ComponentResourceKey Comm_Key1962
        {
            get
            {
                return LanguageDic["Comm_Key1962"];
            }
        }

        public static ComponentResourceKey Comm_Key1963
        {
            get
            {
                return LanguageDic["Comm_Key1963"];
            }
        }

        public static ComponentResourceKey Comm_Key1964
        {
            get
            {
                return LanguageDic["Comm_Key1964"];
            }
        }

        public static ComponentResourceKey Comm_Key1965
        {
            get
            {
                return LanguageDic["Comm_Key1965"];
            }
        }

        public static ComponentResourceKey Comm_Key1966
        {
            get
            {
                return LanguageDic["Comm_Key1966"];
            }
        }

        public static ComponentResourceKey Comm_Key1967
        {
            get
            {
                return LanguageDic["Comm_Key1967"];
            }
        }

        public static ComponentResourceKey Comm_Key1968
        {
            get
            {
                return LanguageDic["Comm_Key1968"];
            }
        }

        public static ComponentResourceKey Comm_Key1969
        {
            get
            {
                return LanguageDic["Comm_Key1969"];
            }
        }

        /// <summary>
        /// LanguageDic is used from a static getter of a static class, so it is a static member.
        /// Every caller of Comm_Key1970 anywhere in the program reaches the same LanguageDic entry.
        /// </summary>
        public static ComponentResourceKey Comm_Key1970
        {
            get
            {
                return LanguageDic["Comm_Key1970"];
            }
        }

        public static ComponentResourceKey Comm_Key1971
        {
            get
            {
                return LanguageDic["Comm_Key1971"];
            }
        }

        public static ComponentResourceKey Comm_Key1972
        {
            get
            {
                return LanguageDic["Comm_Key1972"];
            }
        }

        public static ComponentResourceKey Comm_Key1973
        {
            get
            {
                return LanguageDic["Comm_Key1973"];
            }
        }

        public static ComponentResourceKey Comm_Key1974
        {
            get
            {
                return LanguageDic["Comm_Key1974"];
            }
        }

        public static ComponentResourceKey Comm_Key1975
        {
            get
            {
                return LanguageDic["Comm_Key1975"];
            }
        }

        public static ComponentResourceKey Comm_Key1976
        {
            get
            {
                return LanguageDic["Comm_Key1976"];
            }
        }

        public static ComponentResourceKey Comm_Key1977
        {
            get
            {
                return LanguageDic["Comm_Key1977"];
            }
        }

        public static ComponentResourceKey Comm_Key1978
        {
            get
            {
                return LanguageDic["Comm_Key1978"];
            }
        }

        public static ComponentResourceKey Comm_Key1979
        {
            get
            {
                return LanguageDic["Comm_Key1979"];
            }
        }

        public static ComponentResourceKey Comm_Key1980
        {
            get
            {
                return LanguageDic["Comm_Key1980"];
            }
        }

        public static ComponentResourceKey Comm_Key1981
        {
            get
            {
                return LanguageDic["Comm_Key1981"];
            }
        }

        public static ComponentResourceKey Comm_Key1982
        {
            get
            {
                return LanguageDic["Comm_Key1982"];
            }
        }

        public static ComponentResourceKey Comm_Key1983
        {
            get
            {
                return LanguageDic["Comm_Key1983"];
            }
        }

        public static ComponentResourceKey Comm_Key1984
        {
            get
            {
                return LanguageDic["Comm_Key1984"];
            }
        }

        public static ComponentResourceKey Comm_Key1985
        {
            get
            {
                return LanguageDic["Comm_Key1985"];
            }
        }

        public static ComponentResourceKey Comm_Key1986
        {
            get
            {
                return LanguageDic["Comm_Key1986"];
            }
        }

        public static ComponentResourceKey Comm_Key1987
        {
            get
            {
                return LanguageDic["Comm_Key1987"];
            }
        }

        public static ComponentResourceKey Comm_Key1988
        {
            get
            {
                return LanguageDic["Comm_Key1988"];
            }
        }

        public static ComponentResourceKey Comm_Key1989
        {
            get
            {
                return LanguageDic["Comm_Key1989"];
            }
        }

        /// <summary>
        /// As with every getter here, Comm_Key1990 evaluates its lookup lazily, on access. No entry
        /// is touched until a caller reads the property, so a missing entry for a key nobody reads
        /// never surfaces.
        /// </summary>
        public static ComponentResourceKey Comm_Key1990
        {
            get
            {
                return LanguageDic["Comm_Key1990"];
            }
        }

        public static ComponentResourceKey Comm_Key1991
        {
            get
            {
                return LanguageDic["Comm_Key1991"];
            }
        }

        public static ComponentResourceKey Comm_Key1992
        {
            get
            {
                return LanguageDic["Comm_Key1992"];
            }
        }

        public static ComponentResourceKey Comm_Key1993
        {
            get
            {
                return LanguageDic["Comm_Key1993"];
            }
        }

        public static ComponentResourceKey Comm_Key1994
        {
            get
            {
                return LanguageDic["Comm_Key1994"];
            }
        }

        public static ComponentResourceKey Comm_Key1995
        {
            get
            {
                return LanguageDic["Comm_Key1995"];
            }
        }

        public static ComponentResourceKey Comm_Key1996
        {
            get
            {
                return LanguageDic["Comm_Key1996"];
            }
        }

        public static ComponentResourceKey Comm_Key1997
        {
            get
            {
                return LanguageDic["Comm_Key1997"];
            }
        }

        public static ComponentResourceKey Comm_Key1998
        {
            get
            {
                return LanguageDic["Comm_Key1998"];
            }
        }

        public static ComponentResourceKey Comm_Key1999
        {
            get
            {
                return LanguageDic["Comm_Key1999"];
            }
        }

        /// <summary>
        /// The literal for Comm_Key2000 is "Comm_Key2000" written in full. Nothing pads, trims or
        /// formats digits, so the string must match the entry's key exactly as LanguageDic compares
        /// it.
        /// </summary>
        public static ComponentResourceKey Comm_Key2000
        {
            get
            {
                return LanguageDic["Comm_Key2000"];
            }
        }

        public static ComponentResourceKey Comm_Key2001
        {
            get
            {
                return LanguageDic["Comm_Key2001"];
            }
        }

        public static ComponentResourceKey Comm_Key2002
        {
            get
            {
                return LanguageDic["Comm_Key2002"];
            }
        }

        public static ComponentResourceKey Comm_Key2003
        {
            get
            {
                return LanguageDic["Comm_Key2003"];
            }
        }

        public static ComponentResourceKey Comm_Key2004
        {
            get
            {
                return LanguageDic["Comm_Key2004"];
            }
        }

        public static ComponentResourceKey Comm_Key2005
        {
            get
            {
                return LanguageDic["Comm_Key2005"];
            }
        }

        public static ComponentResourceKey Comm_Key2006
        {
            get
            {
                return LanguageDic["Comm_Key2006"];
            }
        }

        public static ComponentResourceKey Comm_Key2007
        {
            get
            {
                return LanguageDic["Comm_Key2007"];
            }
        }

        public static ComponentResourceKey Comm_Key2008
        {
            get
            {
                return LanguageDic["Comm_Key2008"];
            }
        }

        public static ComponentResourceKey Comm_Key2009
        {
            get
            {
                return LanguageDic["Comm_Key2009"];
            }
        }

        /// <summary>
        /// Entries such as "Comm_Key2010" must already be in LanguageDic before this property is
        /// read. This file adds no entries and never populates LanguageDic.
        /// </summary>
        public static ComponentResourceKey Comm_Key2010
        {
            get
            {
                return LanguageDic["Comm_Key2010"];
            }
        }

        public static ComponentResourceKey Comm_Key2011
        {
            get
            {
                return LanguageDic["Comm_Key2011"];
            }
        }

        public static ComponentResourceKey Comm_Key2012
        {
            get
            {
                return LanguageDic["Comm_Key2012"];
            }
        }

        public static ComponentResourceKey Comm_Key2013
        {
            get
            {
                return LanguageDic["Comm_Key2013"];
            }
        }

        public static ComponentResourceKey Comm_Key2014
        {
            get
            {
                return LanguageDic["Comm_Key2014"];
            }
        }

        public static ComponentResourceKey Comm_Key2015
        {
            get
            {
                return LanguageDic["Comm_Key2015"];
            }
        }

        public static ComponentResourceKey Comm_Key2016
        {
            get
            {
                return LanguageDic["Comm_Key2016"];
            }
        }

        public static ComponentResourceKey Comm_Key2017
        {
            get
            {
                return LanguageDic["Comm_Key2017"];
            }
        }

        public static ComponentResourceKey Comm_Key2018
        {
            get
            {
                return LanguageDic["Comm_Key2018"];
            }
        }

        public static ComponentResourceKey Comm_Key2019
        {
            get
            {
                return LanguageDic["Comm_Key2019"];
            }
        }

        public static ComponentResourceKey Comm_Key2020
        {
            get
            {
                return LanguageDic["Comm_Key2020"];
            }
        }

        public static ComponentResourceKey Comm_Key2021
        {
            get
            {
                return LanguageDic["Comm_Key2021"];
            }
        }

        public static ComponentResourceKey Comm_Key2022
        {
            get
            {
                return LanguageDic["Comm_Key2022"];
            }
        }

        public static ComponentResourceKey Comm_Key2023
        {
            get
            {
                return LanguageDic["Comm_Key2023"];
            }
        }

        public static ComponentResourceKey Comm_Key2024
        {
            get
            {
                return LanguageDic["Comm_Key2024"];
            }
        }

        public static ComponentResourceKey Comm_Key2025
        {
            get
            {
                return LanguageDic["Comm_Key2025"];
            }
        }

        /// <summary>
        /// Extending past Comm_Key2026 follows the same pattern: a get-only static
        /// ComponentResourceKey property returning LanguageDic with the matching string, such as
        /// "Comm_Key2027". That entry must also exist in LanguageDic for the read to succeed.
        /// </summary>
        public static ComponentResourceKey Comm_Key2026
        {
            get
            {
                // This is the last lookup of the block. The range 1803 to 2026 gives 2026 − 1803 +
                // 1 = 224 properties in this part, each resolving its own string in the same way.
                return LanguageDic["Comm_Key2026"];
            }
        }

    }
}
