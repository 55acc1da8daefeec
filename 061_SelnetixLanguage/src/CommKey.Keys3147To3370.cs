/*
 * Exposes a contiguous run of numbered text-resource keys, Comm_Key3147 through Comm_Key3370, as
 * static read-only properties of CommKey. Each getter forwards to the shared LanguageDic member,
 * indexing it with a string literal identical to the property's own name, and returns the
 * ComponentResourceKey stored there. Nothing is computed or cached in these getters, so every read
 * performs a fresh lookup and reflects whatever LanguageDic holds at that moment. Callers get a
 * compile-checked property name instead of typing the raw string key themselves.
 */
namespace Selnetix.Language
{
    using System.Windows;
    using System.Collections.Generic;

    public static partial class CommKey
    {
        /// <summary>
        /// Every getter follows the same pattern: the literal passed to LanguageDic must match the
        /// property name character for character, because the literal is an ordinary string rather
        /// than nameof, so the compiler cannot catch a mismatch. Renaming a property without
        /// editing its literal, or the reverse, makes the getter silently read a different entry or
        /// one LanguageDic may not hold at all. What an absent key produces depends on
        /// LanguageDic's indexer, so each literal here has to name an entry LanguageDic can resolve
        /// before its getter is read. Because the value is fetched on every access, a caller that
        /// needs a stable key across a change to LanguageDic must keep its own copy.
        /// </summary>
        public static ComponentResourceKey Comm_Key3147 { get { return LanguageDic["Comm_Key3147"]; } }
        public static ComponentResourceKey Comm_Key3148 { get { return LanguageDic["Comm_Key3148"]; } }
        public static ComponentResourceKey Comm_Key3149 { get { return LanguageDic["Comm_Key3149"]; } }
        public static ComponentResourceKey Comm_Key3150 { get { return LanguageDic["Comm_Key3150"]; } }
        public static ComponentResourceKey Comm_Key3151 { get { return LanguageDic["Comm_Key3151"]; } }
        public static ComponentResourceKey Comm_Key3152 { get { return LanguageDic["Comm_Key3152"]; } }
        public static ComponentResourceKey Comm_Key3153 { get { return LanguageDic["Comm_Key3153"]; } }
        public static ComponentResourceKey Comm_Key3154 { get { return LanguageDic["Comm_Key3154"]; } }
        public static ComponentResourceKey Comm_Key3155 { get { return LanguageDic["Comm_Key3155"]; } }
        public static ComponentResourceKey Comm_Key3156 { get { return LanguageDic["Comm_Key3156"]; } }
        public static ComponentResourceKey Comm_Key3157 { get { return LanguageDic["Comm_Key3157"]; } }
        public static ComponentResourceKey Comm_Key3158 { get { return LanguageDic["Comm_Key3158"]; } }
        public static ComponentResourceKey Comm_Key3159 { get { return LanguageDic["Comm_Key3159"]; } }
        public static ComponentResourceKey Comm_Key3160 { get { return LanguageDic["Comm_Key3160"]; } }
        public static ComponentResourceKey Comm_Key3161 { get { return LanguageDic["Comm_Key3161"]; } }
        public static ComponentResourceKey Comm_Key3162 { get { return LanguageDic["Comm_Key3162"]; } }
        public static ComponentResourceKey Comm_Key3163 { get { return LanguageDic["Comm_Key3163"]; } }
        public static ComponentResourceKey Comm_Key3164 { get { return LanguageDic["Comm_Key3164"]; } }
        public static ComponentResourceKey Comm_Key3165 { get { return LanguageDic["Comm_Key3165"]; } }
        public static ComponentResourceKey Comm_Key3166 { get { return LanguageDic["Comm_Key3166"]; } }
        public static ComponentResourceKey Comm_Key3167 { get { return LanguageDic["Comm_Key3167"]; } }
        public static ComponentResourceKey Comm_Key3168 { get { return LanguageDic["Comm_Key3168"]; } }
        public static ComponentResourceKey Comm_Key3169 { get { return LanguageDic["Comm_Key3169"]; } }
        public static ComponentResourceKey Comm_Key3170 { get { return LanguageDic["Comm_Key3170"]; } }
        public static ComponentResourceKey Comm_Key3171 { get { return LanguageDic["Comm_Key3171"]; } }
        public static ComponentResourceKey Comm_Key3172 { get { return LanguageDic["Comm_Key3172"]; } }
        public static ComponentResourceKey Comm_Key3173 { get { return LanguageDic["Comm_Key3173"]; } }
        public static ComponentResourceKey Comm_Key3174 { get { return LanguageDic["Comm_Key3174"]; } }
        public static ComponentResourceKey Comm_Key3175 { get { return LanguageDic["Comm_Key3175"]; } }
        public static ComponentResourceKey Comm_Key3176 { get { return LanguageDic["Comm_Key3176"]; } }
        public static ComponentResourceKey Comm_Key3177 { get { return LanguageDic["Comm_Key3177"]; } }
        public static ComponentResourceKey Comm_Key3178 { get { return LanguageDic["Comm_Key3178"]; } }
        public static ComponentResourceKey Comm_Key3179 { get { return LanguageDic["Comm_Key3179"]; } }
        public static ComponentResourceKey Comm_Key3180 { get { return LanguageDic["Comm_Key3180"]; } }
        public static ComponentResourceKey Comm_Key3181 { get { return LanguageDic["Comm_Key3181"]; } }
        public static ComponentResourceKey Comm_Key3182 { get { return LanguageDic["Comm_Key3182"]; } }
        public static ComponentResourceKey Comm_Key3183 { get { return LanguageDic["Comm_Key3183"]; } }
        public static ComponentResourceKey Comm_Key3184 { get { return LanguageDic["Comm_Key3184"]; } }
        public static ComponentResourceKey Comm_Key3185 { get { return LanguageDic["Comm_Key3185"]; } }
        public static ComponentResourceKey Comm_Key3186 { get { return LanguageDic["Comm_Key3186"]; } }
        public static ComponentResourceKey Comm_Key3187 { get { return LanguageDic["Comm_Key3187"]; } }
        public static ComponentResourceKey Comm_Key3188 { get { return LanguageDic["Comm_Key3188"]; } }
        public static ComponentResourceKey Comm_Key3189 { get { return LanguageDic["Comm_Key3189"]; } }
        public static ComponentResourceKey Comm_Key3190 { get { return LanguageDic["Comm_Key3190"]; } }
        public static ComponentResourceKey Comm_Key3191 { get { return LanguageDic["Comm_Key3191"]; } }
        public static ComponentResourceKey Comm_Key3192 { get { return LanguageDic["Comm_Key3192"]; } }
        public static ComponentResourceKey Comm_Key3193 { get { return LanguageDic["Comm_Key3193"]; } }
        public static ComponentResourceKey Comm_Key3194 { get { return LanguageDic["Comm_Key3194"]; } }
        public static ComponentResourceKey Comm_Key3195 { get { return LanguageDic["Comm_Key3195"]; } }
        public static ComponentResourceKey Comm_Key3196 { get { return LanguageDic["Comm_Key3196"]; } }
        public static ComponentResourceKey Comm_Key3197 { get { return LanguageDic["Comm_Key3197"]; } }
        public static ComponentResourceKey Comm_Key3198 { get { return LanguageDic["Comm_Key3198"]; } }
        public static ComponentResourceKey Comm_Key3199 { get { return LanguageDic["Comm_Key3199"]; } }
        /// <summary>
        /// The getters run in ascending numeric order with no gaps, so a key's position follows
        /// from its number: Comm_Key3200 is the 54th getter here, since 3200 − 3147 + 1 = 54.
        /// Keeping that order makes a missing or duplicated number easy to spot. A duplicated
        /// property name fails to compile, but a duplicated literal under two different names
        /// compiles and makes both properties return the same entry.
        /// </summary>
        public static ComponentResourceKey Comm_Key3200 { get { return LanguageDic["Comm_Key3200"]; } }
        public static ComponentResourceKey Comm_Key3201 { get { return LanguageDic["Comm_Key3201"]; } }
        public static ComponentResourceKey Comm_Key3202 { get { return LanguageDic["Comm_Key3202"]; } }
        public static ComponentResourceKey Comm_Key3203 { get { return LanguageDic["Comm_Key3203"]; } }
        public static ComponentResourceKey Comm_Key3204 { get { return LanguageDic["Comm_Key3204"]; } }
        public static ComponentResourceKey Comm_Key3205 { get { return LanguageDic["Comm_Key3205"]; } }
        public static ComponentResourceKey Comm_Key3206 { get { return LanguageDic["Comm_Key3206"]; } }
        public static ComponentResourceKey Comm_Key3207 { get { return LanguageDic["Comm_Key3207"]; } }
        public static ComponentResourceKey Comm_Key3208 { get { return LanguageDic["Comm_Key3208"]; } }
        public static ComponentResourceKey Comm_Key3209 { get { return LanguageDic["Comm_Key3209"]; } }
        public static ComponentResourceKey Comm_Key3210 { get { return LanguageDic["Comm_Key3210"]; } }
        public static ComponentResourceKey Comm_Key3211 { get { return LanguageDic["Comm_Key3211"]; } }
        public static ComponentResourceKey Comm_Key3212 { get { return LanguageDic["Comm_Key3212"]; } }
        public static ComponentResourceKey Comm_Key3213 { get { return LanguageDic["Comm_Key3213"]; } }
        public static ComponentResourceKey Comm_Key3214 { get { return LanguageDic["Comm_Key3214"]; } }
        public static ComponentResourceKey Comm_Key3215 { get { return LanguageDic["Comm_Key3215"]; } }
        public static ComponentResourceKey Comm_Key3216 { get { return LanguageDic["Comm_Key3216"]; } }
        public static ComponentResourceKey Comm_Key3217 { get { return LanguageDic["Comm_Key3217"]; } }
        public static ComponentResourceKey Comm_Key3218 { get { return LanguageDic["Comm_Key3218"]; } }
        public static ComponentResourceKey Comm_Key3219 { get { return LanguageDic["Comm_Key3219"]; } }
        public static ComponentResourceKey Comm_Key3220 { get { return LanguageDic["Comm_Key3220"]; } }
        public static ComponentResourceKey Comm_Key3221 { get { return LanguageDic["Comm_Key3221"]; } }
        public static ComponentResourceKey Comm_Key3222 { get { return LanguageDic["Comm_Key3222"]; } }
        public static ComponentResourceKey Comm_Key3223 { get { return LanguageDic["Comm_Key3223"]; } }
        public static ComponentResourceKey Comm_Key3224 { get { return LanguageDic["Comm_Key3224"]; } }
        public static ComponentResourceKey Comm_Key3225 { get { return LanguageDic["Comm_Key3225"]; } }
        public static ComponentResourceKey Comm_Key3226 { get { return LanguageDic["Comm_Key3226"]; } }
        public static ComponentResourceKey Comm_Key3227 { get { return LanguageDic["Comm_Key3227"]; } }
        public static ComponentResourceKey Comm_Key3228 { get { return LanguageDic["Comm_Key3228"]; } }
        public static ComponentResourceKey Comm_Key3229 { get { return LanguageDic["Comm_Key3229"]; } }
        public static ComponentResourceKey Comm_Key3230 { get { return LanguageDic["Comm_Key3230"]; } }
        public static ComponentResourceKey Comm_Key3231 { get { return LanguageDic["Comm_Key3231"]; } }
        public static ComponentResourceKey Comm_Key3232 { get { return LanguageDic["Comm_Key3232"]; } }
        public static ComponentResourceKey Comm_Key3233 { get { return LanguageDic["Comm_Key3233"]; } }
        public static ComponentResourceKey Comm_Key3234 { get { return LanguageDic["Comm_Key3234"]; } }
        public static ComponentResourceKey Comm_Key3235 { get { return LanguageDic["Comm_Key3235"]; } }
        public static ComponentResourceKey Comm_Key3236 { get { return LanguageDic["Comm_Key3236"]; } }
        public static ComponentResourceKey Comm_Key3237 { get { return LanguageDic["Comm_Key3237"]; } }
        public static ComponentResourceKey Comm_Key3238 { get { return LanguageDic["Comm_Key3238"]; } }
        public static ComponentResourceKey Comm_Key3239 { get { return LanguageDic["Comm_Key3239"]; } }
        public static ComponentResourceKey Comm_Key3240 { get { return LanguageDic["Comm_Key3240"]; } }
        public static ComponentResourceKey Comm_Key3241 { get { return LanguageDic["Comm_Key3241"]; } }
        public static ComponentResourceKey Comm_Key3242 { get { return LanguageDic["Comm_Key3242"]; } }
        public static ComponentResourceKey Comm_Key3243 { get { return LanguageDic["Comm_Key3243"]; } }
        public static ComponentResourceKey Comm_Key3244 { get { return LanguageDic["Comm_Key3244"]; } }
        public static ComponentResourceKey Comm_Key3245 { get { return LanguageDic["Comm_Key3245"]; } }
        public static ComponentResourceKey Comm_Key3246 { get { return LanguageDic["Comm_Key3246"]; } }
        public static ComponentResourceKey Comm_Key3247 { get { return LanguageDic["Comm_Key3247"]; } }
        public static ComponentResourceKey Comm_Key3248 { get { return LanguageDic["Comm_Key3248"]; } }
        public static ComponentResourceKey Comm_Key3249 { get { return LanguageDic["Comm_Key3249"]; } }
        public static ComponentResourceKey Comm_Key3250 { get { return LanguageDic["Comm_Key3250"]; } }
        public static ComponentResourceKey Comm_Key3251 { get { return LanguageDic["Comm_Key3251"]; } }
        public static ComponentResourceKey Comm_Key3252 { get { return LanguageDic["Comm_Key3252"]; } }
        public static ComponentResourceKey Comm_Key3253 { get { return LanguageDic["Comm_Key3253"]; } }
        public static ComponentResourceKey Comm_Key3254 { get { return LanguageDic["Comm_Key3254"]; } }
        public static ComponentResourceKey Comm_Key3255 { get { return LanguageDic["Comm_Key3255"]; } }
        public static ComponentResourceKey Comm_Key3256 { get { return LanguageDic["Comm_Key3256"]; } }
        public static ComponentResourceKey Comm_Key3257 { get { return LanguageDic["Comm_Key3257"]; } }
        public static ComponentResourceKey Comm_Key3258 { get { return LanguageDic["Comm_Key3258"]; } }
        public static ComponentResourceKey Comm_Key3259 { get { return LanguageDic["Comm_Key3259"]; } }
        public static ComponentResourceKey Comm_Key3260 { get { return LanguageDic["Comm_Key3260"]; } }
        public static ComponentResourceKey Comm_Key3261 { get { return LanguageDic["Comm_Key3261"]; } }
        public static ComponentResourceKey Comm_Key3262 { get { return LanguageDic["Comm_Key3262"]; } }
        public static ComponentResourceKey Comm_Key3263 { get { return LanguageDic["Comm_Key3263"]; } }
        public static ComponentResourceKey Comm_Key3264 { get { return LanguageDic["Comm_Key3264"]; } }
        public static ComponentResourceKey Comm_Key3265 { get { return LanguageDic["Comm_Key3265"]; } }
        public static ComponentResourceKey Comm_Key3266 { get { return LanguageDic["Comm_Key3266"]; } }
        public static ComponentResourceKey Comm_Key3267 { get { return LanguageDic["Comm_Key3267"]; } }
        public static ComponentResourceKey Comm_Key3268 { get { return LanguageDic["Comm_Key3268"]; } }
        public static ComponentResourceKey Comm_Key3269 { get { return LanguageDic["Comm_Key3269"]; } }
        public static ComponentResourceKey Comm_Key3270 { get { return LanguageDic["Comm_Key3270"]; } }
        public static ComponentResourceKey Comm_Key3271 { get { return LanguageDic["Comm_Key3271"]; } }
        public static ComponentResourceKey Comm_Key3272 { get { return LanguageDic["Comm_Key3272"]; } }
        public static ComponentResourceKey Comm_Key3273 { get { return LanguageDic["Comm_Key3273"]; } }
        public static ComponentResourceKey Comm_Key3274 { get { return LanguageDic["Comm_Key3274"]; } }
        public static ComponentResourceKey Comm_Key3275 { get { return LanguageDic["Comm_Key3275"]; } }
        public static ComponentResourceKey Comm_Key3276 { get { return LanguageDic["Comm_Key3276"]; } }
        public static ComponentResourceKey Comm_Key3277 { get { return LanguageDic["Comm_Key3277"]; } }
        public static ComponentResourceKey Comm_Key3278 { get { return LanguageDic["Comm_Key3278"]; } }
        public static ComponentResourceKey Comm_Key3279 { get { return LanguageDic["Comm_Key3279"]; } }
        public static ComponentResourceKey Comm_Key3280 { get { return LanguageDic["Comm_Key3280"]; } }
        public static ComponentResourceKey Comm_Key3281 { get { return LanguageDic["Comm_Key3281"]; } }
        public static ComponentResourceKey Comm_Key3282 { get { return LanguageDic["Comm_Key3282"]; } }
        public static ComponentResourceKey Comm_Key3283 { get { return LanguageDic["Comm_Key3283"]; } }
        public static ComponentResourceKey Comm_Key3284 { get { return LanguageDic["Comm_Key3284"]; } }
        public static ComponentResourceKey Comm_Key3285 { get { return LanguageDic["Comm_Key3285"]; } }
        public static ComponentResourceKey Comm_Key3286 { get { return LanguageDic["Comm_Key3286"]; } }
        public static ComponentResourceKey Comm_Key3287 { get { return LanguageDic["Comm_Key3287"]; } }
        public static ComponentResourceKey Comm_Key3288 { get { return LanguageDic["Comm_Key3288"]; } }
        public static ComponentResourceKey Comm_Key3289 { get { return LanguageDic["Comm_Key3289"]; } }
        public static ComponentResourceKey Comm_Key3290 { get { return LanguageDic["Comm_Key3290"]; } }
        public static ComponentResourceKey Comm_Key3291 { get { return LanguageDic["Comm_Key3291"]; } }
        public static ComponentResourceKey Comm_Key3292 { get { return LanguageDic["Comm_Key3292"]; } }
        public static ComponentResourceKey Comm_Key3293 { get { return LanguageDic["Comm_Key3293"]; } }
        public static ComponentResourceKey Comm_Key3294 { get { return LanguageDic["Comm_Key3294"]; } }
        public static ComponentResourceKey Comm_Key3295 { get { return LanguageDic["Comm_Key3295"]; } }
        public static ComponentResourceKey Comm_Key3296 { get { return LanguageDic["Comm_Key3296"]; } }
        public static ComponentResourceKey Comm_Key3297 { get { return LanguageDic["Comm_Key3297"]; } }
        public static ComponentResourceKey Comm_Key3298 { get { return LanguageDic["Comm_Key3298"]; } }
        public static ComponentResourceKey Comm_Key3299 { get { return LanguageDic["Comm_Key3299"]; } }
        /// <summary>
        /// Comm_Key3300 is the 154th getter, since 3300 − 3147 + 1 = 154, and the same rule holds
        /// for every entry: the numeric suffix of the name, the numeric suffix of the literal and
        /// the position in the sequence all agree. A getter whose literal suffix differs from its
        /// name, say a property named Comm_Key3300 reading "Comm_Key3030", would still compile and
        /// return a valid but unrelated key.
        /// </summary>
        public static ComponentResourceKey Comm_Key3300 { get { return LanguageDic["Comm_Key3300"]; } }
        public static ComponentResourceKey Comm_Key3301 { get { return LanguageDic["Comm_Key3301"]; } }
        public static ComponentResourceKey Comm_Key3302 { get { return LanguageDic["Comm_Key3302"]; } }
        public static ComponentResourceKey Comm_Key3303 { get { return LanguageDic["Comm_Key3303"]; } }
        public static ComponentResourceKey Comm_Key3304 { get { return LanguageDic["Comm_Key3304"]; } }
        public static ComponentResourceKey Comm_Key3305 { get { return LanguageDic["Comm_Key3305"]; } }
        public static ComponentResourceKey Comm_Key3306 { get { return LanguageDic["Comm_Key3306"]; } }
        public static ComponentResourceKey Comm_Key3307 { get { return LanguageDic["Comm_Key3307"]; } }
        public static ComponentResourceKey Comm_Key3308 { get { return LanguageDic["Comm_Key3308"]; } }
        public static ComponentResourceKey Comm_Key3309 { get { return LanguageDic["Comm_Key3309"]; } }
        public static ComponentResourceKey Comm_Key3310 { get { return LanguageDic["Comm_Key3310"]; } }
        public static ComponentResourceKey Comm_Key3311 { get { return LanguageDic["Comm_Key3311"]; } }
        public static ComponentResourceKey Comm_Key3312 { get { return LanguageDic["Comm_Key3312"]; } }
        public static ComponentResourceKey Comm_Key3313 { get { return LanguageDic["Comm_Key3313"]; } }
        public static ComponentResourceKey Comm_Key3314 { get { return LanguageDic["Comm_Key3314"]; } }
        public static ComponentResourceKey Comm_Key3315 { get { return LanguageDic["Comm_Key3315"]; } }
        public static ComponentResourceKey Comm_Key3316 { get { return LanguageDic["Comm_Key3316"]; } }
        public static ComponentResourceKey Comm_Key3317 { get { return LanguageDic["Comm_Key3317"]; } }
        public static ComponentResourceKey Comm_Key3318 { get { return LanguageDic["Comm_Key3318"]; } }
        public static ComponentResourceKey Comm_Key3319 { get { return LanguageDic["Comm_Key3319"]; } }
        public static ComponentResourceKey Comm_Key3320 { get { return LanguageDic["Comm_Key3320"]; } }
        public static ComponentResourceKey Comm_Key3321 { get { return LanguageDic["Comm_Key3321"]; } }
        public static ComponentResourceKey Comm_Key3322 { get { return LanguageDic["Comm_Key3322"]; } }
        public static ComponentResourceKey Comm_Key3323 { get { return LanguageDic["Comm_Key3323"]; } }
        public static ComponentResourceKey Comm_Key3324 { get { return LanguageDic["Comm_Key3324"]; } }
        public static ComponentResourceKey Comm_Key3325 { get { return LanguageDic["Comm_Key3325"]; } }
        public static ComponentResourceKey Comm_Key3326 { get { return LanguageDic["Comm_Key3326"]; } }
        public static ComponentResourceKey Comm_Key3327 { get { return LanguageDic["Comm_Key3327"]; } }
        public static ComponentResourceKey Comm_Key3328 { get { return LanguageDic["Comm_Key3328"]; } }
        public static ComponentResourceKey Comm_Key3329 { get { return LanguageDic["Comm_Key3329"]; } }
        public static ComponentResourceKey Comm_Key3330 { get { return LanguageDic["Comm_Key3330"]; } }
        public static ComponentResourceKey Comm_Key3331 { get { return LanguageDic["Comm_Key3331"]; } }
        public static ComponentResourceKey Comm_Key3332 { get { return LanguageDic["Comm_Key3332"]; } }
        public static ComponentResourceKey Comm_Key3333 { get { return LanguageDic["Comm_Key3333"]; } }
        public static ComponentResourceKey Comm_Key3334 { get { return LanguageDic["Comm_Key3334"]; } }
        public static ComponentResourceKey Comm_Key3335 { get { return LanguageDic["Comm_Key3335"]; } }
        public static ComponentResourceKey Comm_Key3336 { get { return LanguageDic["Comm_Key3336"]; } }
        public static ComponentResourceKey Comm_Key3337 { get { return LanguageDic["Comm_Key3337"]; } }
        public static ComponentResourceKey Comm_Key3338 { get { return LanguageDic["Comm_Key3338"]; } }
        public static ComponentResourceKey Comm_Key3339 { get { return LanguageDic["Comm_Key3339"]; } }
        public static ComponentResourceKey Comm_Key3340 { get { return LanguageDic["Comm_Key3340"]; } }
        public static ComponentResourceKey Comm_Key3341 { get { return LanguageDic["Comm_Key3341"]; } }
        public static ComponentResourceKey Comm_Key3342 { get { return LanguageDic["Comm_Key3342"]; } }
        public static ComponentResourceKey Comm_Key3343 { get { return LanguageDic["Comm_Key3343"]; } }
        public static ComponentResourceKey Comm_Key3344 { get { return LanguageDic["Comm_Key3344"]; } }
        public static ComponentResourceKey Comm_Key3345 { get { return LanguageDic["Comm_Key3345"]; } }
        public static ComponentResourceKey Comm_Key3346 { get { return LanguageDic["Comm_Key3346"]; } }
        public static ComponentResourceKey Comm_Key3347 { get { return LanguageDic["Comm_Key3347"]; } }
        public static ComponentResourceKey Comm_Key3348 { get { return LanguageDic["Comm_Key3348"]; } }
        public static ComponentResourceKey Comm_Key3349 { get { return LanguageDic["Comm_Key3349"]; } }
        public static ComponentResourceKey Comm_Key3350 { get { return LanguageDic["Comm_Key3350"]; } }
        public static ComponentResourceKey Comm_Key3351 { get { return LanguageDic["Comm_Key3351"]; } }
        public static ComponentResourceKey Comm_Key3352 { get { return LanguageDic["Comm_Key3352"]; } }
        public static ComponentResourceKey Comm_Key3353 { get { return LanguageDic["Comm_Key3353"]; } }
        public static ComponentResourceKey Comm_Key3354 { get { return LanguageDic["Comm_Key3354"]; } }
        public static ComponentResourceKey Comm_Key3355 { get { return LanguageDic["Comm_Key3355"]; } }
        public static ComponentResourceKey Comm_Key3356 { get { return LanguageDic["Comm_Key3356"]; } }
        public static ComponentResourceKey Comm_Key3357 { get { return LanguageDic["Comm_Key3357"]; } }
        public static ComponentResourceKey Comm_Key3358 { get { return LanguageDic["Comm_Key3358"]; } }
        public static ComponentResourceKey Comm_Key3359 { get { return LanguageDic["Comm_Key3359"]; } }
        public static ComponentResourceKey Comm_Key3360 { get { return LanguageDic["Comm_Key3360"]; } }
        public static ComponentResourceKey Comm_Key3361 { get { return LanguageDic["Comm_Key3361"]; } }
        public static ComponentResourceKey Comm_Key3362 { get { return LanguageDic["Comm_Key3362"]; } }
        public static ComponentResourceKey Comm_Key3363 { get { return LanguageDic["Comm_Key3363"]; } }
        public static ComponentResourceKey Comm_Key3364 { get { return LanguageDic["Comm_Key3364"]; } }
        public static ComponentResourceKey Comm_Key3365 { get { return LanguageDic["Comm_Key3365"]; } }
        public static ComponentResourceKey Comm_Key3366 { get { return LanguageDic["Comm_Key3366"]; } }
        public static ComponentResourceKey Comm_Key3367 { get { return LanguageDic["Comm_Key3367"]; } }
        public static ComponentResourceKey Comm_Key3368 { get { return LanguageDic["Comm_Key3368"]; } }
        public static ComponentResourceKey Comm_Key3369 { get { return LanguageDic["Comm_Key3369"]; } }
        /// <summary>
        /// Comm_Key3370 closes the run, giving 3370 − 3147 + 1 = 224 getters in all. To add the
        /// next key, copy this line and change both the property name and the literal to
        /// Comm_Key3371 together. Until LanguageDic contains an entry under that exact string,
        /// reading the new property has no entry to resolve.
        /// </summary>
        public static ComponentResourceKey Comm_Key3370 { get { return LanguageDic["Comm_Key3370"]; } }
    }
}
