/*
 * Exposes 224 static read-only properties, Comm_Key2923 through Comm_Key3146, with no gap in the
 * numbering. Each one returns the ComponentResourceKey that the shared LanguageDic holds under a
 * string identical to the property's own name. Every getter looks the value up again on each read
 * and keeps no copy, so what a caller gets depends only on what LanguageDic holds at that moment.
 * LanguageDic must already contain an entry for each of these strings before any property is read.
 * Because no getter depends on another, the properties can then be read in any order.
 */
using System.Windows.Markup;
using System.Windows;
using Selnetix.Comm;
using System.Collections.Generic;

namespace Selnetix.Language
{
    public static partial class CommKey
    {
        //Language Key

        public static ComponentResourceKey Comm_Key2923
        {
            // Reads LanguageDic with the literal "Comm_Key2923" on every call. Nothing is cached,
            // so if that entry is replaced later, the next read returns the new
            // ComponentResourceKey rather than the earlier one.
            get { return LanguageDic["Comm_Key2923"]; }
        }

        /// <summary>
        /// The string given to the indexer must stay equal, character for character, to the
        /// property name. The compiler never compares the two, so editing only one of them makes
        /// this property fetch another key's entry or a string LanguageDic does not hold.
        /// </summary>
        public static ComponentResourceKey Comm_Key2924
        {
            // If LanguageDic has no "Comm_Key2924" entry, the getter adds no handling of its own.
            // Whatever the indexer does for an absent string reaches the caller unchanged.
            get { return LanguageDic["Comm_Key2924"]; }
        }

        public static ComponentResourceKey Comm_Key2925
        {
            get { return LanguageDic["Comm_Key2925"]; }
        }

        public static ComponentResourceKey Comm_Key2926
        {
            // The result is a resource key object, not display text. WPF treats two
            // ComponentResourceKey values as equal when their TypeInTargetAssembly and ResourceId
            // match, and it uses that comparison when it searches a ResourceDictionary for the key
            // returned here.
            get { return LanguageDic["Comm_Key2926"]; }
        }

        public static ComponentResourceKey Comm_Key2927
        {
            get { return LanguageDic["Comm_Key2927"]; }
        }

        /// <summary>
        /// No setter exists. Code can change what Comm_Key2928 returns only by changing the
        /// LanguageDic entry stored under "Comm_Key2928".
        /// </summary>
        public static ComponentResourceKey Comm_Key2928
        {
            get { return LanguageDic["Comm_Key2928"]; }
        }

        public static ComponentResourceKey Comm_Key2929
        {
            get { return LanguageDic["Comm_Key2929"]; }
        }

        public static ComponentResourceKey Comm_Key2930
        {
            // When XAML names this property through an x:Static reference, the getter runs while
            // that markup is being loaded. The "Comm_Key2930" entry therefore has to be in
            // LanguageDic before such markup is parsed, not merely before it is shown.
            get { return LanguageDic["Comm_Key2930"]; }
        }

        public static ComponentResourceKey Comm_Key2931
        {
            get { return LanguageDic["Comm_Key2931"]; }
        }

        public static ComponentResourceKey Comm_Key2932
        {
            get { return LanguageDic["Comm_Key2932"]; }
        }

        public static ComponentResourceKey Comm_Key2933
        {
            // If the entry under "Comm_Key2933" holds null, the getter returns null as is, because
            // it performs no check on the value it fetched.
            get { return LanguageDic["Comm_Key2933"]; }
        }

        public static ComponentResourceKey Comm_Key2934
        {
            get { return LanguageDic["Comm_Key2934"]; }
        }

        public static ComponentResourceKey Comm_Key2935
        {
            get { return LanguageDic["Comm_Key2935"]; }
        }

        public static ComponentResourceKey Comm_Key2936
        {
            get { return LanguageDic["Comm_Key2936"]; }
        }

        public static ComponentResourceKey Comm_Key2937
        {
            get { return LanguageDic["Comm_Key2937"]; }
        }

        public static ComponentResourceKey Comm_Key2938
        {
            get { return LanguageDic["Comm_Key2938"]; }
        }

        public static ComponentResourceKey Comm_Key2939
        {
            get { return LanguageDic["Comm_Key2939"]; }
        }

        public static ComponentResourceKey Comm_Key2940
        {
            // The number in the name has no arithmetic meaning here. For example, Comm_Key2940
            // asks LanguageDic for the text "Comm_Key2940", not for item 2940 or for the 18th key
            // of this block.
            get { return LanguageDic["Comm_Key2940"]; }
        }

        public static ComponentResourceKey Comm_Key2941
        {
            get { return LanguageDic["Comm_Key2941"]; }
        }

        public static ComponentResourceKey Comm_Key2942
        {
            get { return LanguageDic["Comm_Key2942"]; }
        }

        public static ComponentResourceKey Comm_Key2943
        {
            get { return LanguageDic["Comm_Key2943"]; }
        }

        public static ComponentResourceKey Comm_Key2944
        {
            get { return LanguageDic["Comm_Key2944"]; }
        }

        public static ComponentResourceKey Comm_Key2945
        {
            get { return LanguageDic["Comm_Key2945"]; }
        }

        public static ComponentResourceKey Comm_Key2946
        {
            get { return LanguageDic["Comm_Key2946"]; }
        }

        public static ComponentResourceKey Comm_Key2947
        {
            get { return LanguageDic["Comm_Key2947"]; }
        }

        public static ComponentResourceKey Comm_Key2948
        {
            get { return LanguageDic["Comm_Key2948"]; }
        }

        public static ComponentResourceKey Comm_Key2949
        {
            get { return LanguageDic["Comm_Key2949"]; }
        }

        public static ComponentResourceKey Comm_Key2950
        {
            // Being static, the property belongs to the type rather than to any instance. Every
            // caller in the process that reads Comm_Key2950 reaches the same LanguageDic entry.
            get { return LanguageDic["Comm_Key2950"]; }
        }

        public static ComponentResourceKey Comm_Key2951
        {
            get { return LanguageDic["Comm_Key2951"]; }
        }

        public static ComponentResourceKey Comm_Key2952
        {
            get { return LanguageDic["Comm_Key2952"]; }
        }

        public static ComponentResourceKey Comm_Key2953
        {
            get { return LanguageDic["Comm_Key2953"]; }
        }

        public static ComponentResourceKey Comm_Key2954
        {
            get { return LanguageDic["Comm_Key2954"]; }
        }

        public static ComponentResourceKey Comm_Key2955
        {
            get { return LanguageDic["Comm_Key2955"]; }
        }

        public static ComponentResourceKey Comm_Key2956
        {
            get { return LanguageDic["Comm_Key2956"]; }
        }

        public static ComponentResourceKey Comm_Key2957
        {
            get { return LanguageDic["Comm_Key2957"]; }
        }

        public static ComponentResourceKey Comm_Key2958
        {
            get { return LanguageDic["Comm_Key2958"]; }
        }

        public static ComponentResourceKey Comm_Key2959
        {
            get { return LanguageDic["Comm_Key2959"]; }
        }

        public static ComponentResourceKey Comm_Key2960
        {
            // Each read costs one LanguageDic lookup. A caller that reads Comm_Key2960 repeatedly
            // inside a loop repeats that lookup on every pass, since the getter stores nothing
            // between calls.
            get { return LanguageDic["Comm_Key2960"]; }
        }

        public static ComponentResourceKey Comm_Key2961
        {
            get { return LanguageDic["Comm_Key2961"]; }
        }

        public static ComponentResourceKey Comm_Key2962
        {
            get { return LanguageDic["Comm_Key2962"]; }
        }

        public static ComponentResourceKey Comm_Key2963
        {
            get { return LanguageDic["Comm_Key2963"]; }
        }

        public static ComponentResourceKey Comm_Key2964
        {
            get { return LanguageDic["Comm_Key2964"]; }
        }

        public static ComponentResourceKey Comm_Key2965
        {
            get { return LanguageDic["Comm_Key2965"]; }
        }

        public static ComponentResourceKey Comm_Key2966
        {
            get { return LanguageDic["Comm_Key2966"]; }
        }

        public static ComponentResourceKey Comm_Key2967
        {
            get { return LanguageDic["Comm_Key2967"]; }
        }

        public static ComponentResourceKey Comm_Key2968
        {
            get { return LanguageDic["Comm_Key2968"]; }
        }

        public static ComponentResourceKey Comm_Key2969
        {
            get { return LanguageDic["Comm_Key2969"]; }
        }

        public static ComponentResourceKey Comm_Key2970
        {
            // The getter raises no change notification. A binding or resource reference that has
            // already read Comm_Key2970 does not learn of a later replacement of the
            // "Comm_Key2970" entry through this property.
            get { return LanguageDic["Comm_Key2970"]; }
        }

        public static ComponentResourceKey Comm_Key2971
        {
            get { return LanguageDic["Comm_Key2971"]; }
        }

        public static ComponentResourceKey Comm_Key2972
        {
            get { return LanguageDic["Comm_Key2972"]; }
        }

        public static ComponentResourceKey Comm_Key2973
        {
            get { return LanguageDic["Comm_Key2973"]; }
        }

        public static ComponentResourceKey Comm_Key2974
        {
            get { return LanguageDic["Comm_Key2974"]; }
        }

        public static ComponentResourceKey Comm_Key2975
        {
            get { return LanguageDic["Comm_Key2975"]; }
        }

        public static ComponentResourceKey Comm_Key2976
        {
            get { return LanguageDic["Comm_Key2976"]; }
        }

        public static ComponentResourceKey Comm_Key2977
        {
            get { return LanguageDic["Comm_Key2977"]; }
        }

        public static ComponentResourceKey Comm_Key2978
        {
            get { return LanguageDic["Comm_Key2978"]; }
        }

        public static ComponentResourceKey Comm_Key2979
        {
            get { return LanguageDic["Comm_Key2979"]; }
        }

        public static ComponentResourceKey Comm_Key2980
        {
            // Renaming this property without also changing its string keeps the old lookup. For
            // example, Comm_Key2980 renamed to Comm_Key2981 would still read "Comm_Key2980", and
            // two properties would then share one entry.
            get { return LanguageDic["Comm_Key2980"]; }
        }

        public static ComponentResourceKey Comm_Key2981
        {
            get { return LanguageDic["Comm_Key2981"]; }
        }

        public static ComponentResourceKey Comm_Key2982
        {
            get { return LanguageDic["Comm_Key2982"]; }
        }

        public static ComponentResourceKey Comm_Key2983
        {
            get { return LanguageDic["Comm_Key2983"]; }
        }

        public static ComponentResourceKey Comm_Key2984
        {
            get { return LanguageDic["Comm_Key2984"]; }
        }

        public static ComponentResourceKey Comm_Key2985
        {
            get { return LanguageDic["Comm_Key2985"]; }
        }

        public static ComponentResourceKey Comm_Key2986
        {
            get { return LanguageDic["Comm_Key2986"]; }
        }

        public static ComponentResourceKey Comm_Key2987
        {
            get { return LanguageDic["Comm_Key2987"]; }
        }

        public static ComponentResourceKey Comm_Key2988
        {
            get { return LanguageDic["Comm_Key2988"]; }
        }

        public static ComponentResourceKey Comm_Key2989
        {
            get { return LanguageDic["Comm_Key2989"]; }
        }

        public static ComponentResourceKey Comm_Key2990
        {
            // Like every getter in this block, it passes a constant string. The same Comm_Key2990
            // read always targets the same LanguageDic entry, whatever code calls it.
            get { return LanguageDic["Comm_Key2990"]; }
        }

        public static ComponentResourceKey Comm_Key2991
        {
            get { return LanguageDic["Comm_Key2991"]; }
        }

        public static ComponentResourceKey Comm_Key2992
        {
            get { return LanguageDic["Comm_Key2992"]; }
        }

        public static ComponentResourceKey Comm_Key2993
        {
            get { return LanguageDic["Comm_Key2993"]; }
        }

        public static ComponentResourceKey Comm_Key2994
        {
            get { return LanguageDic["Comm_Key2994"]; }
        }

        public static ComponentResourceKey Comm_Key2995
        {
            get { return LanguageDic["Comm_Key2995"]; }
        }

        public static ComponentResourceKey Comm_Key2996
        {
            get { return LanguageDic["Comm_Key2996"]; }
        }

        public static ComponentResourceKey Comm_Key2997
        {
            get { return LanguageDic["Comm_Key2997"]; }
        }

        public static ComponentResourceKey Comm_Key2998
        {
            get { return LanguageDic["Comm_Key2998"]; }
        }

        public static ComponentResourceKey Comm_Key2999
        {
            get { return LanguageDic["Comm_Key2999"]; }
        }

        public static ComponentResourceKey Comm_Key3000
        {
            // Comm_Key3000 is looked up as the text "Comm_Key3000". Reaching four digits does not
            // change the pattern: there is no padding or formatting step, so the string must be
            // written out exactly as the number appears in the name.
            get { return LanguageDic["Comm_Key3000"]; }
        }

        public static ComponentResourceKey Comm_Key3001
        {
            get { return LanguageDic["Comm_Key3001"]; }
        }

        public static ComponentResourceKey Comm_Key3002
        {
            get { return LanguageDic["Comm_Key3002"]; }
        }

        public static ComponentResourceKey Comm_Key3003
        {
            get { return LanguageDic["Comm_Key3003"]; }
        }

        public static ComponentResourceKey Comm_Key3004
        {
            get { return LanguageDic["Comm_Key3004"]; }
        }

        public static ComponentResourceKey Comm_Key3005
        {
            get { return LanguageDic["Comm_Key3005"]; }
        }

        public static ComponentResourceKey Comm_Key3006
        {
            get { return LanguageDic["Comm_Key3006"]; }
        }

        public static ComponentResourceKey Comm_Key3007
        {
            get { return LanguageDic["Comm_Key3007"]; }
        }

        public static ComponentResourceKey Comm_Key3008
        {
            get { return LanguageDic["Comm_Key3008"]; }
        }

        public static ComponentResourceKey Comm_Key3009
        {
            get { return LanguageDic["Comm_Key3009"]; }
        }

        public static ComponentResourceKey Comm_Key3010
        {
            // Removing this property does not remove the "Comm_Key3010" entry from LanguageDic.
            // Removing the entry while the property stays leaves a getter that looks up a string
            // with nothing behind it.
            get { return LanguageDic["Comm_Key3010"]; }
        }

        public static ComponentResourceKey Comm_Key3011
        {
            get { return LanguageDic["Comm_Key3011"]; }
        }

        public static ComponentResourceKey Comm_Key3012
        {
            get { return LanguageDic["Comm_Key3012"]; }
        }

        public static ComponentResourceKey Comm_Key3013
        {
            get { return LanguageDic["Comm_Key3013"]; }
        }

        public static ComponentResourceKey Comm_Key3014
        {
            get { return LanguageDic["Comm_Key3014"]; }
        }

        public static ComponentResourceKey Comm_Key3015
        {
            get { return LanguageDic["Comm_Key3015"]; }
        }

        public static ComponentResourceKey Comm_Key3016
        {
            get { return LanguageDic["Comm_Key3016"]; }
        }

        public static ComponentResourceKey Comm_Key3017
        {
            get { return LanguageDic["Comm_Key3017"]; }
        }

        public static ComponentResourceKey Comm_Key3018
        {
            get { return LanguageDic["Comm_Key3018"]; }
        }

        public static ComponentResourceKey Comm_Key3019
        {
            get { return LanguageDic["Comm_Key3019"]; }
        }

        public static ComponentResourceKey Comm_Key3020
        {
            // The getter's return type fixes what LanguageDic must yield for "Comm_Key3020": a
            // ComponentResourceKey, or a value the compiler accepts as one. An entry of any other
            // kind cannot be returned through this property.
            get { return LanguageDic["Comm_Key3020"]; }
        }

        public static ComponentResourceKey Comm_Key3021
        {
            get { return LanguageDic["Comm_Key3021"]; }
        }

        public static ComponentResourceKey Comm_Key3022
        {
            get { return LanguageDic["Comm_Key3022"]; }
        }

        public static ComponentResourceKey Comm_Key3023
        {
            get { return LanguageDic["Comm_Key3023"]; }
        }

        public static ComponentResourceKey Comm_Key3024
        {
            get { return LanguageDic["Comm_Key3024"]; }
        }

        public static ComponentResourceKey Comm_Key3025
        {
            get { return LanguageDic["Comm_Key3025"]; }
        }

        public static ComponentResourceKey Comm_Key3026
        {
            get { return LanguageDic["Comm_Key3026"]; }
        }

        public static ComponentResourceKey Comm_Key3027
        {
            get { return LanguageDic["Comm_Key3027"]; }
        }

        public static ComponentResourceKey Comm_Key3028
        {
            get { return LanguageDic["Comm_Key3028"]; }
        }

        public static ComponentResourceKey Comm_Key3029
        {
            get { return LanguageDic["Comm_Key3029"]; }
        }

        public static ComponentResourceKey Comm_Key3030
        {
            // A property reference written in C#, such as CommKey.Comm_Key3030, is checked by the
            // compiler for spelling. The string inside the getter is not, so the literal is the
            // one place where a typo goes unnoticed until run time.
            get { return LanguageDic["Comm_Key3030"]; }
        }

        public static ComponentResourceKey Comm_Key3031
        {
            get { return LanguageDic["Comm_Key3031"]; }
        }

        public static ComponentResourceKey Comm_Key3032
        {
            get { return LanguageDic["Comm_Key3032"]; }
        }

        public static ComponentResourceKey Comm_Key3033
        {
            get { return LanguageDic["Comm_Key3033"]; }
        }

        public static ComponentResourceKey Comm_Key3034
        {
            get { return LanguageDic["Comm_Key3034"]; }
        }

        public static ComponentResourceKey Comm_Key3035
        {
            get { return LanguageDic["Comm_Key3035"]; }
        }

        public static ComponentResourceKey Comm_Key3036
        {
            get { return LanguageDic["Comm_Key3036"]; }
        }

        public static ComponentResourceKey Comm_Key3037
        {
            get { return LanguageDic["Comm_Key3037"]; }
        }

        public static ComponentResourceKey Comm_Key3038
        {
            get { return LanguageDic["Comm_Key3038"]; }
        }

        public static ComponentResourceKey Comm_Key3039
        {
            get { return LanguageDic["Comm_Key3039"]; }
        }

        public static ComponentResourceKey Comm_Key3040
        {
            // Reads of Comm_Key3040 and its neighbours are independent. Reading one neither fills
            // nor changes the entry any other property returns.
            get { return LanguageDic["Comm_Key3040"]; }
        }

        public static ComponentResourceKey Comm_Key3041
        {
            get { return LanguageDic["Comm_Key3041"]; }
        }

        public static ComponentResourceKey Comm_Key3042
        {
            get { return LanguageDic["Comm_Key3042"]; }
        }

        public static ComponentResourceKey Comm_Key3043
        {
            get { return LanguageDic["Comm_Key3043"]; }
        }

        public static ComponentResourceKey Comm_Key3044
        {
            get { return LanguageDic["Comm_Key3044"]; }
        }

        public static ComponentResourceKey Comm_Key3045
        {
            get { return LanguageDic["Comm_Key3045"]; }
        }

        public static ComponentResourceKey Comm_Key3046
        {
            get { return LanguageDic["Comm_Key3046"]; }
        }

        public static ComponentResourceKey Comm_Key3047
        {
            get { return LanguageDic["Comm_Key3047"]; }
        }

        public static ComponentResourceKey Comm_Key3048
        {
            get { return LanguageDic["Comm_Key3048"]; }
        }

        public static ComponentResourceKey Comm_Key3049
        {
            get { return LanguageDic["Comm_Key3049"]; }
        }

        public static ComponentResourceKey Comm_Key3050
        {
            // The pattern stays fixed across the block: one literal in, one stored
            // ComponentResourceKey out. Any special handling for a single key would have to live
            // in LanguageDic's contents, since this getter offers no hook.
            get { return LanguageDic["Comm_Key3050"]; }
        }

        public static ComponentResourceKey Comm_Key3051
        {
            get { return LanguageDic["Comm_Key3051"]; }
        }

        public static ComponentResourceKey Comm_Key3052
        {
            get { return LanguageDic["Comm_Key3052"]; }
        }

        public static ComponentResourceKey Comm_Key3053
        {
            get { return LanguageDic["Comm_Key3053"]; }
        }

        public static ComponentResourceKey Comm_Key3054
        {
            get { return LanguageDic["Comm_Key3054"]; }
        }

        public static ComponentResourceKey Comm_Key3055
        {
            get { return LanguageDic["Comm_Key3055"]; }
        }

        public static ComponentResourceKey Comm_Key3056
        {
            get { return LanguageDic["Comm_Key3056"]; }
        }

        public static ComponentResourceKey Comm_Key3057
        {
            get { return LanguageDic["Comm_Key3057"]; }
        }

        public static ComponentResourceKey Comm_Key3058
        {
            get { return LanguageDic["Comm_Key3058"]; }
        }

        public static ComponentResourceKey Comm_Key3059
        {
            get { return LanguageDic["Comm_Key3059"]; }
        }

        public static ComponentResourceKey Comm_Key3060
        {
            // When LanguageDic is filled again with a different set of keys, Comm_Key3060 reflects
            // the new entry on its next read. No restart of this class is needed, because no
            // static field here holds the earlier value.
            get { return LanguageDic["Comm_Key3060"]; }
        }

        public static ComponentResourceKey Comm_Key3061
        {
            get { return LanguageDic["Comm_Key3061"]; }
        }

        public static ComponentResourceKey Comm_Key3062
        {
            get { return LanguageDic["Comm_Key3062"]; }
        }

        public static ComponentResourceKey Comm_Key3063
        {
            get { return LanguageDic["Comm_Key3063"]; }
        }

        public static ComponentResourceKey Comm_Key3064
        {
            get { return LanguageDic["Comm_Key3064"]; }
        }

        public static ComponentResourceKey Comm_Key3065
        {
            get { return LanguageDic["Comm_Key3065"]; }
        }

        public static ComponentResourceKey Comm_Key3066
        {
            get { return LanguageDic["Comm_Key3066"]; }
        }

        public static ComponentResourceKey Comm_Key3067
        {
            get { return LanguageDic["Comm_Key3067"]; }
        }

        public static ComponentResourceKey Comm_Key3068
        {
            get { return LanguageDic["Comm_Key3068"]; }
        }

        public static ComponentResourceKey Comm_Key3069
        {
            get { return LanguageDic["Comm_Key3069"]; }
        }

        public static ComponentResourceKey Comm_Key3070
        {
            // Two properties whose strings are equal return the same entry. When adding a key, its
            // string must not already be used by another CommKey property, or the two cannot be
            // told apart.
            get { return LanguageDic["Comm_Key3070"]; }
        }

        public static ComponentResourceKey Comm_Key3071
        {
            get { return LanguageDic["Comm_Key3071"]; }
        }

        public static ComponentResourceKey Comm_Key3072
        {
            get { return LanguageDic["Comm_Key3072"]; }
        }

        public static ComponentResourceKey Comm_Key3073
        {
            get { return LanguageDic["Comm_Key3073"]; }
        }

        public static ComponentResourceKey Comm_Key3074
        {
            get { return LanguageDic["Comm_Key3074"]; }
        }

        public static ComponentResourceKey Comm_Key3075
        {
            get { return LanguageDic["Comm_Key3075"]; }
        }

        public static ComponentResourceKey Comm_Key3076
        {
            get { return LanguageDic["Comm_Key3076"]; }
        }

        public static ComponentResourceKey Comm_Key3077
        {
            get { return LanguageDic["Comm_Key3077"]; }
        }

        public static ComponentResourceKey Comm_Key3078
        {
            get { return LanguageDic["Comm_Key3078"]; }
        }

        public static ComponentResourceKey Comm_Key3079
        {
            get { return LanguageDic["Comm_Key3079"]; }
        }

        public static ComponentResourceKey Comm_Key3080
        {
            // Only the string decides which entry Comm_Key3080 returns. Its position among the
            // properties and the order of declaration have no effect on the lookup.
            get { return LanguageDic["Comm_Key3080"]; }
        }

        public static ComponentResourceKey Comm_Key3081
        {
            get { return LanguageDic["Comm_Key3081"]; }
        }

        public static ComponentResourceKey Comm_Key3082
        {
            get { return LanguageDic["Comm_Key3082"]; }
        }

        public static ComponentResourceKey Comm_Key3083
        {
            get { return LanguageDic["Comm_Key3083"]; }
        }

        public static ComponentResourceKey Comm_Key3084
        {
            get { return LanguageDic["Comm_Key3084"]; }
        }

        public static ComponentResourceKey Comm_Key3085
        {
            get { return LanguageDic["Comm_Key3085"]; }
        }

        public static ComponentResourceKey Comm_Key3086
        {
            get { return LanguageDic["Comm_Key3086"]; }
        }

        public static ComponentResourceKey Comm_Key3087
        {
            get { return LanguageDic["Comm_Key3087"]; }
        }

        public static ComponentResourceKey Comm_Key3088
        {
            get { return LanguageDic["Comm_Key3088"]; }
        }

        public static ComponentResourceKey Comm_Key3089
        {
            get { return LanguageDic["Comm_Key3089"]; }
        }

        public static ComponentResourceKey Comm_Key3090
        {
            // If the entry under "Comm_Key3090" is set to the same key object used by another
            // entry, both properties return equal keys. Their resource lookups then resolve to the
            // same resource.
            get { return LanguageDic["Comm_Key3090"]; }
        }

        public static ComponentResourceKey Comm_Key3091
        {
            get { return LanguageDic["Comm_Key3091"]; }
        }

        public static ComponentResourceKey Comm_Key3092
        {
            get { return LanguageDic["Comm_Key3092"]; }
        }

        public static ComponentResourceKey Comm_Key3093
        {
            get { return LanguageDic["Comm_Key3093"]; }
        }

        public static ComponentResourceKey Comm_Key3094
        {
            get { return LanguageDic["Comm_Key3094"]; }
        }

        public static ComponentResourceKey Comm_Key3095
        {
            get { return LanguageDic["Comm_Key3095"]; }
        }

        public static ComponentResourceKey Comm_Key3096
        {
            get { return LanguageDic["Comm_Key3096"]; }
        }

        public static ComponentResourceKey Comm_Key3097
        {
            get { return LanguageDic["Comm_Key3097"]; }
        }

        public static ComponentResourceKey Comm_Key3098
        {
            get { return LanguageDic["Comm_Key3098"]; }
        }

        public static ComponentResourceKey Comm_Key3099
        {
            get { return LanguageDic["Comm_Key3099"]; }
        }

        public static ComponentResourceKey Comm_Key3100
        {
            // Comm_Key3100 is checked the same way as its neighbours: the suffix 3100 in the name
            // must match the suffix 3100 in the literal. A copied block left with an older string
            // would silently read that older key.
            get { return LanguageDic["Comm_Key3100"]; }
        }

        public static ComponentResourceKey Comm_Key3101
        {
            get { return LanguageDic["Comm_Key3101"]; }
        }

        public static ComponentResourceKey Comm_Key3102
        {
            get { return LanguageDic["Comm_Key3102"]; }
        }

        public static ComponentResourceKey Comm_Key3103
        {
            get { return LanguageDic["Comm_Key3103"]; }
        }

        public static ComponentResourceKey Comm_Key3104
        {
            get { return LanguageDic["Comm_Key3104"]; }
        }

        public static ComponentResourceKey Comm_Key3105
        {
            get { return LanguageDic["Comm_Key3105"]; }
        }

        public static ComponentResourceKey Comm_Key3106
        {
            get { return LanguageDic["Comm_Key3106"]; }
        }

        public static ComponentResourceKey Comm_Key3107
        {
            get { return LanguageDic["Comm_Key3107"]; }
        }

        public static ComponentResourceKey Comm_Key3108
        {
            get { return LanguageDic["Comm_Key3108"]; }
        }

        public static ComponentResourceKey Comm_Key3109
        {
            get { return LanguageDic["Comm_Key3109"]; }
        }

        public static ComponentResourceKey Comm_Key3110
        {
            get { return LanguageDic["Comm_Key3110"]; }
        }


        public static ComponentResourceKey Comm_Key3111
        {
            // Comm_Key3111 follows the same contract as the properties above it. Its entry,
            // "Comm_Key3111", must be present in LanguageDic before the first read.
            get { return LanguageDic["Comm_Key3111"]; }
        }

        public static ComponentResourceKey Comm_Key3112
        {
            get { return LanguageDic["Comm_Key3112"]; }
        }

        public static ComponentResourceKey Comm_Key3113
        {
            get { return LanguageDic["Comm_Key3113"]; }
        }

        public static ComponentResourceKey Comm_Key3114
        {
            get { return LanguageDic["Comm_Key3114"]; }
        }

        public static ComponentResourceKey Comm_Key3115
        {
            get { return LanguageDic["Comm_Key3115"]; }
        }

        public static ComponentResourceKey Comm_Key3116
        {
            get { return LanguageDic["Comm_Key3116"]; }
        }

        public static ComponentResourceKey Comm_Key3117
        {
            get { return LanguageDic["Comm_Key3117"]; }
        }

        public static ComponentResourceKey Comm_Key3118
        {
            get { return LanguageDic["Comm_Key3118"]; }
        }

        public static ComponentResourceKey Comm_Key3119
        {
            get { return LanguageDic["Comm_Key3119"]; }
        }

        public static ComponentResourceKey Comm_Key3120
        {
            // The getter evaluates its lookup each time rather than once at type initialization.
            // Reading Comm_Key3120 before LanguageDic is ready fails only that read and does not
            // fix a stale value into the property.
            get { return LanguageDic["Comm_Key3120"]; }
        }

        public static ComponentResourceKey Comm_Key3121
        {
            get { return LanguageDic["Comm_Key3121"]; }
        }

        public static ComponentResourceKey Comm_Key3122
        {
            get { return LanguageDic["Comm_Key3122"]; }
        }

        public static ComponentResourceKey Comm_Key3123
        {
            get { return LanguageDic["Comm_Key3123"]; }
        }

        public static ComponentResourceKey Comm_Key3124
        {
            get { return LanguageDic["Comm_Key3124"]; }
        }

        public static ComponentResourceKey Comm_Key3125
        {
            get { return LanguageDic["Comm_Key3125"]; }
        }

        public static ComponentResourceKey Comm_Key3126
        {
            get { return LanguageDic["Comm_Key3126"]; }
        }

        public static ComponentResourceKey Comm_Key3127
        {
            get { return LanguageDic["Comm_Key3127"]; }
        }

        public static ComponentResourceKey Comm_Key3128
        {
            get { return LanguageDic["Comm_Key3128"]; }
        }

        public static ComponentResourceKey Comm_Key3129
        {
            get { return LanguageDic["Comm_Key3129"]; }
        }

        public static ComponentResourceKey Comm_Key3130
        {
            // Which resource the returned key finally resolves to is decided by whatever
            // ResourceDictionary is searched with it. The getter only supplies the key stored
            // under "Comm_Key3130".
            get { return LanguageDic["Comm_Key3130"]; }
        }

        public static ComponentResourceKey Comm_Key3131
        {
            get { return LanguageDic["Comm_Key3131"]; }
        }

        public static ComponentResourceKey Comm_Key3132
        {
            get { return LanguageDic["Comm_Key3132"]; }
        }

        public static ComponentResourceKey Comm_Key3133
        {
            get { return LanguageDic["Comm_Key3133"]; }
        }

        public static ComponentResourceKey Comm_Key3134
        {
            get { return LanguageDic["Comm_Key3134"]; }
        }

        public static ComponentResourceKey Comm_Key3135
        {
            get { return LanguageDic["Comm_Key3135"]; }
        }

        public static ComponentResourceKey Comm_Key3136
        {
            get { return LanguageDic["Comm_Key3136"]; }
        }

        public static ComponentResourceKey Comm_Key3137
        {
            get { return LanguageDic["Comm_Key3137"]; }
        }

        public static ComponentResourceKey Comm_Key3138
        {
            get { return LanguageDic["Comm_Key3138"]; }
        }
        public static ComponentResourceKey Comm_Key3139
        {
            // Comm_Key3139 reads its own literal exactly like the others. The missing blank line
            // before it has no effect on behaviour.
            get { return LanguageDic["Comm_Key3139"]; }
        }

        public static ComponentResourceKey Comm_Key3140
        {
            get { return LanguageDic["Comm_Key3140"]; }
        }

        public static ComponentResourceKey Comm_Key3141
        {
            get { return LanguageDic["Comm_Key3141"]; }
        }

        public static ComponentResourceKey Comm_Key3142
        {
            get { return LanguageDic["Comm_Key3142"]; }
        }

        public static ComponentResourceKey Comm_Key3143
        {
            get { return LanguageDic["Comm_Key3143"]; }
        }

        public static ComponentResourceKey Comm_Key3144
        {
            get { return LanguageDic["Comm_Key3144"]; }
        }

        public static ComponentResourceKey Comm_Key3145
        {
            get { return LanguageDic["Comm_Key3145"]; }
        }

        public static ComponentResourceKey Comm_Key3146
        {
            // Comm_Key3146 ends this run of 224 properties, which starts at 2923. A key added
            // after it needs both a new property and a matching LanguageDic entry under the same
            // string, or its first read finds nothing.
            get { return LanguageDic["Comm_Key3146"]; }
        }
    }
}
