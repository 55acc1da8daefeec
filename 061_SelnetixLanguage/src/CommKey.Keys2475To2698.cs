/*
 * Provides numbered keys Comm_Key2475 through Comm_Key2698 as public static read-only properties
 * of the partial class CommKey, each typed as the WPF ComponentResourceKey. Every getter indexes
 * the shared LanguageDic member with a string literal that equals the property's own name, and
 * returns that result unchanged. Nothing is stored or cached here, so each read goes back to
 * LanguageDic and reflects its contents at that moment. These properties keep no state of their
 * own and need no call order. What each property yields depends only on what LanguageDic holds
 * under its name.
 */
using System.Collections.Generic;
using System.Windows;


namespace Selnetix.Language
{
	/// <summary>
	/// Common
	/// </summary>
	public static partial class CommKey
	{
		/// <summary>
		/// First key of this range. The property has a getter and no setter, so callers can read
		/// the key but never replace it here. The link between the name and the actual key object
		/// lives in LanguageDic. This property only gives the string "Comm_Key2475" a typed name
		/// that the compiler checks when it is referenced as CommKey.Comm_Key2475.
		/// </summary>
		public static System.Windows.ComponentResourceKey Comm_Key2475
		{
			// The lookup sits inside the getter, not in a static field initializer, so it runs
			// again on every access instead of once when the class is first used. If LanguageDic
			// gains or changes an entry after CommKey has been touched, the next read of this
			// property sees the new value.
			get
			{
				// The literal must stay identical to the property name. Renaming the property does
				// not change this string, so a rename made in only one place leaves the property
				// reading the entry under the old name. For example, reading CommKey.Comm_Key2475
				// evaluates LanguageDic["Comm_Key2475"] and hands that object straight back to the
				// caller.
				return LanguageDic["Comm_Key2475"];
			}
		}
		/// <summary>
		/// The properties run in ascending order, one number apart, so Comm_Key2476 follows
		/// Comm_Key2475 directly. Keeping that order when adding a key lets a reader find any
		/// property by its number alone.
		/// </summary>
		public static System.Windows.ComponentResourceKey Comm_Key2476
		{
			get 
			{
				 // There is no branching, defaulting or type conversion in the getter. Whatever
				 // LanguageDic returns for "Comm_Key2476" is exactly what the caller receives, so
				 // any fallback behaviour for an absent key belongs to LanguageDic, not to this
				 // property.
				 return LanguageDic["Comm_Key2476"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2477
		{
			get 
			{
				 return LanguageDic["Comm_Key2477"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2478
		{
			get 
			{
				 return LanguageDic["Comm_Key2478"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2479
		{
			get 
			{
				 return LanguageDic["Comm_Key2479"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2480
		{
			get 
			{
				 return LanguageDic["Comm_Key2480"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2481
		{
			get 
			{
				 return LanguageDic["Comm_Key2481"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2482
		{
			get 
			{
				 return LanguageDic["Comm_Key2482"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2483
		{
			get 
			{
				 return LanguageDic["Comm_Key2483"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2484
		{
			get 
			{
				 return LanguageDic["Comm_Key2484"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2485
		{
			get 
			{
				 return LanguageDic["Comm_Key2485"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2486
		{
			get 
			{
				 return LanguageDic["Comm_Key2486"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2487
		{
			get 
			{
				 return LanguageDic["Comm_Key2487"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2488
		{
			get 
			{
				 return LanguageDic["Comm_Key2488"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2489
		{
			get 
			{
				 return LanguageDic["Comm_Key2489"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2490
		{
			get 
			{
				 return LanguageDic["Comm_Key2490"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2491
		{
			get 
			{
				 return LanguageDic["Comm_Key2491"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2492
		{
			get 
			{
				 return LanguageDic["Comm_Key2492"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2493
		{
			get 
			{
				 return LanguageDic["Comm_Key2493"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2494
		{
			get 
			{
				 return LanguageDic["Comm_Key2494"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2495
		{
			get 
			{
				 return LanguageDic["Comm_Key2495"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2496
		{
			get 
			{
				 return LanguageDic["Comm_Key2496"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2497
		{
			get 
			{
				 return LanguageDic["Comm_Key2497"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2498
		{
			get 
			{
				 return LanguageDic["Comm_Key2498"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2499
		{
			get 
			{
				 return LanguageDic["Comm_Key2499"];
			}

		}
		/// <summary>
		/// The properties share nothing except LanguageDic itself. For example, a read of
		/// Comm_Key2500 and a read of Comm_Key2501 are two independent lookups under two different
		/// strings, so changing the entry for one name affects only the property whose literal
		/// spells that name.
		/// </summary>
		public static System.Windows.ComponentResourceKey Comm_Key2500
		{
			get 
			{
				 // This reads the "Comm_Key2500" entry, the same pattern as every property in this
				 // range. Editing the literal, for example mistyping it as "Comm_Key2050", would
				 // silently point this property at a different entry, because the compiler checks
				 // only that the argument is a string.
				 return LanguageDic["Comm_Key2500"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2501
		{
			get 
			{
				 return LanguageDic["Comm_Key2501"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2502
		{
			get 
			{
				 return LanguageDic["Comm_Key2502"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2503
		{
			get 
			{
				 return LanguageDic["Comm_Key2503"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2504
		{
			get 
			{
				 return LanguageDic["Comm_Key2504"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2505
		{
			get 
			{
				 return LanguageDic["Comm_Key2505"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2506
		{
			get 
			{
				 return LanguageDic["Comm_Key2506"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2507
		{
			get 
			{
				 return LanguageDic["Comm_Key2507"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2508
		{
			get 
			{
				 return LanguageDic["Comm_Key2508"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2509
		{
			get 
			{
				 return LanguageDic["Comm_Key2509"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2510
		{
			get 
			{
				 return LanguageDic["Comm_Key2510"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2511
		{
			get 
			{
				 return LanguageDic["Comm_Key2511"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2512
		{
			get 
			{
				 return LanguageDic["Comm_Key2512"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2513
		{
			get 
			{
				 return LanguageDic["Comm_Key2513"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2514
		{
			get 
			{
				 return LanguageDic["Comm_Key2514"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2515
		{
			get 
			{
				 return LanguageDic["Comm_Key2515"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2516
		{
			get 
			{
				 return LanguageDic["Comm_Key2516"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2517
		{
			get 
			{
				 return LanguageDic["Comm_Key2517"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2518
		{
			get 
			{
				 return LanguageDic["Comm_Key2518"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2519
		{
			get 
			{
				 return LanguageDic["Comm_Key2519"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2520
		{
			get 
			{
				 return LanguageDic["Comm_Key2520"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2521
		{
			get 
			{
				 return LanguageDic["Comm_Key2521"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2522
		{
			get 
			{
				 return LanguageDic["Comm_Key2522"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2523
		{
			get 
			{
				 return LanguageDic["Comm_Key2523"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2524
		{
			get 
			{
				 return LanguageDic["Comm_Key2524"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2525
		{
			get 
			{
				 return LanguageDic["Comm_Key2525"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2526
		{
			get 
			{
				 return LanguageDic["Comm_Key2526"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2527
		{
			get 
			{
				 return LanguageDic["Comm_Key2527"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2528
		{
			get 
			{
				 return LanguageDic["Comm_Key2528"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2529
		{
			get 
			{
				 return LanguageDic["Comm_Key2529"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2530
		{
			get 
			{
				 return LanguageDic["Comm_Key2530"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2531
		{
			get 
			{
				 return LanguageDic["Comm_Key2531"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2532
		{
			get 
			{
				 return LanguageDic["Comm_Key2532"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2533
		{
			get 
			{
				 return LanguageDic["Comm_Key2533"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2534
		{
			get 
			{
				 return LanguageDic["Comm_Key2534"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2535
		{
			get 
			{
				 return LanguageDic["Comm_Key2535"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2536
		{
			get 
			{
				 return LanguageDic["Comm_Key2536"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2537
		{
			get 
			{
				 return LanguageDic["Comm_Key2537"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2538
		{
			get 
			{
				 return LanguageDic["Comm_Key2538"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2539
		{
			get 
			{
				 return LanguageDic["Comm_Key2539"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2540
		{
			get 
			{
				 return LanguageDic["Comm_Key2540"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2541
		{
			get 
			{
				 return LanguageDic["Comm_Key2541"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2542
		{
			get 
			{
				 return LanguageDic["Comm_Key2542"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2543
		{
			get 
			{
				 return LanguageDic["Comm_Key2543"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2544
		{
			get 
			{
				 return LanguageDic["Comm_Key2544"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2545
		{
			get 
			{
				 return LanguageDic["Comm_Key2545"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2546
		{
			get 
			{
				 return LanguageDic["Comm_Key2546"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2547
		{
			get 
			{
				 return LanguageDic["Comm_Key2547"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2548
		{
			get 
			{
				 return LanguageDic["Comm_Key2548"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2549
		{
			get 
			{
				 return LanguageDic["Comm_Key2549"];
			}

		}
		/// <summary>
		/// Because the property is public and static, any code that references this assembly can
		/// read it without an instance, as CommKey.Comm_Key2550. In XAML, a static property like
		/// this one is reachable through the x:Static markup extension.
		/// </summary>
		public static System.Windows.ComponentResourceKey Comm_Key2550
		{
			get 
			{
				 // A ComponentResourceKey identifies a resource by pairing a type with a resource
				 // id. The value returned here is used as a key under which a resource is found,
				 // not as the displayed content itself.
				 return LanguageDic["Comm_Key2550"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2551
		{
			get 
			{
				 return LanguageDic["Comm_Key2551"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2552
		{
			get 
			{
				 return LanguageDic["Comm_Key2552"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2553
		{
			get 
			{
				 return LanguageDic["Comm_Key2553"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2554
		{
			get 
			{
				 return LanguageDic["Comm_Key2554"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2555
		{
			get 
			{
				 return LanguageDic["Comm_Key2555"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2556
		{
			get 
			{
				 return LanguageDic["Comm_Key2556"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2557
		{
			get 
			{
				 return LanguageDic["Comm_Key2557"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2558
		{
			get 
			{
				 return LanguageDic["Comm_Key2558"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2559
		{
			get 
			{
				 return LanguageDic["Comm_Key2559"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2560
		{
			get 
			{
				 return LanguageDic["Comm_Key2560"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2561
		{
			get 
			{
				 return LanguageDic["Comm_Key2561"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2562
		{
			get 
			{
				 return LanguageDic["Comm_Key2562"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2563
		{
			get 
			{
				 return LanguageDic["Comm_Key2563"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2564
		{
			get 
			{
				 return LanguageDic["Comm_Key2564"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2565
		{
			get 
			{
				 return LanguageDic["Comm_Key2565"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2566
		{
			get 
			{
				 return LanguageDic["Comm_Key2566"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2567
		{
			get 
			{
				 return LanguageDic["Comm_Key2567"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2568
		{
			get 
			{
				 return LanguageDic["Comm_Key2568"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2569
		{
			get 
			{
				 return LanguageDic["Comm_Key2569"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2570
		{
			get 
			{
				 return LanguageDic["Comm_Key2570"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2571
		{
			get 
			{
				 return LanguageDic["Comm_Key2571"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2572
		{
			get 
			{
				 return LanguageDic["Comm_Key2572"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2573
		{
			get 
			{
				 return LanguageDic["Comm_Key2573"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2574
		{
			get 
			{
				 return LanguageDic["Comm_Key2574"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2575
		{
			get 
			{
				 return LanguageDic["Comm_Key2575"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2576
		{
			get 
			{
				 return LanguageDic["Comm_Key2576"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2577
		{
			get 
			{
				 return LanguageDic["Comm_Key2577"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2578
		{
			get 
			{
				 return LanguageDic["Comm_Key2578"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2579
		{
			get 
			{
				 return LanguageDic["Comm_Key2579"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2580
		{
			get 
			{
				 return LanguageDic["Comm_Key2580"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2581
		{
			get 
			{
				 return LanguageDic["Comm_Key2581"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2582
		{
			get 
			{
				 return LanguageDic["Comm_Key2582"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2583
		{
			get 
			{
				 return LanguageDic["Comm_Key2583"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2584
		{
			get 
			{
				 return LanguageDic["Comm_Key2584"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2585
		{
			get 
			{
				 return LanguageDic["Comm_Key2585"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2586
		{
			get 
			{
				 return LanguageDic["Comm_Key2586"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2587
		{
			get 
			{
				 return LanguageDic["Comm_Key2587"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2588
		{
			get 
			{
				 return LanguageDic["Comm_Key2588"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2589
		{
			get 
			{
				 return LanguageDic["Comm_Key2589"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2590
		{
			get 
			{
				 return LanguageDic["Comm_Key2590"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2591
		{
			get 
			{
				 return LanguageDic["Comm_Key2591"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2592
		{
			get 
			{
				 return LanguageDic["Comm_Key2592"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2593
		{
			get 
			{
				 return LanguageDic["Comm_Key2593"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2594
		{
			get 
			{
				 return LanguageDic["Comm_Key2594"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2595
		{
			get 
			{
				 return LanguageDic["Comm_Key2595"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2596
		{
			get 
			{
				 return LanguageDic["Comm_Key2596"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2597
		{
			get 
			{
				 return LanguageDic["Comm_Key2597"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2598
		{
			get 
			{
				 return LanguageDic["Comm_Key2598"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2599
		{
			get 
			{
				 return LanguageDic["Comm_Key2599"];
			}

		}
		/// <summary>
		/// Within this class, reading the property has no side effect: it neither stores the result
		/// nor tracks access. Reading Comm_Key2600 ten times therefore performs ten lookups of
		/// "Comm_Key2600" in LanguageDic, each returning what the entry holds at that moment.
		/// </summary>
		public static System.Windows.ComponentResourceKey Comm_Key2600
		{
			get 
			{
				 return LanguageDic["Comm_Key2600"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2601
		{
			get 
			{
				 return LanguageDic["Comm_Key2601"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2602
		{
			get 
			{
				 return LanguageDic["Comm_Key2602"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2603
		{
			get 
			{
				 return LanguageDic["Comm_Key2603"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2604
		{
			get 
			{
				 return LanguageDic["Comm_Key2604"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2605
		{
			get 
			{
				 return LanguageDic["Comm_Key2605"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2606
		{
			get 
			{
				 return LanguageDic["Comm_Key2606"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2607
		{
			get 
			{
				 return LanguageDic["Comm_Key2607"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2608
		{
			get 
			{
				 return LanguageDic["Comm_Key2608"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2609
		{
			get 
			{
				 return LanguageDic["Comm_Key2609"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2610
		{
			get 
			{
				 return LanguageDic["Comm_Key2610"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2611
		{
			get 
			{
				 return LanguageDic["Comm_Key2611"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2612
		{
			get 
			{
				 return LanguageDic["Comm_Key2612"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2613
		{
			get 
			{
				 return LanguageDic["Comm_Key2613"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2614
		{
			get 
			{
				 return LanguageDic["Comm_Key2614"];
			}

		}
		public static System.Windows.ComponentResourceKey Comm_Key2615
		{
			get 
			{
				 return LanguageDic["Comm_Key2615"];
			}

		}
		/// <summary>
		/// Comm_Key2616 is the last of the properties written with tab indentation and a blank line
		/// before the closing brace. Layout differences from here on do not change what any getter
		/// does.
		/// </summary>
		public static System.Windows.ComponentResourceKey Comm_Key2616
		{
			get 
			{
				 return LanguageDic["Comm_Key2616"];
			}

		}





		/// <summary>
		/// The blank lines above this property have no effect on compilation. Comm_Key2617
		/// continues the sequence directly after Comm_Key2616 with the same lookup-by-own-name
		/// rule.
		/// </summary>
		public static System.Windows.ComponentResourceKey Comm_Key2617
		{
			get 
			{
				 return LanguageDic["Comm_Key2617"];
			}

		}

        /// <summary>
        /// Indentation switches to spaces from this property onward. The accessor is unchanged: it
        /// still returns LanguageDic indexed by the literal "Comm_Key2618", which matches the
        /// property name.
        /// </summary>
        public static System.Windows.ComponentResourceKey Comm_Key2618
        {
            get
            {
                // Example: reading CommKey.Comm_Key2618 evaluates LanguageDic["Comm_Key2618"].
                // Only the literal differs between these getters, so checking that the digits in
                // the string match the digits in the property name is the main thing to verify
                // when editing one.
                return LanguageDic["Comm_Key2618"];
            }

        }
        public static System.Windows.ComponentResourceKey Comm_Key2619
        {
            get
            {
                return LanguageDic["Comm_Key2619"];
            }

        }
        public static System.Windows.ComponentResourceKey Comm_Key2620
        {
            get
            {
                return LanguageDic["Comm_Key2620"];
            }

        }
        public static System.Windows.ComponentResourceKey Comm_Key2621
        {
            get
            {
                return LanguageDic["Comm_Key2621"];
            }

        }
        public static System.Windows.ComponentResourceKey Comm_Key2622
        {
            get
            {
                return LanguageDic["Comm_Key2622"];
            }

        }

        /// <summary>
        /// From here most properties use a single-line get accessor. The compiler treats get {
        /// return x; } on one line exactly like the multi-line block form, so either layout gives
        /// identical behaviour when keys are added.
        /// </summary>
        public static System.Windows.ComponentResourceKey Comm_Key2623
        {
            // As before, the getter reads LanguageDic on each call and caches nothing. The single
            // line holds the whole accessor, so the literal and the property name sit only two
            // lines apart here and are easy to compare.
            get { return LanguageDic["Comm_Key2623"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2624
        {
            get { return LanguageDic["Comm_Key2624"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2625
        {
            get { return LanguageDic["Comm_Key2625"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2626
        {
            get { return LanguageDic["Comm_Key2626"]; }
        }

        /// <summary>
        /// Comm_Key2627 returns to the multi-line accessor layout in the middle of the compact run.
        /// It behaves the same as its neighbours: a fresh lookup of "Comm_Key2627" on every read.
        /// </summary>
        public static System.Windows.ComponentResourceKey Comm_Key2627
        {
            get
            {
                return LanguageDic["Comm_Key2627"];
            }

        }
        public static System.Windows.ComponentResourceKey Comm_Key2628
        {
            get { return LanguageDic["Comm_Key2628"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2629
        {
            get { return LanguageDic["Comm_Key2629"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2630
        {
            get { return LanguageDic["Comm_Key2630"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2631
        {
            get { return LanguageDic["Comm_Key2631"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2632
        {
            get { return LanguageDic["Comm_Key2632"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2633
        {
            get { return LanguageDic["Comm_Key2633"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2634
        {
            get { return LanguageDic["Comm_Key2634"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2635
        {
            get { return LanguageDic["Comm_Key2635"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2636
        {
            get { return LanguageDic["Comm_Key2636"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2637
        {
            get { return LanguageDic["Comm_Key2637"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2638
        {
            get { return LanguageDic["Comm_Key2638"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2639
        {
            get { return LanguageDic["Comm_Key2639"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2640
        {
            get { return LanguageDic["Comm_Key2640"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2641
        {
            get { return LanguageDic["Comm_Key2641"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2642
        {
            get { return LanguageDic["Comm_Key2642"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2643
        {
            get { return LanguageDic["Comm_Key2643"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2644
        {
            get { return LanguageDic["Comm_Key2644"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2645
        {
            get { return LanguageDic["Comm_Key2645"]; }
        }
        /// <summary>
        /// Counting the inclusive range 2475 to 2698 gives 2698 − 2475 + 1 = 224 properties in this
        /// part of the class, each mapped to its own distinct string. No two properties here read
        /// the same LanguageDic entry.
        /// </summary>
        public static System.Windows.ComponentResourceKey Comm_Key2646
        {
            get { return LanguageDic["Comm_Key2646"]; }
        }
        /// <summary>
        /// A new key in this numbered series needs two matching pieces to give a meaningful result.
        /// One is a property here whose literal equals its name, and the other is an entry in
        /// LanguageDic stored under that same string.
        /// </summary>
        public static System.Windows.ComponentResourceKey Comm_Key2647
        {
            get { return LanguageDic["Comm_Key2647"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2648
        {
            get { return LanguageDic["Comm_Key2648"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2649
        {
            get { return LanguageDic["Comm_Key2649"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2650
        {
            get { return LanguageDic["Comm_Key2650"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2651
        {
            get { return LanguageDic["Comm_Key2651"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2652
        {
            get { return LanguageDic["Comm_Key2652"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2653
        {
            get { return LanguageDic["Comm_Key2653"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2654
        {
            get { return LanguageDic["Comm_Key2654"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2655
        {
            get { return LanguageDic["Comm_Key2655"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2656
        {
            get { return LanguageDic["Comm_Key2656"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2657
        {
            get { return LanguageDic["Comm_Key2657"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2658
        {
            get { return LanguageDic["Comm_Key2658"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2659
        {
            get { return LanguageDic["Comm_Key2659"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2660
        {
            get { return LanguageDic["Comm_Key2660"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2661
        {
            get { return LanguageDic["Comm_Key2661"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2662
        {
            get { return LanguageDic["Comm_Key2662"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2663
        {
            get { return LanguageDic["Comm_Key2663"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2664
        {
            get { return LanguageDic["Comm_Key2664"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2665
        {
            get { return LanguageDic["Comm_Key2665"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2666
        {
            get { return LanguageDic["Comm_Key2666"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2667
        {
            get { return LanguageDic["Comm_Key2667"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2668
        {
            get { return LanguageDic["Comm_Key2668"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2669
        {
            get { return LanguageDic["Comm_Key2669"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2670
        {
            get { return LanguageDic["Comm_Key2670"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2671
        {
            get { return LanguageDic["Comm_Key2671"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2672
        {
            get { return LanguageDic["Comm_Key2672"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2673
        {
            get { return LanguageDic["Comm_Key2673"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2674
        {
            get { return LanguageDic["Comm_Key2674"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2675
        {
            get { return LanguageDic["Comm_Key2675"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2676
        {
            get { return LanguageDic["Comm_Key2676"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2677
        {
            get { return LanguageDic["Comm_Key2677"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2678
        {
            get { return LanguageDic["Comm_Key2678"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2679
        {
            get { return LanguageDic["Comm_Key2679"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2680
        {
            get { return LanguageDic["Comm_Key2680"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2681
        {
            get { return LanguageDic["Comm_Key2681"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2682
        {
            get { return LanguageDic["Comm_Key2682"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2683
        {
            get { return LanguageDic["Comm_Key2683"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2684
        {
            get { return LanguageDic["Comm_Key2684"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2685
        {
            get { return LanguageDic["Comm_Key2685"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2686
        {
            get { return LanguageDic["Comm_Key2686"]; }
        }

        /// <summary>
        /// The blank line above only separates groups visually. Comm_Key2687 to Comm_Key2698 follow
        /// the same compact one-line accessor pattern, and each looks up the string that matches
        /// its own name.
        /// </summary>
        public static System.Windows.ComponentResourceKey Comm_Key2687
        {
            get { return LanguageDic["Comm_Key2687"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2688
        {
            get { return LanguageDic["Comm_Key2688"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2689
        {
            get { return LanguageDic["Comm_Key2689"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2690
        {
            get { return LanguageDic["Comm_Key2690"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2691
        {
            get { return LanguageDic["Comm_Key2691"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2692
        {
            get { return LanguageDic["Comm_Key2692"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2693
        {
            get { return LanguageDic["Comm_Key2693"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2694
        {
            get { return LanguageDic["Comm_Key2694"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2695
        {
            get { return LanguageDic["Comm_Key2695"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2696
        {
            get { return LanguageDic["Comm_Key2696"]; }
        }
        public static System.Windows.ComponentResourceKey Comm_Key2697
        {
            get { return LanguageDic["Comm_Key2697"]; }
        }
        /// <summary>
        /// Comm_Key2698 closes the numbered range. Like every property before it, it has no setter
        /// and holds no state, and each read returns the current LanguageDic entry for
        /// "Comm_Key2698".
        /// </summary>
        public static System.Windows.ComponentResourceKey Comm_Key2698
        {
            // The final lookup uses the same rule as all the others: the literal must equal the
            // property name, so a future rename must change both together.
            get { return LanguageDic["Comm_Key2698"]; }
        }
    }
}
