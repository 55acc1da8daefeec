/*
 * Exposes a run of read-only static properties on the partial CommKey class, numbered Comm_Key2251
 * through Comm_Key2474, and each one returns the ComponentResourceKey that LanguageDic holds under
 * a string equal to that property's own name. No state lives here. Every get performs a fresh
 * indexer lookup into LanguageDic, so the dictionary must already contain the matching entry
 * before a caller reads the property. The summary above each property records the text tied to
 * that key, such as filter-weight labels, error-flag names and operator instructions. The getters
 * themselves carry no logic beyond the lookup.
 */
using System.Windows;
using System.Collections.Generic;


namespace Selnetix.Language
{
    /// <summary>
    /// Class loading Comm 多語系資源字典鍵值
    /// 多國語系對應 :CommString
    /// </summary>
    public static partial class CommKey
    {
        #region CommKey Property
        /// <summary>
        /// 「儲存並輸出」
        /// </summary>
        public static ComponentResourceKey Comm_Key2251
        {
            // Read-only accessor with no backing field and no setter. The value is fetched from
            // LanguageDic on every read rather than cached, so a replaced entry in that dictionary
            // is seen at the next access.
            get
            {
                // The string literal must match the property name exactly. For example, if
                // "Comm_Key2251" were edited to "Comm_Key2252", this property would silently
                // return the 「名稱」 entry instead, because the key is only a string and the compiler
                // cannot catch the mismatch.
                return LanguageDic["Comm_Key2251"]  ;

            }

        }

        /// <summary>
        /// 「名稱」
        /// </summary>
        public static ComponentResourceKey Comm_Key2252
        {
            // Same pattern as every other accessor in this block: one indexer read and no side
            // effects, so reading it repeatedly is equivalent to reading it once.
            get
            {
                // Callers receive the stored ComponentResourceKey itself, not a translated string.
                // The visible text comes from resolving that key against a WPF resource
                // dictionary.
                return LanguageDic["Comm_Key2252"]  ;

            }

        }

        /// <summary>
        /// 「無異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2253
        {
            get
            {
                // 「無異常」 here and 「正常」 in Comm_Key2254 describe similar states, but each reads its
                // own entry. Changing the text behind one does not affect the other.
                return LanguageDic["Comm_Key2253"]  ;

            }

        }

        /// <summary>
        /// 「正常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2254
        {
            get
            {
                // Kept separate from Comm_Key2253 by its own key string. Merging the two would
                // require changing every place that reads either property.
                return LanguageDic["Comm_Key2254"]  ;

            }

        }

        /// <summary>
        /// 「所有異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2255
        {
            get
            {
                // No locking is done here, so concurrent reads from several threads rely entirely
                // on how LanguageDic behaves under parallel access.
                return LanguageDic["Comm_Key2255"]  ;

            }

        }

        /// <summary>
        /// 「手動輸出資料」
        /// </summary>
        public static ComponentResourceKey Comm_Key2256
        {
            get
            {
                return LanguageDic["Comm_Key2256"]  ;

            }

        }

        /// <summary>
        /// 「實際濾質量」
        /// </summary>
        public static ComponentResourceKey Comm_Key2257
        {
            get
            {
                // 「實際濾質量」 and the 「理論濾質量」 key that follows are consecutive keys, but nothing in
                // these getters relates them. Any comparison between the two values happens
                // wherever the resolved texts are used.
                return LanguageDic["Comm_Key2257"]  ;

            }

        }

        /// <summary>
        /// 「理論濾質量」
        /// </summary>
        public static ComponentResourceKey Comm_Key2258
        {
            get
            {
                // Reading this property before LanguageDic has been filled with "Comm_Key2258"
                // yields whatever the indexer does for a missing key. Any setup that loads the
                // dictionary must therefore run before the first access.
                return LanguageDic["Comm_Key2258"]  ;

            }

        }

        /// <summary>
        /// 「遺失重量-總量(A)」
        /// </summary>
        public static ComponentResourceKey Comm_Key2259
        {
            get
            {
                // The letters (A) and (B) in this label and the next ones are part of the resource
                // text only. This getter does no arithmetic with them; the (A) vs (B) vs (C)
                // pairing named in Comm_Key2265 exists only in the labels.
                return LanguageDic["Comm_Key2259"]  ;

            }

        }

        /// <summary>
        /// 「遺失重量-殘量(B)」
        /// </summary>
        public static ComponentResourceKey Comm_Key2260
        {
            get
            {
                return LanguageDic["Comm_Key2260"]  ;

            }

        }

        /// <summary>
        /// 「遺失重量-讀取管(B)」
        /// </summary>
        public static ComponentResourceKey Comm_Key2261
        {
            get
            {
                return LanguageDic["Comm_Key2261"]  ;

            }

        }

        /// <summary>
        /// 「總量蒸餾水(m3)」
        /// </summary>
        public static ComponentResourceKey Comm_Key2262
        {
            get
            {
                // The unit (m3) is part of the text linked to this key. The getter returns the key
                // object and carries no unit or number of its own.
                return LanguageDic["Comm_Key2262"]  ;

            }

        }

        /// <summary>
        /// 「電池電力損耗(m3)」
        /// </summary>
        public static ComponentResourceKey Comm_Key2263
        {
            get
            {
                return LanguageDic["Comm_Key2263"]  ;

            }

        }

        /// <summary>
        /// 「總量差異(C)」
        /// </summary>
        public static ComponentResourceKey Comm_Key2264
        {
            get
            {
                return LanguageDic["Comm_Key2264"]  ;

            }

        }

        /// <summary>
        /// 「驗證(A) vs (B) vs (C)」
        /// </summary>
        public static ComponentResourceKey Comm_Key2265
        {
            get
            {
                // The label refers to values (A), (B) and (C) from neighbouring keys, but the
                // lookup here is independent of them. Renumbering any of those keys would not
                // update this text.
                return LanguageDic["Comm_Key2265"]  ;

            }

        }

        /// <summary>
        /// 「濾紙資料」
        /// </summary>
        public static ComponentResourceKey Comm_Key2266
        {
            get
            {
                return LanguageDic["Comm_Key2266"]  ;

            }

        }

        /// <summary>
        /// 「第一次乾重」
        /// </summary>
        public static ComponentResourceKey Comm_Key2267
        {
            get
            {
                // 「第一次乾重」 and 「第二次乾重」 are separate entries read by separate properties. A caller
                // showing both makes two lookups.
                return LanguageDic["Comm_Key2267"]  ;

            }

        }

        /// <summary>
        /// 「第二次乾重」
        /// </summary>
        public static ComponentResourceKey Comm_Key2268
        {
            get
            {
                return LanguageDic["Comm_Key2268"]  ;

            }

        }

        /// <summary>
        /// 「第一次乾重差異」
        /// </summary>
        public static ComponentResourceKey Comm_Key2269
        {
            get
            {
                // Only a difference for the first dry weight has a key in this block. The property
                // returns the stored key unchanged and computes nothing.
                return LanguageDic["Comm_Key2269"]  ;

            }

        }

        /// <summary>
        /// 「驗證濾紙閥值」
        /// </summary>
        public static ComponentResourceKey Comm_Key2270
        {
            get
            {
                return LanguageDic["Comm_Key2270"]  ;

            }

        }

        /// <summary>
        /// 「高可信度顆粒物含量」
        /// </summary>
        public static ComponentResourceKey Comm_Key2271
        {
            get
            {
                // The high, medium and low confidence labels for particle content use three
                // consecutive keys, 2271 to 2273. Each getter reads only its own entry.
                return LanguageDic["Comm_Key2271"]  ;

            }

        }

        /// <summary>
        /// 「中可信度顆粒物含量」
        /// </summary>
        public static ComponentResourceKey Comm_Key2272
        {
            get
            {
                return LanguageDic["Comm_Key2272"]  ;

            }

        }

        /// <summary>
        /// 「低可信度顆粒物含量」
        /// </summary>
        public static ComponentResourceKey Comm_Key2273
        {
            get
            {
                return LanguageDic["Comm_Key2273"]  ;

            }

        }

        /// <summary>
        /// 「高可信度PM10」
        /// </summary>
        public static ComponentResourceKey Comm_Key2274
        {
            get
            {
                // The three PM10 confidence labels follow the same three-key pattern as the
                // particle-content ones above them, with keys 2274 to 2276.
                return LanguageDic["Comm_Key2274"]  ;

            }

        }

        /// <summary>
        /// 「中可信度PM10」
        /// </summary>
        public static ComponentResourceKey Comm_Key2275
        {
            get
            {
                return LanguageDic["Comm_Key2275"]  ;

            }

        }

        /// <summary>
        /// 「低可信度PM10」
        /// </summary>
        public static ComponentResourceKey Comm_Key2276
        {
            get
            {
                return LanguageDic["Comm_Key2276"]  ;

            }

        }

        /// <summary>
        /// 「ErrorCode 錯誤編號列表」
        /// </summary>
        public static ComponentResourceKey Comm_Key2277
        {
            get
            {
                // This key labels a list heading. The entries that follow it are independent
                // properties, and this getter does not enumerate or link to them.
                return LanguageDic["Comm_Key2277"]  ;

            }

        }

        /// <summary>
        /// 「1- 警報旗標」
        /// </summary>
        public static ComponentResourceKey Comm_Key2278
        {
            get
            {
                // The leading "1-" belongs to the text stored for this key. The number is not
                // derived from anything in code, so reordering or inserting keys does not renumber
                // it.
                return LanguageDic["Comm_Key2278"]  ;

            }

        }

        /// <summary>
        /// 「特別事件旗標」
        /// </summary>
        public static ComponentResourceKey Comm_Key2279
        {
            get
            {
                return LanguageDic["Comm_Key2279"]  ;

            }

        }

        /// <summary>
        /// 「警告旗標」
        /// </summary>
        public static ComponentResourceKey Comm_Key2280
        {
            get
            {
                return LanguageDic["Comm_Key2280"]  ;

            }

        }

        /// <summary>
        /// 「故障旗標」
        /// </summary>
        public static ComponentResourceKey Comm_Key2281
        {
            get
            {
                // Comm_Key2278 to Comm_Key2281 name four flag kinds. Each is a plain lookup, and
                // nothing here maps a flag value to one of these keys.
                return LanguageDic["Comm_Key2281"]  ;

            }

        }

        /// <summary>
        /// 「流率異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2282
        {
            get
            {
                return LanguageDic["Comm_Key2282"]  ;

            }

        }

        /// <summary>
        /// 「流率超出容許差異範圍」
        /// </summary>
        public static ComponentResourceKey Comm_Key2283
        {
            get
            {
                return LanguageDic["Comm_Key2283"]  ;

            }

        }

        /// <summary>
        /// 「二次流率次數，超過三次【流率一天三次檢測為三次皆超過容許範圍進入閥值，一次皆正常則】」
        /// </summary>
        public static ComponentResourceKey Comm_Key2284
        {
            get
            {
                // The long rule about three checks a day lives only in the resource text. The
                // getter holds no count or threshold, so changing the rule means editing the text
                // behind "Comm_Key2284".
                return LanguageDic["Comm_Key2284"]  ;

            }

        }

        /// <summary>
        /// 「電池電壓檢查值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2285
        {
            get
            {
                return LanguageDic["Comm_Key2285"]  ;

            }

        }

        /// <summary>
        /// 「電池電流檢查值異常(排氣詴驗流量)」
        /// </summary>
        public static ComponentResourceKey Comm_Key2286
        {
            get
            {
                return LanguageDic["Comm_Key2286"]  ;

            }

        }

        /// <summary>
        /// 「系統溫度異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2287
        {
            get
            {
                return LanguageDic["Comm_Key2287"]  ;

            }

        }

        /// <summary>
        /// 「精度檢查值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2288
        {
            get
            {
                return LanguageDic["Comm_Key2288"]  ;

            }

        }

        /// <summary>
        /// 「氣壓異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2289
        {
            get
            {
                return LanguageDic["Comm_Key2289"]  ;

            }

        }

        /// <summary>
        /// 「氣壓超出容許差異範圍(壓力閥一天3次檢測為3次皆異常則進入，1次則)」
        /// </summary>
        public static ComponentResourceKey Comm_Key2290
        {
            get
            {
                // As with Comm_Key2284, the "3 times a day" rule appears only in the text. Nothing
                // in this accessor counts checks.
                return LanguageDic["Comm_Key2290"]  ;

            }

        }

        /// <summary>
        /// 「量離0警報」
        /// </summary>
        public static ComponentResourceKey Comm_Key2291
        {
            get
            {
                return LanguageDic["Comm_Key2291"]  ;

            }

        }

        /// <summary>
        /// 「濾紙架氣密測試異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2292
        {
            get
            {
                return LanguageDic["Comm_Key2292"]  ;

            }

        }

        /// <summary>
        /// 「層板壓不緊，會讀不到氣密值」
        /// </summary>
        public static ComponentResourceKey Comm_Key2293
        {
            get
            {
                return LanguageDic["Comm_Key2293"]  ;

            }

        }

        /// <summary>
        /// 「濾紙架閉合異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2294
        {
            get
            {
                return LanguageDic["Comm_Key2294"]  ;

            }

        }

        /// <summary>
        /// 「斷電重新開機」
        /// </summary>
        public static ComponentResourceKey Comm_Key2295
        {
            get
            {
                return LanguageDic["Comm_Key2295"]  ;

            }

        }

        /// <summary>
        /// 「流率異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2296
        {
            get
            {
                // Shares the 「流率異常」 summary with Comm_Key2282 but reads its own "Comm_Key2296"
                // entry. The two can therefore resolve to different translations and are not
                // interchangeable in code.
                return LanguageDic["Comm_Key2296"]  ;

            }

        }

        /// <summary>
        /// 「注射次數不足」
        /// </summary>
        public static ComponentResourceKey Comm_Key2297
        {
            get
            {
                return LanguageDic["Comm_Key2297"]  ;

            }

        }

        /// <summary>
        /// 「校正閥值」
        /// </summary>
        public static ComponentResourceKey Comm_Key2298
        {
            get
            {
                return LanguageDic["Comm_Key2298"]  ;

            }

        }

        /// <summary>
        /// 「高可信度檢測值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2299
        {
            get
            {
                return LanguageDic["Comm_Key2299"]  ;

            }

        }

        /// <summary>
        /// 「高可信度履歷檢測異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2300
        {
            get
            {
                return LanguageDic["Comm_Key2300"]  ;

            }

        }

        /// <summary>
        /// 「差異數大於30%或5%，泵停止運作」
        /// </summary>
        public static ComponentResourceKey Comm_Key2301
        {
            get
            {
                // The 30% and 5% figures are part of the text only. The getter has no numeric
                // fields and makes no comparison.
                return LanguageDic["Comm_Key2301"]  ;

            }

        }

        /// <summary>
        /// 「重量檢測異常（空管）」
        /// </summary>
        public static ComponentResourceKey Comm_Key2302
        {
            get
            {
                return LanguageDic["Comm_Key2302"]  ;

            }

        }

        /// <summary>
        /// 「重量檢測管讀取差異異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2303
        {
            get
            {
                return LanguageDic["Comm_Key2303"]  ;

            }

        }

        /// <summary>
        /// 「SD讀寫異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2304
        {
            get
            {
                return LanguageDic["Comm_Key2304"]  ;

            }

        }

        /// <summary>
        /// 「時間超時 20秒」
        /// </summary>
        public static ComponentResourceKey Comm_Key2305
        {
            get
            {
                // The 20-second value exists only in the linked text. A caller that needs the
                // actual timeout cannot obtain it from this property.
                return LanguageDic["Comm_Key2305"]  ;

            }

        }

        /// <summary>
        /// 「溫溼度檢查值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2306
        {
            get
            {
                return LanguageDic["Comm_Key2306"]  ;

            }

        }

        /// <summary>
        /// 「濕度超出範圍」
        /// </summary>
        public static ComponentResourceKey Comm_Key2307
        {
            get
            {
                return LanguageDic["Comm_Key2307"]  ;

            }

        }

        /// <summary>
        /// 「溫度值過高（異物干擾、ＩＣ毀壞）」
        /// </summary>
        public static ComponentResourceKey Comm_Key2308
        {
            get
            {
                return LanguageDic["Comm_Key2308"]  ;

            }

        }

        /// <summary>
        /// 「溫度超出範圍」
        /// </summary>
        public static ComponentResourceKey Comm_Key2309
        {
            get
            {
                return LanguageDic["Comm_Key2309"]  ;

            }

        }

        /// <summary>
        /// 「穀溫連接器異常或移除」
        /// </summary>
        public static ComponentResourceKey Comm_Key2310
        {
            get
            {
                return LanguageDic["Comm_Key2310"]  ;

            }

        }

        /// <summary>
        /// 「光學感測器檢查值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2311
        {
            get
            {
                // Shares the 「光學感測器檢查值異常」 summary with Comm_Key2312. Each reads a distinct key
                // string, so they remain two separate entries in LanguageDic.
                return LanguageDic["Comm_Key2311"]  ;

            }

        }

        /// <summary>
        /// 「光學感測器檢查值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2312
        {
            get
            {
                // Same summary text as Comm_Key2311, but the key "Comm_Key2312" differs. Swapping
                // the two properties at a call site would change which entry is resolved, even
                // though the summaries look alike.
                return LanguageDic["Comm_Key2312"]  ;

            }

        }

        /// <summary>
        /// 「動作超時（轉檔將跳過題取下該濾紙。執行穀重秤清零動作，若未歸零，則重新啟動系統並再執行一次歸零動作。正常歸零後，下一顆濾紙再進行檢測」
        /// </summary>
        public static ComponentResourceKey Comm_Key2313
        {
            get
            {
                // This entry holds a multi-step instruction. Its length makes no difference to the
                // lookup, which returns a single ComponentResourceKey just as for one-word labels.
                return LanguageDic["Comm_Key2313"]  ;

            }

        }

        /// <summary>
        /// 「記錄數據資料損毀（不影響檢測，奇偶檢查異常）」
        /// </summary>
        public static ComponentResourceKey Comm_Key2314
        {
            get
            {
                return LanguageDic["Comm_Key2314"]  ;

            }

        }

        /// <summary>
        /// 「流率檢查值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2315
        {
            get
            {
                return LanguageDic["Comm_Key2315"]  ;

            }

        }

        /// <summary>
        /// 「流率測試針孔異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2316
        {
            get
            {
                return LanguageDic["Comm_Key2316"]  ;

            }

        }

        /// <summary>
        /// 「流率異常（風扇故障但觀察數據影響甚微）」
        /// </summary>
        public static ComponentResourceKey Comm_Key2317
        {
            get
            {
                return LanguageDic["Comm_Key2317"]  ;

            }

        }

        /// <summary>
        /// 「流率工作BUG」
        /// </summary>
        public static ComponentResourceKey Comm_Key2318
        {
            get
            {
                return LanguageDic["Comm_Key2318"]  ;

            }

        }

        /// <summary>
        /// 「RTC」
        /// </summary>
        public static ComponentResourceKey Comm_Key2319
        {
            get
            {
                // The summary is only the three letters RTC. The property still follows the same
                // pattern, with key string "Comm_Key2319" matching its name.
                return LanguageDic["Comm_Key2319"]  ;

            }

        }

        /// <summary>
        /// 「記錄頻率異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2320
        {
            get
            {
                return LanguageDic["Comm_Key2320"]  ;

            }

        }

        /// <summary>
        /// 「檢測流率異常，超出容許範圍」
        /// </summary>
        public static ComponentResourceKey Comm_Key2321
        {
            get
            {
                return LanguageDic["Comm_Key2321"]  ;

            }

        }

        /// <summary>
        /// 「標準體積失敗」
        /// </summary>
        public static ComponentResourceKey Comm_Key2322
        {
            get
            {
                return LanguageDic["Comm_Key2322"]  ;

            }

        }

        /// <summary>
        /// 「GUI 呼叫校正傳回異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2323
        {
            get
            {
                return LanguageDic["Comm_Key2323"]  ;

            }

        }

        /// <summary>
        /// 「精度檢查值超出容許差異範圍」
        /// </summary>
        public static ComponentResourceKey Comm_Key2324
        {
            get
            {
                return LanguageDic["Comm_Key2324"]  ;

            }

        }

        /// <summary>
        /// 「類比量濃度修正計算失敗」
        /// </summary>
        public static ComponentResourceKey Comm_Key2325
        {
            get
            {
                return LanguageDic["Comm_Key2325"]  ;

            }

        }

        /// <summary>
        /// 「充電器移除或故障」
        /// </summary>
        public static ComponentResourceKey Comm_Key2326
        {
            get
            {
                return LanguageDic["Comm_Key2326"]  ;

            }

        }

        /// <summary>
        /// 「電池電壓檢查值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2327
        {
            get
            {
                // Same summary as Comm_Key2285, and close to Comm_Key2375, which uses a different
                // final character in its summary. All three read different keys, so each can be
                // translated on its own.
                return LanguageDic["Comm_Key2327"]  ;

            }

        }

        /// <summary>
        /// 「充電模式異常執行」
        /// </summary>
        public static ComponentResourceKey Comm_Key2328
        {
            get
            {
                return LanguageDic["Comm_Key2328"]  ;

            }

        }

        /// <summary>
        /// 「重量檢測管讀取」
        /// </summary>
        public static ComponentResourceKey Comm_Key2329
        {
            get
            {
                return LanguageDic["Comm_Key2329"]  ;

            }

        }

        /// <summary>
        /// 「檢測重量管讀取異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2330
        {
            get
            {
                return LanguageDic["Comm_Key2330"]  ;

            }

        }

        /// <summary>
        /// 「值讀取異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2331
        {
            get
            {
                return LanguageDic["Comm_Key2331"]  ;

            }

        }

        /// <summary>
        /// 「重量差異過大值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2332
        {
            get
            {
                return LanguageDic["Comm_Key2332"]  ;

            }

        }

        /// <summary>
        /// 「安定化條件異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2333
        {
            get
            {
                return LanguageDic["Comm_Key2333"]  ;

            }

        }

        /// <summary>
        /// 「電池電力損耗過大值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2334
        {
            get
            {
                return LanguageDic["Comm_Key2334"]  ;

            }

        }

        /// <summary>
        /// 「搬送口電眼偵測已放置濾紙，值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2335
        {
            get
            {
                return LanguageDic["Comm_Key2335"]  ;

            }

        }

        /// <summary>
        /// 「輸送盒最初無濾紙，檢測結果異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2336
        {
            get
            {
                return LanguageDic["Comm_Key2336"]  ;

            }

        }

        /// <summary>
        /// 「偵測類比值電壓異常過低」
        /// </summary>
        public static ComponentResourceKey Comm_Key2337
        {
            get
            {
                // A label describing a low analog voltage. No voltage value is read or compared
                // here; the getter only returns the stored key.
                return LanguageDic["Comm_Key2337"]  ;

            }

        }

        /// <summary>
        /// 「3秒內已量測到完畢」
        /// </summary>
        public static ComponentResourceKey Comm_Key2338
        {
            get
            {
                return LanguageDic["Comm_Key2338"]  ;

            }

        }

        /// <summary>
        /// 「搬送重量值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2339
        {
            get
            {
                return LanguageDic["Comm_Key2339"]  ;

            }

        }

        /// <summary>
        /// 「計檢測穩定狀態轉換到下個狀態動作異常，超出轉態時間限制（設備進行中）」
        /// </summary>
        public static ComponentResourceKey Comm_Key2340
        {
            get
            {
                // Long descriptive text maps to one key just like a short label. Splitting it into
                // several keys would require new properties with matching name strings.
                return LanguageDic["Comm_Key2340"]  ;

            }

        }

        /// <summary>
        /// 「搬送態勢異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2341
        {
            get
            {
                return LanguageDic["Comm_Key2341"]  ;

            }

        }

        /// <summary>
        /// 「蒸餾水不足，請重新裝置」
        /// </summary>
        public static ComponentResourceKey Comm_Key2342
        {
            get
            {
                return LanguageDic["Comm_Key2342"]  ;

            }

        }

        /// <summary>
        /// 「暖機溫度超出容許差異範圍」
        /// </summary>
        public static ComponentResourceKey Comm_Key2343
        {
            get
            {
                return LanguageDic["Comm_Key2343"]  ;

            }

        }

        /// <summary>
        /// 「設定穀溫異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2344
        {
            get
            {
                return LanguageDic["Comm_Key2344"]  ;

            }

        }

        /// <summary>
        /// 「檢測溫濕值讀取」
        /// </summary>
        public static ComponentResourceKey Comm_Key2345
        {
            get
            {
                return LanguageDic["Comm_Key2345"]  ;

            }

        }

        /// <summary>
        /// 「檢測溫濕讀取異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2346
        {
            get
            {
                return LanguageDic["Comm_Key2346"]  ;

            }

        }

        /// <summary>
        /// 「溼值讀取異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2347
        {
            get
            {
                return LanguageDic["Comm_Key2347"]  ;

            }

        }

        /// <summary>
        /// 「溫值讀取異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2348
        {
            get
            {
                return LanguageDic["Comm_Key2348"]  ;

            }

        }

        /// <summary>
        /// 「光學感測器檢查值異常，超出容許範圍」
        /// </summary>
        public static ComponentResourceKey Comm_Key2349
        {
            get
            {
                return LanguageDic["Comm_Key2349"]  ;

            }

        }

        /// <summary>
        /// 「注射器原點異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2350
        {
            get
            {
                return LanguageDic["Comm_Key2350"]  ;

            }

        }

        /// <summary>
        /// 「晃動距離值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2351
        {
            get
            {
                return LanguageDic["Comm_Key2351"]  ;

            }

        }

        /// <summary>
        /// 「檢測光學感測器值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2352
        {
            get
            {
                return LanguageDic["Comm_Key2352"]  ;

            }

        }

        /// <summary>
        /// 「光感測讀取異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2353
        {
            get
            {
                return LanguageDic["Comm_Key2353"]  ;

            }

        }

        /// <summary>
        /// 「值異常取下濾紙」
        /// </summary>
        public static ComponentResourceKey Comm_Key2354
        {
            get
            {
                return LanguageDic["Comm_Key2354"]  ;

            }

        }

        /// <summary>
        /// 「計算流率差異值超出容允許範圍」
        /// </summary>
        public static ComponentResourceKey Comm_Key2355
        {
            get
            {
                return LanguageDic["Comm_Key2355"]  ;

            }

        }

        /// <summary>
        /// 「浪卡表格型號為最新，但設備沒插入浪卡」
        /// </summary>
        public static ComponentResourceKey Comm_Key2356
        {
            get
            {
                return LanguageDic["Comm_Key2356"]  ;

            }

        }

        /// <summary>
        /// 「8級低濃度流率異常（91-95）」
        /// </summary>
        public static ComponentResourceKey Comm_Key2357
        {
            get
            {
                // The range (91-95) and the level 8 appear in the text only. The getter does not
                // validate or use them.
                return LanguageDic["Comm_Key2357"]  ;

            }

        }

        /// <summary>
        /// 「修正秤閥值」
        /// </summary>
        public static ComponentResourceKey Comm_Key2358
        {
            get
            {
                return LanguageDic["Comm_Key2358"]  ;

            }

        }

        /// <summary>
        /// 「檢測重量値異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2359
        {
            get
            {
                return LanguageDic["Comm_Key2359"]  ;

            }

        }

        /// <summary>
        /// 「穀重秤歸零失敗」
        /// </summary>
        public static ComponentResourceKey Comm_Key2360
        {
            get
            {
                return LanguageDic["Comm_Key2360"]  ;

            }

        }

        /// <summary>
        /// 「穀重秤未歸零」
        /// </summary>
        public static ComponentResourceKey Comm_Key2361
        {
            get
            {
                return LanguageDic["Comm_Key2361"]  ;

            }

        }

        /// <summary>
        /// 「中可信度檢測值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2362
        {
            get
            {
                return LanguageDic["Comm_Key2362"]  ;

            }

        }

        /// <summary>
        /// 「中可信度差異數值大於5%，泵停止運作」
        /// </summary>
        public static ComponentResourceKey Comm_Key2363
        {
            get
            {
                // The 5% threshold text here is similar in wording to Comm_Key2415. Both are
                // independent entries with different key strings.
                return LanguageDic["Comm_Key2363"]  ;

            }

        }

        /// <summary>
        /// 「低可信度檢測值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2364
        {
            get
            {
                return LanguageDic["Comm_Key2364"]  ;

            }

        }

        /// <summary>
        /// 「低可信度履歷檢測異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2365
        {
            get
            {
                return LanguageDic["Comm_Key2365"]  ;

            }

        }

        /// <summary>
        /// 「低可信度最大檢測次數超出」
        /// </summary>
        public static ComponentResourceKey Comm_Key2366
        {
            get
            {
                return LanguageDic["Comm_Key2366"]  ;

            }

        }

        /// <summary>
        /// 「執行濾紙驗證或單次注射或乾濾紙注射」
        /// </summary>
        public static ComponentResourceKey Comm_Key2367
        {
            get
            {
                return LanguageDic["Comm_Key2367"]  ;

            }

        }

        /// <summary>
        /// 「濾紙檢測單次注射或乾濾紙或流率測試」
        /// </summary>
        public static ComponentResourceKey Comm_Key2368
        {
            get
            {
                return LanguageDic["Comm_Key2368"]  ;

            }

        }

        /// <summary>
        /// 「注射器返回位置異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2369
        {
            get
            {
                return LanguageDic["Comm_Key2369"]  ;

            }

        }

        /// <summary>
        /// 「馬達異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2370
        {
            get
            {
                return LanguageDic["Comm_Key2370"]  ;

            }

        }

        /// <summary>
        /// 「6acfh注射器移動異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2371
        {
            get
            {
                // The leading characters in this summary are part of the stored text. The getter
                // treats the key as an opaque string and nothing parses it.
                return LanguageDic["Comm_Key2371"]  ;

            }

        }

        /// <summary>
        /// 「搬送旋轉之光學感測器值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2372
        {
            get
            {
                return LanguageDic["Comm_Key2372"]  ;

            }

        }

        /// <summary>
        /// 「搬送旋轉動作異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2373
        {
            get
            {
                return LanguageDic["Comm_Key2373"]  ;

            }

        }

        /// <summary>
        /// 「輸送電眼偵測無濾紙，值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2374
        {
            get
            {
                return LanguageDic["Comm_Key2374"]  ;

            }

        }

        /// <summary>
        /// 「電池電壓檢查値異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2375
        {
            get
            {
                // Differs from the Comm_Key2285 summary only in one character, yet it reads its
                // own "Comm_Key2375" entry. Neither the spelling of the summary nor the text
                // affects which key is returned.
                return LanguageDic["Comm_Key2375"]  ;

            }

        }

        /// <summary>
        /// 「10min 超過注射時間」
        /// </summary>
        public static ComponentResourceKey Comm_Key2376
        {
            get
            {
                return LanguageDic["Comm_Key2376"]  ;

            }

        }

        /// <summary>
        /// 「充電模式異常執行」
        /// </summary>
        public static ComponentResourceKey Comm_Key2377
        {
            get
            {
                // Same summary as Comm_Key2328. The lookup string "Comm_Key2377" keeps it a
                // separate entry, so changing the translation of one leaves the other unchanged.
                return LanguageDic["Comm_Key2377"]  ;

            }

        }

        /// <summary>
        /// 「KVPAUSE 暫停讀取檢測異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2378
        {
            get
            {
                return LanguageDic["Comm_Key2378"]  ;

            }

        }

        /// <summary>
        /// 「PASS STEP功能沒開啟」
        /// </summary>
        public static ComponentResourceKey Comm_Key2379
        {
            get
            {
                return LanguageDic["Comm_Key2379"]  ;

            }

        }

        /// <summary>
        /// 「動作運作異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2380
        {
            get
            {
                return LanguageDic["Comm_Key2380"]  ;

            }

        }

        /// <summary>
        /// 「檢測時間過短（小於20秒）」
        /// </summary>
        public static ComponentResourceKey Comm_Key2381
        {
            get
            {
                return LanguageDic["Comm_Key2381"]  ;

            }

        }

        /// <summary>
        /// 「檢測時間每次48分鐘」
        /// </summary>
        public static ComponentResourceKey Comm_Key2382
        {
            get
            {
                // The 48-minute figure is descriptive text tied to the key. No timer or duration
                // is defined in this accessor.
                return LanguageDic["Comm_Key2382"]  ;

            }

        }

        /// <summary>
        /// 「重量測試超出容許範圍」
        /// </summary>
        public static ComponentResourceKey Comm_Key2383
        {
            get
            {
                return LanguageDic["Comm_Key2383"]  ;

            }

        }

        /// <summary>
        /// 「設定穀溫不足」
        /// </summary>
        public static ComponentResourceKey Comm_Key2384
        {
            get
            {
                return LanguageDic["Comm_Key2384"]  ;

            }

        }

        /// <summary>
        /// 「注射器注入超出容許差異範圍」
        /// </summary>
        public static ComponentResourceKey Comm_Key2385
        {
            get
            {
                return LanguageDic["Comm_Key2385"]  ;

            }

        }

        /// <summary>
        /// 「檢測濾紙時間過短」
        /// </summary>
        public static ComponentResourceKey Comm_Key2386
        {
            get
            {
                return LanguageDic["Comm_Key2386"]  ;

            }

        }

        /// <summary>
        /// 「時間超時30分鐘」
        /// </summary>
        public static ComponentResourceKey Comm_Key2387
        {
            get
            {
                return LanguageDic["Comm_Key2387"]  ;

            }

        }

        /// <summary>
        /// 「溫濕值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2388
        {
            get
            {
                return LanguageDic["Comm_Key2388"]  ;

            }

        }

        /// <summary>
        /// 「流率讀取」
        /// </summary>
        public static ComponentResourceKey Comm_Key2389
        {
            get
            {
                return LanguageDic["Comm_Key2389"]  ;

            }

        }

        /// <summary>
        /// 「流率檢測異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2390
        {
            get
            {
                return LanguageDic["Comm_Key2390"]  ;

            }

        }

        /// <summary>
        /// 「流率值超出界限」
        /// </summary>
        public static ComponentResourceKey Comm_Key2391
        {
            get
            {
                return LanguageDic["Comm_Key2391"]  ;

            }

        }

        /// <summary>
        /// 「流率增益異常（備用）」
        /// </summary>
        public static ComponentResourceKey Comm_Key2392
        {
            get
            {
                return LanguageDic["Comm_Key2392"]  ;

            }

        }

        /// <summary>
        /// 「檢測步驟跳到未完成」
        /// </summary>
        public static ComponentResourceKey Comm_Key2393
        {
            get
            {
                return LanguageDic["Comm_Key2393"]  ;

            }

        }

        /// <summary>
        /// 「檢測步驟跳到暖機未完成」
        /// </summary>
        public static ComponentResourceKey Comm_Key2394
        {
            get
            {
                return LanguageDic["Comm_Key2394"]  ;

            }

        }

        /// <summary>
        /// 「搬送旋轉角度值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2395
        {
            get
            {
                return LanguageDic["Comm_Key2395"]  ;

            }

        }

        /// <summary>
        /// 「檢測重量管值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2396
        {
            get
            {
                return LanguageDic["Comm_Key2396"]  ;

            }

        }

        /// <summary>
        /// 「修正秤值跳動，10次內100g－280g」
        /// </summary>
        public static ComponentResourceKey Comm_Key2397
        {
            get
            {
                // The counts and gram range (10 readings, 100g to 280g) belong to the text. This
                // getter stores none of those numbers.
                return LanguageDic["Comm_Key2397"]  ;

            }

        }

        /// <summary>
        /// 「溫值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2398
        {
            get
            {
                return LanguageDic["Comm_Key2398"]  ;

            }

        }

        /// <summary>
        /// 「檢流量測試異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2399
        {
            get
            {
                return LanguageDic["Comm_Key2399"]  ;

            }

        }

        /// <summary>
        /// 「搬送重量差異過大」
        /// </summary>
        public static ComponentResourceKey Comm_Key2400
        {
            get
            {
                return LanguageDic["Comm_Key2400"]  ;

            }

        }

        /// <summary>
        /// 「取得搬送機構上的值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2401
        {
            get
            {
                return LanguageDic["Comm_Key2401"]  ;

            }

        }

        /// <summary>
        /// 「光學檢查值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2402
        {
            get
            {
                return LanguageDic["Comm_Key2402"]  ;

            }

        }

        /// <summary>
        /// 「電池電壓低於6.6V，關閉電池電源，停止設備動作」
        /// </summary>
        public static ComponentResourceKey Comm_Key2403
        {
            get
            {
                // The 6.6V value appears only inside the resource text. Code that acts on a low
                // battery does not get the threshold from this property.
                return LanguageDic["Comm_Key2403"]  ;

            }

        }

        /// <summary>
        /// 「質量檢測管1□2□3□」
        /// </summary>
        public static ComponentResourceKey Comm_Key2404
        {
            get
            {
                // The □ marks in this summary are placeholders in the text. Nothing in the getter
                // fills them, so any per-tube marking would have to be applied after the key is
                // resolved.
                return LanguageDic["Comm_Key2404"]  ;

            }

        }

        /// <summary>
        /// 「質量檢測管4□5□6□」
        /// </summary>
        public static ComponentResourceKey Comm_Key2405
        {
            get
            {
                return LanguageDic["Comm_Key2405"]  ;

            }

        }

        /// <summary>
        /// 「質量檢測管1□2□3□4□5□6□差異值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2406
        {
            get
            {
                // Like Comm_Key2404 and Comm_Key2405, the six □ marks are part of the text. The
                // property returns one key regardless of how many tubes the label mentions.
                return LanguageDic["Comm_Key2406"]  ;

            }

        }

        /// <summary>
        /// 「質量檢測管1□2□3□4□5□6□讀取值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2407
        {
            get
            {
                return LanguageDic["Comm_Key2407"]  ;

            }

        }

        /// <summary>
        /// 「搬送檢測值重量異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2408
        {
            get
            {
                return LanguageDic["Comm_Key2408"]  ;

            }

        }

        /// <summary>
        /// 「修正秤值跳動」
        /// </summary>
        public static ComponentResourceKey Comm_Key2409
        {
            get
            {
                return LanguageDic["Comm_Key2409"]  ;

            }

        }

        /// <summary>
        /// 「測試時間8小時- 20秒」
        /// </summary>
        public static ComponentResourceKey Comm_Key2410
        {
            get
            {
                // The duration in this label is fixed text. The getter has no way to report a
                // different duration.
                return LanguageDic["Comm_Key2410"]  ;

            }

        }

        /// <summary>
        /// 「補償流率異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2411
        {
            get
            {
                return LanguageDic["Comm_Key2411"]  ;

            }

        }

        /// <summary>
        /// 「補償流率異常，其他指示燈異常說明請直接檢查數據檢查值」
        /// </summary>
        public static ComponentResourceKey Comm_Key2412
        {
            get
            {
                return LanguageDic["Comm_Key2412"]  ;

            }

        }

        /// <summary>
        /// 「演算流量閥值」
        /// </summary>
        public static ComponentResourceKey Comm_Key2413
        {
            get
            {
                return LanguageDic["Comm_Key2413"]  ;

            }

        }

        /// <summary>
        /// 「中可信度履歷檢測異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2414
        {
            get
            {
                return LanguageDic["Comm_Key2414"]  ;

            }

        }

        /// <summary>
        /// 「泵的差異數大於5%，泵停止作」
        /// </summary>
        public static ComponentResourceKey Comm_Key2415
        {
            get
            {
                return LanguageDic["Comm_Key2415"]  ;

            }

        }

        /// <summary>
        /// 「質量檢測管數值異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2416
        {
            get
            {
                return LanguageDic["Comm_Key2416"]  ;

            }

        }

        /// <summary>
        /// 「客戶按住暫停，要求中止設備動作」
        /// </summary>
        public static ComponentResourceKey Comm_Key2417
        {
            get
            {
                return LanguageDic["Comm_Key2417"]  ;

            }

        }

        /// <summary>
        /// 「無濾紙」
        /// </summary>
        public static ComponentResourceKey Comm_Key2418
        {
            get
            {
                // Same 「無濾紙」 summary as Comm_Key2432. Each property resolves its own key, so a
                // call site chooses between them only by property name.
                return LanguageDic["Comm_Key2418"]  ;

            }

        }

        /// <summary>
        /// 「濾紙夾不吻合」
        /// </summary>
        public static ComponentResourceKey Comm_Key2419
        {
            get
            {
                return LanguageDic["Comm_Key2419"]  ;

            }

        }

        /// <summary>
        /// 「從0→6，第一次跳0，其他數字連續，確認差異大於300mg，300-500mg」
        /// </summary>
        public static ComponentResourceKey Comm_Key2420
        {
            get
            {
                // The sequence 0 to 6 and the 300 to 500mg range appear only in the stored text.
                // No parsing or range check happens here.
                return LanguageDic["Comm_Key2420"]  ;

            }

        }

        /// <summary>
        /// 「第一秤通過，如果連續為直接警報分析修復」
        /// </summary>
        public static ComponentResourceKey Comm_Key2421
        {
            get
            {
                return LanguageDic["Comm_Key2421"]  ;

            }

        }

        /// <summary>
        /// 「天平異常，需重啟後再啟動動作」
        /// </summary>
        public static ComponentResourceKey Comm_Key2422
        {
            get
            {
                return LanguageDic["Comm_Key2422"]  ;

            }

        }

        /// <summary>
        /// 「檢查檢測管空管讀取」
        /// </summary>
        public static ComponentResourceKey Comm_Key2423
        {
            get
            {
                return LanguageDic["Comm_Key2423"]  ;

            }

        }

        /// <summary>
        /// 「從6→6，毛玻璃霧化」
        /// </summary>
        public static ComponentResourceKey Comm_Key2424
        {
            get
            {
                return LanguageDic["Comm_Key2424"]  ;

            }

        }

        /// <summary>
        /// 「空管檢測差異異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2425
        {
            get
            {
                return LanguageDic["Comm_Key2425"]  ;

            }

        }

        /// <summary>
        /// 「電池電壓過低，請充電」
        /// </summary>
        public static ComponentResourceKey Comm_Key2426
        {
            get
            {
                return LanguageDic["Comm_Key2426"]  ;

            }

        }

        /// <summary>
        /// 「正在充電，若要跳出再按下Enter鍵」
        /// </summary>
        public static ComponentResourceKey Comm_Key2427
        {
            get
            {
                // The Enter-key instruction is text only. This property does not handle input; it
                // only returns the key for the message.
                return LanguageDic["Comm_Key2427"]  ;

            }

        }

        /// <summary>
        /// 「充電失敗」
        /// </summary>
        public static ComponentResourceKey Comm_Key2428
        {
            get
            {
                return LanguageDic["Comm_Key2428"]  ;

            }

        }

        /// <summary>
        /// 「尚未完成檢測，請等待檢測」
        /// </summary>
        public static ComponentResourceKey Comm_Key2429
        {
            get
            {
                return LanguageDic["Comm_Key2429"]  ;

            }

        }

        /// <summary>
        /// 「檢測異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2430
        {
            get
            {
                return LanguageDic["Comm_Key2430"]  ;

            }

        }

        /// <summary>
        /// 「檢測完成」
        /// </summary>
        public static ComponentResourceKey Comm_Key2431
        {
            get
            {
                return LanguageDic["Comm_Key2431"]  ;

            }

        }

        /// <summary>
        /// 「無濾紙」
        /// </summary>
        public static ComponentResourceKey Comm_Key2432
        {
            get
            {
                // Duplicates the 「無濾紙」 summary of Comm_Key2418 but looks up "Comm_Key2432".
                // Removing either property would break its own callers, not those of the other.
                return LanguageDic["Comm_Key2432"]  ;

            }

        }

        /// <summary>
        /// 「是否放置 □ 號濾紙」
        /// </summary>
        public static ComponentResourceKey Comm_Key2433
        {
            get
            {
                // The □ mark stands for a filter number in the text. This getter takes no
                // argument, so any number must be inserted by whoever displays the resolved
                // string.
                return LanguageDic["Comm_Key2433"]  ;

            }

        }

        /// <summary>
        /// 「濾紙尚未檢查完成」
        /// </summary>
        public static ComponentResourceKey Comm_Key2434
        {
            get
            {
                return LanguageDic["Comm_Key2434"]  ;

            }

        }

        /// <summary>
        /// 「1-- COCKPIT檔案未下載」
        /// </summary>
        public static ComponentResourceKey Comm_Key2435
        {
            get
            {
                // The prefixes "1--" through "5--" on Comm_Key2435 to Comm_Key2439 are literal
                // text. Inserting a new key between them would not renumber the labels.
                return LanguageDic["Comm_Key2435"]  ;

            }

        }

        /// <summary>
        /// 「2-- Settings檔案未下載」
        /// </summary>
        public static ComponentResourceKey Comm_Key2436
        {
            get
            {
                return LanguageDic["Comm_Key2436"]  ;

            }

        }

        /// <summary>
        /// 「3-- EPLD 0080檔案未下載」
        /// </summary>
        public static ComponentResourceKey Comm_Key2437
        {
            get
            {
                return LanguageDic["Comm_Key2437"]  ;

            }

        }

        /// <summary>
        /// 「4-- MP3 0080檔案未下載」
        /// </summary>
        public static ComponentResourceKey Comm_Key2438
        {
            get
            {
                return LanguageDic["Comm_Key2438"]  ;

            }

        }

        /// <summary>
        /// 「5-- GUI應用程式0100檔案未下載」
        /// </summary>
        public static ComponentResourceKey Comm_Key2439
        {
            get
            {
                // Last of the five numbered download messages. Like the others, it is a plain
                // lookup with the key matching the property name.
                return LanguageDic["Comm_Key2439"]  ;

            }

        }

        /// <summary>
        /// 「滾輪脫軸」
        /// </summary>
        public static ComponentResourceKey Comm_Key2440
        {
            get
            {
                return LanguageDic["Comm_Key2440"]  ;

            }

        }

        /// <summary>
        /// 「檢查檢測管空管數值」
        /// </summary>
        public static ComponentResourceKey Comm_Key2441
        {
            get
            {
                return LanguageDic["Comm_Key2441"]  ;

            }

        }

        /// <summary>
        /// 「流率出入口異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2442
        {
            get
            {
                return LanguageDic["Comm_Key2442"]  ;

            }

        }

        /// <summary>
        /// 「需重新設置穀溫設定溫度」
        /// </summary>
        public static ComponentResourceKey Comm_Key2443
        {
            get
            {
                return LanguageDic["Comm_Key2443"]  ;

            }

        }

        /// <summary>
        /// 「質量檢測管AD值差異異常」
        /// </summary>
        public static ComponentResourceKey Comm_Key2444
        {
            get
            {
                return LanguageDic["Comm_Key2444"]  ;

            }

        }

        /// <summary>
        /// 「質量檢測管AD值差異」
        /// </summary>
        public static ComponentResourceKey Comm_Key2445
        {
            get
            {
                return LanguageDic["Comm_Key2445"]  ;

            }

        }

        /// <summary>
        /// 「測試時間超過 30秒」
        /// </summary>
        public static ComponentResourceKey Comm_Key2446
        {
            get
            {
                // The 30-second limit in this label is independent of the 20-second one in
                // Comm_Key2305. Each value lives only in its own resource text.
                return LanguageDic["Comm_Key2446"]  ;

            }

        }

        /// <summary>
        /// 「該穀台有重置過，請重新進行 PM10校正」
        /// </summary>
        public static ComponentResourceKey Comm_Key2447
        {
            get
            {
                return LanguageDic["Comm_Key2447"]  ;

            }

        }

        /// <summary>
        /// 「必須要重置PM10量測條件」
        /// </summary>
        public static ComponentResourceKey Comm_Key2448
        {
            get
            {
                return LanguageDic["Comm_Key2448"]  ;

            }

        }

        /// <summary>
        /// 「機電工程師進該壓力修正，再重新校正濾紙滾輪壓力」
        /// </summary>
        public static ComponentResourceKey Comm_Key2449
        {
            get
            {
                return LanguageDic["Comm_Key2449"]  ;

            }

        }

        /// <summary>
        /// 「開啟 SAMPLER至 COCKPIT(駕駛艙) PM10 CALIBRATION(校正)執行進入校正動作」
        /// </summary>
        public static ComponentResourceKey Comm_Key2450
        {
            get
            {
                // A long instruction containing English words in parentheses. The getter does not
                // care about the language mix; it returns the key, and the text comes from the
                // resource.
                return LanguageDic["Comm_Key2450"]  ;

            }

        }

        /// <summary>
        /// 「手動解除鎖定器鎖住」
        /// </summary>
        public static ComponentResourceKey Comm_Key2451
        {
            get
            {
                return LanguageDic["Comm_Key2451"]  ;

            }

        }

        /// <summary>
        /// 「取下注射器重新敲打清理」
        /// </summary>
        public static ComponentResourceKey Comm_Key2452
        {
            get
            {
                return LanguageDic["Comm_Key2452"]  ;

            }

        }

        /// <summary>
        /// 「將設備電源關閉和ADT卡重新啟動」
        /// </summary>
        public static ComponentResourceKey Comm_Key2453
        {
            get
            {
                return LanguageDic["Comm_Key2453"]  ;

            }

        }

        /// <summary>
        /// 「查看先前設定」
        /// </summary>
        public static ComponentResourceKey Comm_Key2454
        {
            get
            {
                return LanguageDic["Comm_Key2454"]  ;

            }

        }

        /// <summary>
        /// 「上次設定時間」
        /// </summary>
        public static ComponentResourceKey Comm_Key2455
        {
            get
            {
                return LanguageDic["Comm_Key2455"]  ;

            }

        }

        /// <summary>
        /// 「檢查秤盤架」
        /// </summary>
        public static ComponentResourceKey Comm_Key2456
        {
            get
            {
                return LanguageDic["Comm_Key2456"]  ;

            }

        }

        /// <summary>
        /// 「重新設置天平秤」
        /// </summary>
        public static ComponentResourceKey Comm_Key2457
        {
            get
            {
                return LanguageDic["Comm_Key2457"]  ;

            }

        }

        /// <summary>
        /// 「謝絕濾紙卡」
        /// </summary>
        public static ComponentResourceKey Comm_Key2458
        {
            get
            {
                return LanguageDic["Comm_Key2458"]  ;

            }

        }

        /// <summary>
        /// 「檢查檢測管空管數值」
        /// </summary>
        public static ComponentResourceKey Comm_Key2459
        {
            get
            {
                // Shares the 「檢查檢測管空管數值」 summary with Comm_Key2441 but resolves "Comm_Key2459".
                // Callers pick the entry through the property name, not through the label text.
                return LanguageDic["Comm_Key2459"]  ;

            }

        }

        /// <summary>
        /// 「檢查檢測管空管數值是否一致」
        /// </summary>
        public static ComponentResourceKey Comm_Key2460
        {
            get
            {
                return LanguageDic["Comm_Key2460"]  ;

            }

        }

        /// <summary>
        /// 「執行內單次注射」
        /// </summary>
        public static ComponentResourceKey Comm_Key2461
        {
            get
            {
                return LanguageDic["Comm_Key2461"]  ;

            }

        }

        /// <summary>
        /// 「執行內部注射」
        /// </summary>
        public static ComponentResourceKey Comm_Key2462
        {
            get
            {
                return LanguageDic["Comm_Key2462"]  ;

            }

        }

        /// <summary>
        /// 「檢查搬送系統有無卡到」
        /// </summary>
        public static ComponentResourceKey Comm_Key2463
        {
            get
            {
                return LanguageDic["Comm_Key2463"]  ;

            }

        }

        /// <summary>
        /// 「謝絕卡匣」
        /// </summary>
        public static ComponentResourceKey Comm_Key2464
        {
            get
            {
                return LanguageDic["Comm_Key2464"]  ;

            }

        }

        /// <summary>
        /// 「檢查輸送口有無卡匣，手動取下並將設備重新啟動，將光學抓出，正常則將光學接上執行歸零動作」
        /// </summary>
        public static ComponentResourceKey Comm_Key2465
        {
            get
            {
                // The text is close to that of Comm_Key2467 but not identical. Each has its own
                // key, so edits to one instruction do not carry over to the other.
                return LanguageDic["Comm_Key2465"]  ;

            }

        }

        /// <summary>
        /// 「謝絕卡匣」
        /// </summary>
        public static ComponentResourceKey Comm_Key2466
        {
            get
            {
                // Same 「謝絕卡匣」 summary as Comm_Key2464. The distinct key string keeps the two
                // lookups apart.
                return LanguageDic["Comm_Key2466"]  ;

            }

        }

        /// <summary>
        /// 「檢查輸送口有無卡匣，手動取下並將設備重啟，將光學線抓出歸零，正常則將光學線接上執行歸零動作」
        /// </summary>
        public static ComponentResourceKey Comm_Key2467
        {
            get
            {
                // The sibling instruction to Comm_Key2465, read through its own "Comm_Key2467"
                // entry.
                return LanguageDic["Comm_Key2467"]  ;

            }

        }

        /// <summary>
        /// 「檢查微抖動點數以及微抖動角度」
        /// </summary>
        public static ComponentResourceKey Comm_Key2468
        {
            get
            {
                return LanguageDic["Comm_Key2468"]  ;

            }

        }

        /// <summary>
        /// 「檢查電源供應器 CONVERTER插頭接線是否穩固」
        /// </summary>
        public static ComponentResourceKey Comm_Key2469
        {
            get
            {
                return LanguageDic["Comm_Key2469"]  ;

            }

        }

        /// <summary>
        /// 「空管設定標準值」
        /// </summary>
        public static ComponentResourceKey Comm_Key2470
        {
            get
            {
                // Comm_Key2470 to Comm_Key2472 label an empty-tube standard and upper and lower
                // check standards. They are only labels; no limit values are stored or compared in
                // these getters.
                return LanguageDic["Comm_Key2470"]  ;

            }

        }

        /// <summary>
        /// 「上限檢查標準值」
        /// </summary>
        public static ComponentResourceKey Comm_Key2471
        {
            get
            {
                return LanguageDic["Comm_Key2471"]  ;

            }

        }

        /// <summary>
        /// 「下限檢查標準值」
        /// </summary>
        public static ComponentResourceKey Comm_Key2472
        {
            get
            {
                // The lower-limit label is a separate key from the upper-limit one in
                // Comm_Key2471. Reading both costs two independent dictionary lookups.
                return LanguageDic["Comm_Key2472"]  ;

            }

        }

        /// <summary>
        /// 「確認濾紙為空濾紙即Flow Rate Only模式」
        /// </summary>
        public static ComponentResourceKey Comm_Key2473
        {
            get
            {
                return LanguageDic["Comm_Key2473"]  ;

            }

        }

        /// <summary>
        /// 「檢查當前設備地點設置是否正確再執行相關動作」
        /// </summary>
        public static ComponentResourceKey Comm_Key2474
        {
            get
            {
                // The final key of this block. A new key added after it would need its own
                // property whose literal equals its name, plus a matching entry in LanguageDic.
                return LanguageDic["Comm_Key2474"]  ;

            }

        }

        #endregion
    }
}
