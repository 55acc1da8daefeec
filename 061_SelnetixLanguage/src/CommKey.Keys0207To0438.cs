/*
 * Exposes a run of localisation resource keys numbered 207 through 438 as 232 static read-only
 * properties of CommKey, each mapping one fixed name to a WPF ComponentResourceKey. Every getter
 * does the same thing: it indexes the shared static LanguageDic with a string literal equal to its
 * own property name and returns whatever entry is stored there. Nothing is cached, so each read
 * looks the key up again, and the dictionary must already hold the entry when the property is
 * first read. Because the properties are static, code can reach them directly, and XAML can reach
 * them through x:Static.
 */
using System;
using System.Windows;
using System.Collections.Generic;

namespace Selnetix.Language {
    public static partial class CommKey {
        /// <summary>
        /// Each getter does a single lookup: reading Comm_Key207 evaluates
        /// LanguageDic["Comm_Key207"] and returns that ComponentResourceKey, which WPF then uses to
        /// find a resource in a ResourceDictionary. The getter has no fallback of its own, so a
        /// missing entry surfaces as whatever the indexer does for an unknown key. The lookup
        /// string is a literal rather than nameof, so renaming a property does not rename its
        /// dictionary key. The literal and the name must be changed together, or the property will
        /// read a different entry or none.
        /// </summary>
        public static System.Windows.ComponentResourceKey Comm_Key207 { get { return LanguageDic["Comm_Key207"]; } }
        /// <summary>
        /// The key strings are matched exactly as written. A copy-and-paste slip that leaves
        /// "Comm_Key207" inside this getter would compile without error and quietly return the
        /// previous property's key. When adding or editing lines, check the digits in the literal
        /// against the digits in the name.
        /// </summary>
        public static System.Windows.ComponentResourceKey Comm_Key208 { get { return LanguageDic["Comm_Key208"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key209 { get { return LanguageDic["Comm_Key209"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key210 { get { return LanguageDic["Comm_Key210"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key211 { get { return LanguageDic["Comm_Key211"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key212 { get { return LanguageDic["Comm_Key212"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key213 { get { return LanguageDic["Comm_Key213"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key214 { get { return LanguageDic["Comm_Key214"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key215 { get { return LanguageDic["Comm_Key215"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key216 { get { return LanguageDic["Comm_Key216"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key217 { get { return LanguageDic["Comm_Key217"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key218 { get { return LanguageDic["Comm_Key218"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key219 { get { return LanguageDic["Comm_Key219"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key220 { get { return LanguageDic["Comm_Key220"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key221 { get { return LanguageDic["Comm_Key221"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key222 { get { return LanguageDic["Comm_Key222"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key223 { get { return LanguageDic["Comm_Key223"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key224 { get { return LanguageDic["Comm_Key224"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key225 { get { return LanguageDic["Comm_Key225"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key226 { get { return LanguageDic["Comm_Key226"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key227 { get { return LanguageDic["Comm_Key227"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key228 { get { return LanguageDic["Comm_Key228"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key229 { get { return LanguageDic["Comm_Key229"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key230 { get { return LanguageDic["Comm_Key230"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key231 { get { return LanguageDic["Comm_Key231"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key232 { get { return LanguageDic["Comm_Key232"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key233 { get { return LanguageDic["Comm_Key233"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key234 { get { return LanguageDic["Comm_Key234"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key235 { get { return LanguageDic["Comm_Key235"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key236 { get { return LanguageDic["Comm_Key236"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key237 { get { return LanguageDic["Comm_Key237"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key238 { get { return LanguageDic["Comm_Key238"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key239 { get { return LanguageDic["Comm_Key239"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key240 { get { return LanguageDic["Comm_Key240"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key241 { get { return LanguageDic["Comm_Key241"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key242 { get { return LanguageDic["Comm_Key242"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key243 { get { return LanguageDic["Comm_Key243"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key244 { get { return LanguageDic["Comm_Key244"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key245 { get { return LanguageDic["Comm_Key245"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key246 { get { return LanguageDic["Comm_Key246"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key247 { get { return LanguageDic["Comm_Key247"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key248 { get { return LanguageDic["Comm_Key248"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key249 { get { return LanguageDic["Comm_Key249"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key250 { get { return LanguageDic["Comm_Key250"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key251 { get { return LanguageDic["Comm_Key251"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key252 { get { return LanguageDic["Comm_Key252"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key253 { get { return LanguageDic["Comm_Key253"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key254 { get { return LanguageDic["Comm_Key254"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key255 { get { return LanguageDic["Comm_Key255"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key256 { get { return LanguageDic["Comm_Key256"]; } }
        /// <summary>
        /// The numbers run without gaps, one property per integer. The first block, 207 through
        /// 299, holds 93 entries (299 - 207 + 1). Any new key inserted into this range has to take
        /// an unused number and get a matching dictionary entry.
        /// </summary>
        public static System.Windows.ComponentResourceKey Comm_Key257 { get { return LanguageDic["Comm_Key257"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key258 { get { return LanguageDic["Comm_Key258"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key259 { get { return LanguageDic["Comm_Key259"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key260 { get { return LanguageDic["Comm_Key260"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key261 { get { return LanguageDic["Comm_Key261"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key262 { get { return LanguageDic["Comm_Key262"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key263 { get { return LanguageDic["Comm_Key263"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key264 { get { return LanguageDic["Comm_Key264"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key265 { get { return LanguageDic["Comm_Key265"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key266 { get { return LanguageDic["Comm_Key266"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key267 { get { return LanguageDic["Comm_Key267"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key268 { get { return LanguageDic["Comm_Key268"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key269 { get { return LanguageDic["Comm_Key269"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key270 { get { return LanguageDic["Comm_Key270"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key271 { get { return LanguageDic["Comm_Key271"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key272 { get { return LanguageDic["Comm_Key272"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key273 { get { return LanguageDic["Comm_Key273"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key274 { get { return LanguageDic["Comm_Key274"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key275 { get { return LanguageDic["Comm_Key275"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key276 { get { return LanguageDic["Comm_Key276"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key277 { get { return LanguageDic["Comm_Key277"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key278 { get { return LanguageDic["Comm_Key278"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key279 { get { return LanguageDic["Comm_Key279"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key280 { get { return LanguageDic["Comm_Key280"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key281 { get { return LanguageDic["Comm_Key281"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key282 { get { return LanguageDic["Comm_Key282"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key283 { get { return LanguageDic["Comm_Key283"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key284 { get { return LanguageDic["Comm_Key284"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key285 { get { return LanguageDic["Comm_Key285"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key286 { get { return LanguageDic["Comm_Key286"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key287 { get { return LanguageDic["Comm_Key287"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key288 { get { return LanguageDic["Comm_Key288"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key289 { get { return LanguageDic["Comm_Key289"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key290 { get { return LanguageDic["Comm_Key290"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key291 { get { return LanguageDic["Comm_Key291"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key292 { get { return LanguageDic["Comm_Key292"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key293 { get { return LanguageDic["Comm_Key293"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key294 { get { return LanguageDic["Comm_Key294"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key295 { get { return LanguageDic["Comm_Key295"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key296 { get { return LanguageDic["Comm_Key296"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key297 { get { return LanguageDic["Comm_Key297"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key298 { get { return LanguageDic["Comm_Key298"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key299 { get { return LanguageDic["Comm_Key299"]; } }
        /// <summary>
        /// From here the suffixes gain a leading 3. Keys 300 through 399 form a full block of 100
        /// properties, each with the same one-line body. Every read is a fresh dictionary access,
        /// so code that reads the same key often can store the returned value in a local variable.
        /// A value stored that way will not reflect a later change to the dictionary entry.
        /// </summary>
        public static System.Windows.ComponentResourceKey Comm_Key300 { get { return LanguageDic["Comm_Key300"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key301 { get { return LanguageDic["Comm_Key301"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key302 { get { return LanguageDic["Comm_Key302"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key303 { get { return LanguageDic["Comm_Key303"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key304 { get { return LanguageDic["Comm_Key304"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key305 { get { return LanguageDic["Comm_Key305"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key306 { get { return LanguageDic["Comm_Key306"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key307 { get { return LanguageDic["Comm_Key307"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key308 { get { return LanguageDic["Comm_Key308"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key309 { get { return LanguageDic["Comm_Key309"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key310 { get { return LanguageDic["Comm_Key310"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key311 { get { return LanguageDic["Comm_Key311"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key312 { get { return LanguageDic["Comm_Key312"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key313 { get { return LanguageDic["Comm_Key313"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key314 { get { return LanguageDic["Comm_Key314"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key315 { get { return LanguageDic["Comm_Key315"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key316 { get { return LanguageDic["Comm_Key316"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key317 { get { return LanguageDic["Comm_Key317"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key318 { get { return LanguageDic["Comm_Key318"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key319 { get { return LanguageDic["Comm_Key319"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key320 { get { return LanguageDic["Comm_Key320"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key321 { get { return LanguageDic["Comm_Key321"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key322 { get { return LanguageDic["Comm_Key322"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key323 { get { return LanguageDic["Comm_Key323"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key324 { get { return LanguageDic["Comm_Key324"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key325 { get { return LanguageDic["Comm_Key325"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key326 { get { return LanguageDic["Comm_Key326"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key327 { get { return LanguageDic["Comm_Key327"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key328 { get { return LanguageDic["Comm_Key328"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key329 { get { return LanguageDic["Comm_Key329"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key330 { get { return LanguageDic["Comm_Key330"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key331 { get { return LanguageDic["Comm_Key331"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key332 { get { return LanguageDic["Comm_Key332"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key333 { get { return LanguageDic["Comm_Key333"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key334 { get { return LanguageDic["Comm_Key334"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key335 { get { return LanguageDic["Comm_Key335"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key336 { get { return LanguageDic["Comm_Key336"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key337 { get { return LanguageDic["Comm_Key337"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key338 { get { return LanguageDic["Comm_Key338"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key339 { get { return LanguageDic["Comm_Key339"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key340 { get { return LanguageDic["Comm_Key340"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key341 { get { return LanguageDic["Comm_Key341"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key342 { get { return LanguageDic["Comm_Key342"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key343 { get { return LanguageDic["Comm_Key343"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key344 { get { return LanguageDic["Comm_Key344"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key345 { get { return LanguageDic["Comm_Key345"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key346 { get { return LanguageDic["Comm_Key346"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key347 { get { return LanguageDic["Comm_Key347"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key348 { get { return LanguageDic["Comm_Key348"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key349 { get { return LanguageDic["Comm_Key349"]; } }
        /// <summary>
        /// The return type is written in full as System.Windows.ComponentResourceKey on every line,
        /// even though System.Windows is imported. Either form names the same type, so shortening
        /// it would not change behaviour.
        /// </summary>
        public static System.Windows.ComponentResourceKey Comm_Key350 { get { return LanguageDic["Comm_Key350"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key351 { get { return LanguageDic["Comm_Key351"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key352 { get { return LanguageDic["Comm_Key352"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key353 { get { return LanguageDic["Comm_Key353"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key354 { get { return LanguageDic["Comm_Key354"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key355 { get { return LanguageDic["Comm_Key355"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key356 { get { return LanguageDic["Comm_Key356"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key357 { get { return LanguageDic["Comm_Key357"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key358 { get { return LanguageDic["Comm_Key358"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key359 { get { return LanguageDic["Comm_Key359"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key360 { get { return LanguageDic["Comm_Key360"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key361 { get { return LanguageDic["Comm_Key361"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key362 { get { return LanguageDic["Comm_Key362"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key363 { get { return LanguageDic["Comm_Key363"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key364 { get { return LanguageDic["Comm_Key364"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key365 { get { return LanguageDic["Comm_Key365"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key366 { get { return LanguageDic["Comm_Key366"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key367 { get { return LanguageDic["Comm_Key367"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key368 { get { return LanguageDic["Comm_Key368"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key369 { get { return LanguageDic["Comm_Key369"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key370 { get { return LanguageDic["Comm_Key370"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key371 { get { return LanguageDic["Comm_Key371"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key372 { get { return LanguageDic["Comm_Key372"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key373 { get { return LanguageDic["Comm_Key373"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key374 { get { return LanguageDic["Comm_Key374"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key375 { get { return LanguageDic["Comm_Key375"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key376 { get { return LanguageDic["Comm_Key376"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key377 { get { return LanguageDic["Comm_Key377"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key378 { get { return LanguageDic["Comm_Key378"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key379 { get { return LanguageDic["Comm_Key379"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key380 { get { return LanguageDic["Comm_Key380"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key381 { get { return LanguageDic["Comm_Key381"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key382 { get { return LanguageDic["Comm_Key382"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key383 { get { return LanguageDic["Comm_Key383"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key384 { get { return LanguageDic["Comm_Key384"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key385 { get { return LanguageDic["Comm_Key385"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key386 { get { return LanguageDic["Comm_Key386"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key387 { get { return LanguageDic["Comm_Key387"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key388 { get { return LanguageDic["Comm_Key388"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key389 { get { return LanguageDic["Comm_Key389"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key390 { get { return LanguageDic["Comm_Key390"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key391 { get { return LanguageDic["Comm_Key391"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key392 { get { return LanguageDic["Comm_Key392"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key393 { get { return LanguageDic["Comm_Key393"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key394 { get { return LanguageDic["Comm_Key394"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key395 { get { return LanguageDic["Comm_Key395"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key396 { get { return LanguageDic["Comm_Key396"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key397 { get { return LanguageDic["Comm_Key397"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key398 { get { return LanguageDic["Comm_Key398"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key399 { get { return LanguageDic["Comm_Key399"]; } }
        /// <summary>
        /// The last block runs from 400 through 438, which is 39 properties (438 - 400 + 1). Added
        /// to 93 and 100, that gives the 232 properties in this run.
        /// </summary>
        public static System.Windows.ComponentResourceKey Comm_Key400 { get { return LanguageDic["Comm_Key400"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key401 { get { return LanguageDic["Comm_Key401"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key402 { get { return LanguageDic["Comm_Key402"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key403 { get { return LanguageDic["Comm_Key403"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key404 { get { return LanguageDic["Comm_Key404"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key405 { get { return LanguageDic["Comm_Key405"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key406 { get { return LanguageDic["Comm_Key406"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key407 { get { return LanguageDic["Comm_Key407"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key408 { get { return LanguageDic["Comm_Key408"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key409 { get { return LanguageDic["Comm_Key409"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key410 { get { return LanguageDic["Comm_Key410"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key411 { get { return LanguageDic["Comm_Key411"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key412 { get { return LanguageDic["Comm_Key412"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key413 { get { return LanguageDic["Comm_Key413"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key414 { get { return LanguageDic["Comm_Key414"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key415 { get { return LanguageDic["Comm_Key415"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key416 { get { return LanguageDic["Comm_Key416"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key417 { get { return LanguageDic["Comm_Key417"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key418 { get { return LanguageDic["Comm_Key418"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key419 { get { return LanguageDic["Comm_Key419"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key420 { get { return LanguageDic["Comm_Key420"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key421 { get { return LanguageDic["Comm_Key421"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key422 { get { return LanguageDic["Comm_Key422"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key423 { get { return LanguageDic["Comm_Key423"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key424 { get { return LanguageDic["Comm_Key424"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key425 { get { return LanguageDic["Comm_Key425"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key426 { get { return LanguageDic["Comm_Key426"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key427 { get { return LanguageDic["Comm_Key427"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key428 { get { return LanguageDic["Comm_Key428"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key429 { get { return LanguageDic["Comm_Key429"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key430 { get { return LanguageDic["Comm_Key430"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key431 { get { return LanguageDic["Comm_Key431"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key432 { get { return LanguageDic["Comm_Key432"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key433 { get { return LanguageDic["Comm_Key433"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key434 { get { return LanguageDic["Comm_Key434"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key435 { get { return LanguageDic["Comm_Key435"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key436 { get { return LanguageDic["Comm_Key436"]; } }
        public static System.Windows.ComponentResourceKey Comm_Key437 { get { return LanguageDic["Comm_Key437"]; } }
        /// <summary>
        /// This is the highest number in the run. A new key added after it would be Comm_Key439,
        /// with the literal "Comm_Key439" and an entry of that name in LanguageDic before anything
        /// reads it.
        /// </summary>
        public static System.Windows.ComponentResourceKey Comm_Key438 { get { return LanguageDic["Comm_Key438"]; } }
    }
}
