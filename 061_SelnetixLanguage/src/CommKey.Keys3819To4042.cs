/*
 * Exposes one read-only static property for each resource name from Comm_Key3819 through
 * Comm_Key4042. Each property hands back the WPF ComponentResourceKey stored under its own name in
 * the shared LanguageDic table. No key objects are built or cached here: every read runs a fresh
 * indexer lookup with a fixed string literal, so the table is the only state involved and must
 * already hold an entry when its property is read. Because the class is static, callers reach
 * these keys as CommKey.Comm_KeyNNNN from code, or from XAML through x:Static, with no instance. A
 * caller then passes the returned key to WPF resource lookup to get the resource stored under it.
 */
using System.Windows;
using System.Collections.Generic;

namespace Selnetix.Language
{
    public static partial class CommKey
    {
        /// <summary>
        /// This is the first entry of the range. The getter takes no arguments and keeps no field.
        /// Its whole result is the value LanguageDic returns for the literal "Comm_Key3819". If
        /// that entry holds a given ComponentResourceKey, every read returns that object. If the
        /// entry is later replaced, the next read returns the replacement.
        /// </summary>
        static public ComponentResourceKey Comm_Key3819
        {
            get
            {
                // The literal must match the property name character for character, because
                // nothing derives the string from the name. A block copied and given only a new
                // property name would still read the old entry. For example, a copy named
                // Comm_Key3820 that kept this literal would return the same key as Comm_Key3819.
                return LanguageDic["Comm_Key3819"];
            }
        }
        static public ComponentResourceKey Comm_Key3820
        {
            get
            {
                return LanguageDic["Comm_Key3820"];
            }
        }
        static public ComponentResourceKey Comm_Key3821
        {
            get
            {
                return LanguageDic["Comm_Key3821"];
            }
        }
        static public ComponentResourceKey Comm_Key3822
        {
            get
            {
                return LanguageDic["Comm_Key3822"];
            }
        }
        static public ComponentResourceKey Comm_Key3823
        {
            get
            {
                return LanguageDic["Comm_Key3823"];
            }
        }
        static public ComponentResourceKey Comm_Key3824
        {
            get
            {
                return LanguageDic["Comm_Key3824"];
            }
        }
        static public ComponentResourceKey Comm_Key3825
        {
            get
            {
                return LanguageDic["Comm_Key3825"];
            }
        }
        /// <summary>
        /// The lookup is a plain indexer call with no try or fallback around it. Whatever
        /// LanguageDic's indexer does for a name it lacks is exactly what a caller of Comm_Key3826
        /// sees. Nothing here substitutes a default key or reports which name was asked for.
        /// </summary>
        static public ComponentResourceKey Comm_Key3826
        {
            get
            {
                return LanguageDic["Comm_Key3826"];
            }
        }
        static public ComponentResourceKey Comm_Key3827
        {
            get
            {
                return LanguageDic["Comm_Key3827"];
            }
        }
        static public ComponentResourceKey Comm_Key3828
        {
            get
            {
                return LanguageDic["Comm_Key3828"];
            }
        }
        static public ComponentResourceKey Comm_Key3829
        {
            get
            {
                return LanguageDic["Comm_Key3829"];
            }
        }
        static public ComponentResourceKey Comm_Key3830
        {
            get
            {
                return LanguageDic["Comm_Key3830"];
            }
        }
        static public ComponentResourceKey Comm_Key3831
        {
            get
            {
                return LanguageDic["Comm_Key3831"];
            }
        }
        /// <summary>
        /// Property names and their lookup strings run in one contiguous sequence. Comm_Key3832
        /// sits between Comm_Key3831 and Comm_Key3833 and reads "Comm_Key3832". Keeping that order
        /// makes a skipped or doubled number visible when entries are added.
        /// </summary>
        static public ComponentResourceKey Comm_Key3832
        {
            get
            {
                return LanguageDic["Comm_Key3832"];
            }
        }
        static public ComponentResourceKey Comm_Key3833
        {
            get
            {
                return LanguageDic["Comm_Key3833"];
            }
        }
        static public ComponentResourceKey Comm_Key3834
        {
            get
            {
                return LanguageDic["Comm_Key3834"];
            }
        }
        static public ComponentResourceKey Comm_Key3835
        {
            get
            {
                return LanguageDic["Comm_Key3835"];
            }
        }
        static public ComponentResourceKey Comm_Key3836
        {
            get
            {
                return LanguageDic["Comm_Key3836"];
            }
        }
        static public ComponentResourceKey Comm_Key3837
        {
            get
            {
                return LanguageDic["Comm_Key3837"];
            }
        }
        static public ComponentResourceKey Comm_Key3838
        {
            get
            {
                return LanguageDic["Comm_Key3838"];
            }
        }
        static public ComponentResourceKey Comm_Key3839
        {
            get
            {
                return LanguageDic["Comm_Key3839"];
            }
        }
        /// <summary>
        /// Only a getter is declared, so no caller can assign through Comm_Key3840. To point this
        /// name at a different ComponentResourceKey, the entry in LanguageDic itself has to change.
        /// This property then reflects the change on its next read.
        /// </summary>
        static public ComponentResourceKey Comm_Key3840
        {
            get
            {
                return LanguageDic["Comm_Key3840"];
            }
        }
        static public ComponentResourceKey Comm_Key3841
        {
            get
            {
                return LanguageDic["Comm_Key3841"];
            }
        }
        static public ComponentResourceKey Comm_Key3842
        {
            get
            {
                return LanguageDic["Comm_Key3842"];
            }
        }
        static public ComponentResourceKey Comm_Key3843
        {
            get
            {
                return LanguageDic["Comm_Key3843"];
            }
        }
        static public ComponentResourceKey Comm_Key3844
        {
            get
            {
                return LanguageDic["Comm_Key3844"];
            }
        }
        static public ComponentResourceKey Comm_Key3845
        {
            get
            {
                return LanguageDic["Comm_Key3845"];
            }
        }
        static public ComponentResourceKey Comm_Key3846
        {
            get
            {
                return LanguageDic["Comm_Key3846"];
            }
        }
        /// <summary>
        /// The return type is WPF's ComponentResourceKey, which identifies a resource by a type in
        /// the target assembly together with a resource id. Returning the key that resources were
        /// registered under lets FindResource or DynamicResource resolve it. A key whose type or id
        /// differs would not match.
        /// </summary>
        static public ComponentResourceKey Comm_Key3847
        {
            get
            {
                return LanguageDic["Comm_Key3847"];
            }
        }
        static public ComponentResourceKey Comm_Key3848
        {
            get
            {
                return LanguageDic["Comm_Key3848"];
            }
        }
        static public ComponentResourceKey Comm_Key3849
        {
            get
            {
                return LanguageDic["Comm_Key3849"];
            }
        }
        static public ComponentResourceKey Comm_Key3850
        {
            get
            {
                return LanguageDic["Comm_Key3850"];
            }
        }
        static public ComponentResourceKey Comm_Key3851
        {
            get
            {
                return LanguageDic["Comm_Key3851"];
            }
        }
        static public ComponentResourceKey Comm_Key3852
        {
            get
            {
                return LanguageDic["Comm_Key3852"];
            }
        }
        static public ComponentResourceKey Comm_Key3853
        {
            get
            {
                return LanguageDic["Comm_Key3853"];
            }
        }
        static public ComponentResourceKey Comm_Key3854
        {
            get
            {
                return LanguageDic["Comm_Key3854"];
            }
        }
        /// <summary>
        /// Each read costs one lookup in LanguageDic. A caller that needs Comm_Key3856 many times,
        /// for example in a loop, can read it once into a local. That local holds the same object
        /// the property would return, as long as the table entry is not replaced in between.
        /// </summary>
        static public ComponentResourceKey Comm_Key3855
        {
            get
            {
                return LanguageDic["Comm_Key3855"];
            }
        }
        static public ComponentResourceKey Comm_Key3856
        {
            get
            {
                return LanguageDic["Comm_Key3856"];
            }
        }
        static public ComponentResourceKey Comm_Key3857
        {
            get
            {
                return LanguageDic["Comm_Key3857"];
            }
        }
        static public ComponentResourceKey Comm_Key3858
        {
            get
            {
                return LanguageDic["Comm_Key3858"];
            }
        }
        static public ComponentResourceKey Comm_Key3859
        {
            get
            {
                return LanguageDic["Comm_Key3859"];
            }
        }
        static public ComponentResourceKey Comm_Key3860
        {
            get
            {
                return LanguageDic["Comm_Key3860"];
            }
        }
        static public ComponentResourceKey Comm_Key3861
        {
            get
            {
                return LanguageDic["Comm_Key3861"];
            }
        }

        /// <summary>
        /// Comm_Key3862 is a public static property of a static class, so XAML can reference it
        /// with x:Static as well as code. In both cases the value comes from LanguageDic at the
        /// moment of evaluation. For x:Static in markup, that moment is when the markup is loaded.
        /// </summary>
        static public ComponentResourceKey Comm_Key3862
        {
            get
            {
                return LanguageDic["Comm_Key3862"];
            }
        }
        static public ComponentResourceKey Comm_Key3863
        {
            get
            {
                return LanguageDic["Comm_Key3863"];
            }
        }
        static public ComponentResourceKey Comm_Key3864
        {
            get
            {
                return LanguageDic["Comm_Key3864"];
            }
        }
        static public ComponentResourceKey Comm_Key3865
        {
            get
            {
                return LanguageDic["Comm_Key3865"];
            }
        }
        static public ComponentResourceKey Comm_Key3866
        {
            get
            {
                return LanguageDic["Comm_Key3866"];
            }
        }
        static public ComponentResourceKey Comm_Key3867
        {
            get
            {
                return LanguageDic["Comm_Key3867"];
            }
        }
        static public ComponentResourceKey Comm_Key3868
        {
            get
            {
                return LanguageDic["Comm_Key3868"];
            }
        }
        /// <summary>
        /// Timing matters for every property here. Reading Comm_Key3869 before LanguageDic holds
        /// the "Comm_Key3869" entry does not wait or retry. The table therefore has to be populated
        /// before the first code path that reads any of these keys.
        /// </summary>
        static public ComponentResourceKey Comm_Key3869
        {
            get
            {
                return LanguageDic["Comm_Key3869"];
            }
        }
        static public ComponentResourceKey Comm_Key3870
        {
            get
            {
                return LanguageDic["Comm_Key3870"];
            }
        }
        static public ComponentResourceKey Comm_Key3871
        {
            get
            {
                return LanguageDic["Comm_Key3871"];
            }
        }
        static public ComponentResourceKey Comm_Key3872
        {
            get
            {
                return LanguageDic["Comm_Key3872"];
            }
        }
        static public ComponentResourceKey Comm_Key3873
        {
            get
            {
                return LanguageDic["Comm_Key3873"];
            }
        }
        static public ComponentResourceKey Comm_Key3874
        {
            get
            {
                return LanguageDic["Comm_Key3874"];
            }
        }
        static public ComponentResourceKey Comm_Key3875
        {
            get
            {
                return LanguageDic["Comm_Key3875"];
            }
        }
        /// <summary>
        /// Worked trace: a call to CommKey.Comm_Key3876 enters this getter, evaluates
        /// LanguageDic["Comm_Key3876"] and returns that value unchanged. No other property of the
        /// range is touched, and the class holds no per-property state that the call could alter.
        /// </summary>
        static public ComponentResourceKey Comm_Key3876
        {
            get
            {
                return LanguageDic["Comm_Key3876"];
            }
        }
        static public ComponentResourceKey Comm_Key3877
        {
            get
            {
                return LanguageDic["Comm_Key3877"];
            }
        }
        static public ComponentResourceKey Comm_Key3878
        {
            get
            {
                return LanguageDic["Comm_Key3878"];
            }
        }
        static public ComponentResourceKey Comm_Key3879
        {
            get
            {
                return LanguageDic["Comm_Key3879"];
            }
        }
        static public ComponentResourceKey Comm_Key3880
        {
            get
            {
                return LanguageDic["Comm_Key3880"];
            }
        }
        static public ComponentResourceKey Comm_Key3881
        {
            get
            {
                return LanguageDic["Comm_Key3881"];
            }
        }
        static public ComponentResourceKey Comm_Key3882
        {
            get
            {
                return LanguageDic["Comm_Key3882"];
            }
        }
        /// <summary>
        /// The number in the name has no meaning within this code; it only tells entries apart.
        /// Comm_Key3883 and Comm_Key3884 are independent lookups, so an entry missing for one does
        /// not affect reads of the other.
        /// </summary>
        static public ComponentResourceKey Comm_Key3883
        {
            get
            {
                return LanguageDic["Comm_Key3883"];
            }
        }
        static public ComponentResourceKey Comm_Key3884
        {
            get
            {
                return LanguageDic["Comm_Key3884"];
            }
        }
        static public ComponentResourceKey Comm_Key3885
        {
            get
            {
                return LanguageDic["Comm_Key3885"];
            }
        }
        static public ComponentResourceKey Comm_Key3886
        {
            get
            {
                return LanguageDic["Comm_Key3886"];
            }
        }
        static public ComponentResourceKey Comm_Key3887
        {
            get
            {
                return LanguageDic["Comm_Key3887"];
            }
        }
        static public ComponentResourceKey Comm_Key3888
        {
            get
            {
                return LanguageDic["Comm_Key3888"];
            }
        }
        static public ComponentResourceKey Comm_Key3889
        {
            get
            {
                return LanguageDic["Comm_Key3889"];
            }
        }
        /// <summary>
        /// The lookup name is a compile-time literal, so Comm_Key3890 can never select a different
        /// entry at run time. Code that picks a resource by a computed number does not go through
        /// these properties. It indexes LanguageDic with a built string, such as "Comm_Key"
        /// followed by the number.
        /// </summary>
        static public ComponentResourceKey Comm_Key3890
        {
            get
            {
                return LanguageDic["Comm_Key3890"];
            }
        }
        static public ComponentResourceKey Comm_Key3891
        {
            get
            {
                return LanguageDic["Comm_Key3891"];
            }
        }
        static public ComponentResourceKey Comm_Key3892
        {
            get
            {
                return LanguageDic["Comm_Key3892"];
            }
        }
        static public ComponentResourceKey Comm_Key3893
        {
            get
            {
                return LanguageDic["Comm_Key3893"];
            }
        }
        static public ComponentResourceKey Comm_Key3894
        {
            get
            {
                return LanguageDic["Comm_Key3894"];
            }
        }
        static public ComponentResourceKey Comm_Key3895
        {
            get
            {
                return LanguageDic["Comm_Key3895"];
            }
        }
        static public ComponentResourceKey Comm_Key3896
        {
            get
            {
                return LanguageDic["Comm_Key3896"];
            }
        }
        static public ComponentResourceKey Comm_Key3897
        {
            get
            {
                return LanguageDic["Comm_Key3897"];
            }
        }
        static public ComponentResourceKey Comm_Key3898
        {
            get
            {
                return LanguageDic["Comm_Key3898"];
            }
        }
        static public ComponentResourceKey Comm_Key3899
        {
            get
            {
                return LanguageDic["Comm_Key3899"];
            }
        }
        /// <summary>
        /// Renaming Comm_Key3900 breaks every caller that refers to it by name, including XAML that
        /// names it in x:Static. Editing only the literal still compiles, but it silently changes
        /// which table entry all of those callers receive.
        /// </summary>
        static public ComponentResourceKey Comm_Key3900
        {
            get
            {
                return LanguageDic["Comm_Key3900"];
            }
        }
        static public ComponentResourceKey Comm_Key3901
        {
            get
            {
                return LanguageDic["Comm_Key3901"];
            }
        }
        static public ComponentResourceKey Comm_Key3902
        {
            get
            {
                return LanguageDic["Comm_Key3902"];
            }
        }
        static public ComponentResourceKey Comm_Key3903
        {
            get
            {
                return LanguageDic["Comm_Key3903"];
            }
        }
        static public ComponentResourceKey Comm_Key3904
        {
            get
            {
                return LanguageDic["Comm_Key3904"];
            }
        }
        static public ComponentResourceKey Comm_Key3905
        {
            get
            {
                return LanguageDic["Comm_Key3905"];
            }
        }
        static public ComponentResourceKey Comm_Key3906
        {
            get
            {
                return LanguageDic["Comm_Key3906"];
            }
        }
        /// <summary>
        /// If LanguageDic holds null under "Comm_Key3907", the getter passes that null straight
        /// through. The type alone does not guarantee callers a non-null key from this property.
        /// </summary>
        static public ComponentResourceKey Comm_Key3907
        {
            get
            {
                return LanguageDic["Comm_Key3907"];
            }
        }
        static public ComponentResourceKey Comm_Key3908
        {
            get
            {
                return LanguageDic["Comm_Key3908"];
            }
        }
        static public ComponentResourceKey Comm_Key3909
        {
            get
            {
                return LanguageDic["Comm_Key3909"];
            }
        }
        static public ComponentResourceKey Comm_Key3910
        {
            get
            {
                return LanguageDic["Comm_Key3910"];
            }
        }
        static public ComponentResourceKey Comm_Key3911
        {
            get
            {
                return LanguageDic["Comm_Key3911"];
            }
        }
        static public ComponentResourceKey Comm_Key3912
        {
            get
            {
                return LanguageDic["Comm_Key3912"];
            }
        }
        static public ComponentResourceKey Comm_Key3913
        {
            get
            {
                return LanguageDic["Comm_Key3913"];
            }
        }
        static public ComponentResourceKey Comm_Key3914
        {
            get
            {
                return LanguageDic["Comm_Key3914"];
            }
        }
        /// <summary>
        /// The getter does no conversion or copying of its own; the object that comes back from the
        /// lookup is returned as is. Any change made to that ComponentResourceKey object is
        /// therefore seen by every caller that holds it, whether obtained through Comm_Key3915 or
        /// directly from the table.
        /// </summary>
        static public ComponentResourceKey Comm_Key3915
        {
            get
            {
                return LanguageDic["Comm_Key3915"];
            }
        }
        static public ComponentResourceKey Comm_Key3916
        {
            get
            {
                return LanguageDic["Comm_Key3916"];
            }
        }
        static public ComponentResourceKey Comm_Key3917
        {
            get
            {
                return LanguageDic["Comm_Key3917"];
            }
        }
        static public ComponentResourceKey Comm_Key3918
        {
            get
            {
                return LanguageDic["Comm_Key3918"];
            }
        }
        static public ComponentResourceKey Comm_Key3919
        {
            get
            {
                return LanguageDic["Comm_Key3919"];
            }
        }
        static public ComponentResourceKey Comm_Key3920
        {
            get
            {
                return LanguageDic["Comm_Key3920"];
            }
        }
        static public ComponentResourceKey Comm_Key3921
        {
            get
            {
                return LanguageDic["Comm_Key3921"];
            }
        }
        static public ComponentResourceKey Comm_Key3922
        {
            get
            {
                return LanguageDic["Comm_Key3922"];
            }
        }
        /// <summary>
        /// Comm_Key3923 and its neighbours differ only in the number; the getter bodies are
        /// otherwise identical. A change to how keys are fetched has to be made in each property of
        /// the range, from Comm_Key3819 up to Comm_Key4042, or the properties will behave
        /// differently.
        /// </summary>
        static public ComponentResourceKey Comm_Key3923
        {
            get
            {
                return LanguageDic["Comm_Key3923"];
            }
        }
        static public ComponentResourceKey Comm_Key3924
        {
            get
            {
                return LanguageDic["Comm_Key3924"];
            }
        }
        static public ComponentResourceKey Comm_Key3925
        {
            get
            {
                return LanguageDic["Comm_Key3925"];
            }
        }
        static public ComponentResourceKey Comm_Key3926
        {
            get
            {
                return LanguageDic["Comm_Key3926"];
            }
        }
        static public ComponentResourceKey Comm_Key3927
        {
            get
            {
                return LanguageDic["Comm_Key3927"];
            }
        }
        static public ComponentResourceKey Comm_Key3928
        {
            get
            {
                return LanguageDic["Comm_Key3928"];
            }
        }
        static public ComponentResourceKey Comm_Key3929
        {
            get
            {
                return LanguageDic["Comm_Key3929"];
            }
        }
        static public ComponentResourceKey Comm_Key3930
        {
            get
            {
                return LanguageDic["Comm_Key3930"];
            }
        }
        /// <summary>
        /// Every number from 3819 through 4042 appears exactly once as a property name and once as
        /// that property's literal. Each property therefore maps to exactly one table entry, and no
        /// two properties in the range read the same entry.
        /// </summary>
        static public ComponentResourceKey Comm_Key3931
        {
            get
            {
                return LanguageDic["Comm_Key3931"];
            }
        }
        static public ComponentResourceKey Comm_Key3932
        {
            get
            {
                return LanguageDic["Comm_Key3932"];
            }
        }
        static public ComponentResourceKey Comm_Key3933
        {
            get
            {
                return LanguageDic["Comm_Key3933"];
            }
        }
        static public ComponentResourceKey Comm_Key3934
        {
            get
            {
                return LanguageDic["Comm_Key3934"];
            }
        }
        static public ComponentResourceKey Comm_Key3935
        {
            get
            {
                return LanguageDic["Comm_Key3935"];
            }
        }
        static public ComponentResourceKey Comm_Key3936
        {
            get
            {
                return LanguageDic["Comm_Key3936"];
            }
        }
        static public ComponentResourceKey Comm_Key3937
        {
            get
            {
                return LanguageDic["Comm_Key3937"];
            }
        }
        static public ComponentResourceKey Comm_Key3938
        {
            get
            {
                return LanguageDic["Comm_Key3938"];
            }
        }
        /// <summary>
        /// Two names in LanguageDic may hold equal ComponentResourceKey values. In that case, both
        /// properties return keys that a WPF lookup resolves to the same resource, because the key,
        /// not the property that produced it, decides the match.
        /// </summary>
        static public ComponentResourceKey Comm_Key3939
        {
            get
            {
                return LanguageDic["Comm_Key3939"];
            }
        }
        static public ComponentResourceKey Comm_Key3940
        {
            get
            {
                return LanguageDic["Comm_Key3940"];
            }
        }
        static public ComponentResourceKey Comm_Key3941
        {
            get
            {
                return LanguageDic["Comm_Key3941"];
            }
        }
        static public ComponentResourceKey Comm_Key3942
        {
            get
            {
                return LanguageDic["Comm_Key3942"];
            }
        }
        static public ComponentResourceKey Comm_Key3943
        {
            get
            {
                return LanguageDic["Comm_Key3943"];
            }
        }
        static public ComponentResourceKey Comm_Key3944
        {
            get
            {
                return LanguageDic["Comm_Key3944"];
            }
        }
        static public ComponentResourceKey Comm_Key3945
        {
            get
            {
                return LanguageDic["Comm_Key3945"];
            }
        }

        /// <summary>
        /// Comm_Key3946 does not depend on any other property, like the rest of the range. Members
        /// can be removed or reordered without changing what the others return; only callers of a
        /// removed name are affected.
        /// </summary>
        static public ComponentResourceKey Comm_Key3946
        {
            get
            {
                return LanguageDic["Comm_Key3946"];
            }
        }
        static public ComponentResourceKey Comm_Key3947
        {
            get
            {
                return LanguageDic["Comm_Key3947"];
            }
        }
        static public ComponentResourceKey Comm_Key3948
        {
            get
            {
                return LanguageDic["Comm_Key3948"];
            }
        }
        static public ComponentResourceKey Comm_Key3949
        {
            get
            {
                return LanguageDic["Comm_Key3949"];
            }
        }
        static public ComponentResourceKey Comm_Key3950
        {
            get
            {
                return LanguageDic["Comm_Key3950"];
            }
        }
        static public ComponentResourceKey Comm_Key3951
        {
            get
            {
                return LanguageDic["Comm_Key3951"];
            }
        }
        static public ComponentResourceKey Comm_Key3952
        {
            get
            {
                return LanguageDic["Comm_Key3952"];
            }
        }
        static public ComponentResourceKey Comm_Key3953
        {
            get
            {
                return LanguageDic["Comm_Key3953"];
            }
        }
        static public ComponentResourceKey Comm_Key3954
        {
            get
            {
                return LanguageDic["Comm_Key3954"];
            }
        }
        static public ComponentResourceKey Comm_Key3955
        {
            get
            {
                return LanguageDic["Comm_Key3955"];
            }
        }

        /// <summary>
        /// The value is looked up on demand, so refilling LanguageDic with different content
        /// changes what later reads of Comm_Key3956 return. This class itself does not change.
        /// </summary>
        static public ComponentResourceKey Comm_Key3956
        {
            get
            {
                return LanguageDic["Comm_Key3956"];
            }
        }
        static public ComponentResourceKey Comm_Key3957
        {
            get
            {
                return LanguageDic["Comm_Key3957"];
            }
        }
        static public ComponentResourceKey Comm_Key3958
        {
            get
            {
                return LanguageDic["Comm_Key3958"];
            }
        }
        static public ComponentResourceKey Comm_Key3959
        {
            get
            {
                return LanguageDic["Comm_Key3959"];
            }
        }
        static public ComponentResourceKey Comm_Key3960
        {
            get
            {
                return LanguageDic["Comm_Key3960"];
            }
        }
        static public ComponentResourceKey Comm_Key3961
        {
            get
            {
                return LanguageDic["Comm_Key3961"];
            }
        }
        static public ComponentResourceKey Comm_Key3962
        {
            get
            {
                return LanguageDic["Comm_Key3962"];
            }
        }
        static public ComponentResourceKey Comm_Key3963
        {
            get
            {
                return LanguageDic["Comm_Key3963"];
            }
        }
        /// <summary>
        /// Comm_Key3964 returns whatever key object the table holds at the time of the read. A
        /// caller that stored an earlier result keeps that earlier object. Code that must follow
        /// later changes to the table reads the property again rather than reusing a saved key.
        /// </summary>
        static public ComponentResourceKey Comm_Key3964
        {
            get
            {
                return LanguageDic["Comm_Key3964"];
            }
        }
        static public ComponentResourceKey Comm_Key3965
        {
            get
            {
                return LanguageDic["Comm_Key3965"];
            }
        }
        static public ComponentResourceKey Comm_Key3966
        {
            get
            {
                return LanguageDic["Comm_Key3966"];
            }
        }
        static public ComponentResourceKey Comm_Key3967
        {
            get
            {
                return LanguageDic["Comm_Key3967"];
            }
        }
        static public ComponentResourceKey Comm_Key3968
        {
            get
            {
                return LanguageDic["Comm_Key3968"];
            }
        }
        static public ComponentResourceKey Comm_Key3969
        {
            get
            {
                return LanguageDic["Comm_Key3969"];
            }
        }
        static public ComponentResourceKey Comm_Key3970
        {
            get
            {
                return LanguageDic["Comm_Key3970"];
            }
        }
        static public ComponentResourceKey Comm_Key3971
        {
            get
            {
                return LanguageDic["Comm_Key3971"];
            }
        }
        static public ComponentResourceKey Comm_Key3972
        {
            get
            {
                return LanguageDic["Comm_Key3972"];
            }
        }
        /// <summary>
        /// Trace for a missing entry: reading Comm_Key3973 when the table lacks "Comm_Key3973"
        /// calls LanguageDic's indexer with no handler around it. The outcome, whether an exception
        /// or some default value, is decided entirely by that table.
        /// </summary>
        static public ComponentResourceKey Comm_Key3973
        {
            get
            {
                return LanguageDic["Comm_Key3973"];
            }
        }
        static public ComponentResourceKey Comm_Key3974
        {
            get
            {
                return LanguageDic["Comm_Key3974"];
            }
        }
        static public ComponentResourceKey Comm_Key3975
        {
            get
            {
                return LanguageDic["Comm_Key3975"];
            }
        }
        static public ComponentResourceKey Comm_Key3976
        {
            get
            {
                return LanguageDic["Comm_Key3976"];
            }
        }
        static public ComponentResourceKey Comm_Key3977
        {
            get
            {
                return LanguageDic["Comm_Key3977"];
            }
        }
        static public ComponentResourceKey Comm_Key3978
        {
            get
            {
                return LanguageDic["Comm_Key3978"];
            }
        }
        static public ComponentResourceKey Comm_Key3979
        {
            get
            {
                return LanguageDic["Comm_Key3979"];
            }
        }
        static public ComponentResourceKey Comm_Key3980
        {
            get
            {
                return LanguageDic["Comm_Key3980"];
            }
        }
        static public ComponentResourceKey Comm_Key3981
        {
            get
            {
                return LanguageDic["Comm_Key3981"];
            }
        }
        static public ComponentResourceKey Comm_Key3982
        {
            get
            {
                return LanguageDic["Comm_Key3982"];
            }
        }
        static public ComponentResourceKey Comm_Key3983
        {
            get
            {
                return LanguageDic["Comm_Key3983"];
            }
        }
        static public ComponentResourceKey Comm_Key3984
        {
            get
            {
                return LanguageDic["Comm_Key3984"];
            }
        }
        static public ComponentResourceKey Comm_Key3985
        {
            get
            {
                return LanguageDic["Comm_Key3985"];
            }
        }
        static public ComponentResourceKey Comm_Key3986
        {
            get
            {
                return LanguageDic["Comm_Key3986"];
            }
        }
        static public ComponentResourceKey Comm_Key3987
        {
            get
            {
                return LanguageDic["Comm_Key3987"];
            }
        }
        static public ComponentResourceKey Comm_Key3988
        {
            get
            {
                return LanguageDic["Comm_Key3988"];
            }
        }
        /// <summary>
        /// The getter has no side effects of its own and returns one key per read. Evaluating
        /// Comm_Key3989 in a watch window or a log statement leaves every later result of this
        /// class unchanged.
        /// </summary>
        static public ComponentResourceKey Comm_Key3989
        {
            get
            {
                return LanguageDic["Comm_Key3989"];
            }
        }
        static public ComponentResourceKey Comm_Key3990
        {
            get
            {
                return LanguageDic["Comm_Key3990"];
            }
        }
        static public ComponentResourceKey Comm_Key3991
        {
            get
            {
                return LanguageDic["Comm_Key3991"];
            }
        }
        static public ComponentResourceKey Comm_Key3992
        {
            get
            {
                return LanguageDic["Comm_Key3992"];
            }
        }
        static public ComponentResourceKey Comm_Key3993
        {
            get
            {
                return LanguageDic["Comm_Key3993"];
            }
        }
        static public ComponentResourceKey Comm_Key3994
        {
            get
            {
                return LanguageDic["Comm_Key3994"];
            }
        }
        static public ComponentResourceKey Comm_Key3995
        {
            get
            {
                return LanguageDic["Comm_Key3995"];
            }
        }
        static public ComponentResourceKey Comm_Key3996
        {
            get
            {
                return LanguageDic["Comm_Key3996"];
            }
        }
        static public ComponentResourceKey Comm_Key3997
        {
            get
            {
                return LanguageDic["Comm_Key3997"];
            }
        }
        static public ComponentResourceKey Comm_Key3998
        {
            get
            {
                return LanguageDic["Comm_Key3998"];
            }
        }
        static public ComponentResourceKey Comm_Key3999
        {
            get
            {
                return LanguageDic["Comm_Key3999"];
            }
        }
        /// <summary>
        /// The sequence passes from 3999 to 4000 without any change in form. The literal for
        /// Comm_Key4000 is simply "Comm_Key4000", with no padding or width rule, and the table name
        /// must match that text exactly.
        /// </summary>
        static public ComponentResourceKey Comm_Key4000
        {
            get
            {
                return LanguageDic["Comm_Key4000"];
            }
        }
        static public ComponentResourceKey Comm_Key4001
        {
            get
            {
                return LanguageDic["Comm_Key4001"];
            }
        }
        static public ComponentResourceKey Comm_Key4002
        {
            get
            {
                return LanguageDic["Comm_Key4002"];
            }
        }
        static public ComponentResourceKey Comm_Key4003
        {
            get
            {
                return LanguageDic["Comm_Key4003"];
            }
        }
        static public ComponentResourceKey Comm_Key4004
        {
            get
            {
                return LanguageDic["Comm_Key4004"];
            }
        }
        static public ComponentResourceKey Comm_Key4005
        {
            get
            {
                return LanguageDic["Comm_Key4005"];
            }
        }
        static public ComponentResourceKey Comm_Key4006
        {
            get
            {
                return LanguageDic["Comm_Key4006"];
            }
        }
        static public ComponentResourceKey Comm_Key4007
        {
            get
            {
                return LanguageDic["Comm_Key4007"];
            }
        }
        /// <summary>
        /// These are properties rather than initialized fields, so loading CommKey does no lookup
        /// for this range. The entry for Comm_Key4008 is first read from LanguageDic only when this
        /// property is first accessed.
        /// </summary>
        static public ComponentResourceKey Comm_Key4008
        {
            get
            {
                return LanguageDic["Comm_Key4008"];
            }
        }
        static public ComponentResourceKey Comm_Key4009
        {
            get
            {
                return LanguageDic["Comm_Key4009"];
            }
        }
        static public ComponentResourceKey Comm_Key4010
        {
            get
            {
                return LanguageDic["Comm_Key4010"];
            }
        }
        static public ComponentResourceKey Comm_Key4011
        {
            get
            {
                return LanguageDic["Comm_Key4011"];
            }
        }
        static public ComponentResourceKey Comm_Key4012
        {
            get
            {
                return LanguageDic["Comm_Key4012"];
            }
        }
        static public ComponentResourceKey Comm_Key4013
        {
            get
            {
                return LanguageDic["Comm_Key4013"];
            }
        }
        static public ComponentResourceKey Comm_Key4014
        {
            get
            {
                return LanguageDic["Comm_Key4014"];
            }
        }
        static public ComponentResourceKey Comm_Key4015
        {
            get
            {
                return LanguageDic["Comm_Key4015"];
            }
        }
        /// <summary>
        /// A result of Comm_Key4016 can be compared with a key obtained elsewhere using Equals.
        /// ComponentResourceKey equality depends on its type and resource id, not on which property
        /// returned the object.
        /// </summary>
        static public ComponentResourceKey Comm_Key4016
        {
            get
            {
                return LanguageDic["Comm_Key4016"];
            }
        }
        static public ComponentResourceKey Comm_Key4017
        {
            get
            {
                return LanguageDic["Comm_Key4017"];
            }
        }
        static public ComponentResourceKey Comm_Key4018
        {
            get
            {
                return LanguageDic["Comm_Key4018"];
            }
        }
        static public ComponentResourceKey Comm_Key4019
        {
            get
            {
                return LanguageDic["Comm_Key4019"];
            }
        }

        /// <summary>
        /// Through x:Static, markup receives the key once, at load. Handing Comm_Key4020 to
        /// DynamicResource rather than StaticResource makes WPF look the resource up again when the
        /// resource dictionaries in scope change.
        /// </summary>
        static public ComponentResourceKey Comm_Key4020
        {
            get
            {
                return LanguageDic["Comm_Key4020"];
            }
        }
        static public ComponentResourceKey Comm_Key4021
        {
            get
            {
                return LanguageDic["Comm_Key4021"];
            }
        }
        static public ComponentResourceKey Comm_Key4022
        {
            get
            {
                return LanguageDic["Comm_Key4022"];
            }
        }
        static public ComponentResourceKey Comm_Key4023
        {
            get
            {
                return LanguageDic["Comm_Key4023"];
            }
        }
        static public ComponentResourceKey Comm_Key4024
        {
            get
            {
                return LanguageDic["Comm_Key4024"];
            }
        }
        static public ComponentResourceKey Comm_Key4025
        {
            get
            {
                return LanguageDic["Comm_Key4025"];
            }
        }
        static public ComponentResourceKey Comm_Key4026
        {
            get
            {
                return LanguageDic["Comm_Key4026"];
            }
        }
        static public ComponentResourceKey Comm_Key4027
        {
            get
            {
                return LanguageDic["Comm_Key4027"];
            }
        }
        /// <summary>
        /// From code, the key returned by Comm_Key4028 can be passed to
        /// FrameworkElement.FindResource or TryFindResource. The first throws when no resource is
        /// stored under the key; the second returns null. A non-null key from this property does
        /// not prove that a resource exists for it.
        /// </summary>
        static public ComponentResourceKey Comm_Key4028
        {
            get
            {
                return LanguageDic["Comm_Key4028"];
            }
        }
        static public ComponentResourceKey Comm_Key4029
        {
            get
            {
                return LanguageDic["Comm_Key4029"];
            }
        }
        static public ComponentResourceKey Comm_Key4030
        {
            get
            {
                return LanguageDic["Comm_Key4030"];
            }
        }
        static public ComponentResourceKey Comm_Key4031
        {
            get
            {
                return LanguageDic["Comm_Key4031"];
            }
        }
        static public ComponentResourceKey Comm_Key4032
        {
            get
            {
                return LanguageDic["Comm_Key4032"];
            }
        }
        static public ComponentResourceKey Comm_Key4033
        {
            get
            {
                return LanguageDic["Comm_Key4033"];
            }
        }
        static public ComponentResourceKey Comm_Key4034
        {
            get
            {
                return LanguageDic["Comm_Key4034"];
            }
        }
        static public ComponentResourceKey Comm_Key4035
        {
            get
            {
                return LanguageDic["Comm_Key4035"];
            }
        }
        static public ComponentResourceKey Comm_Key4036
        {
            get
            {
                return LanguageDic["Comm_Key4036"];
            }
        }

        /// <summary>
        /// The key only names a resource; the object it resolves to depends on the resource
        /// dictionaries in scope where the lookup happens. The same Comm_Key4037 can resolve
        /// differently under two elements that carry different resources.
        /// </summary>
        static public ComponentResourceKey Comm_Key4037
        {
            get
            {
                return LanguageDic["Comm_Key4037"];
            }
        }
        static public ComponentResourceKey Comm_Key4038
        {
            get
            {
                return LanguageDic["Comm_Key4038"];
            }
        }
        static public ComponentResourceKey Comm_Key4039
        {
            get
            {
                return LanguageDic["Comm_Key4039"];
            }
        }
        static public ComponentResourceKey Comm_Key4040
        {
            get
            {
                return LanguageDic["Comm_Key4040"];
            }
        }
        static public ComponentResourceKey Comm_Key4041
        {
            get
            {
                return LanguageDic["Comm_Key4041"];
            }
        }
        /// <summary>
        /// Comm_Key4042 closes the range. A further entry would take the same shape: a property
        /// Comm_Key4043 whose getter reads "Comm_Key4043". It would only work once LanguageDic
        /// holds an entry with that exact name.
        /// </summary>
        static public ComponentResourceKey Comm_Key4042
        {
            get
            {
                return LanguageDic["Comm_Key4042"];
            }
        }
    }
}
