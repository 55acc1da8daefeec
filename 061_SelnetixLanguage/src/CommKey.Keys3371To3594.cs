/*
 * Exposes 224 read-only static properties, Comm_Key3371 through Comm_Key3594, each handing back a
 * ComponentResourceKey taken from LanguageDic. Every getter indexes LanguageDic with a string
 * literal equal to its own property name. The lookup runs anew on each read, and nothing is stored
 * in the properties. So each value reflects whatever LanguageDic holds at that moment, and
 * LanguageDic must already hold the entry before any property is read. Callers reach a key by
 * property name, for example CommKey.Comm_Key3400 in code or through x:Static in XAML, instead of
 * spelling out the dictionary string themselves.
 */
using System.Collections.Generic;
using System.Windows;

namespace Selnetix.Language
{
    public static partial class CommKey
    {
        /// <summary>
        /// Traced read: CommKey.Comm_Key3371 evaluates LanguageDic["Comm_Key3371"] and returns that
        /// object directly. No conversion, null check or fallback happens, so the caller gets
        /// exactly what the indexer yields for that string.
        /// </summary>
        public static ComponentResourceKey Comm_Key3371 { get { return LanguageDic["Comm_Key3371"]; } }
        /// <summary>
        /// The literal "Comm_Key3372" is an ordinary string, so the compiler never checks it
        /// against the property name or against LanguageDic's contents. A typo here, such as
        /// "Comm_Key3327", still compiles and shows up only when this getter is read at run time.
        /// </summary>
        public static ComponentResourceKey Comm_Key3372 { get { return LanguageDic["Comm_Key3372"]; } }
        /// <summary>
        /// The getter does not keep a copy of the result. If the entry under "Comm_Key3373" is
        /// replaced between two reads, the first read returns the old object and the second returns
        /// the new one.
        /// </summary>
        public static ComponentResourceKey Comm_Key3373 { get { return LanguageDic["Comm_Key3373"]; } }
        public static ComponentResourceKey Comm_Key3374 { get { return LanguageDic["Comm_Key3374"]; } }
        public static ComponentResourceKey Comm_Key3375 { get { return LanguageDic["Comm_Key3375"]; } }
        public static ComponentResourceKey Comm_Key3376 { get { return LanguageDic["Comm_Key3376"]; } }
        public static ComponentResourceKey Comm_Key3377 { get { return LanguageDic["Comm_Key3377"]; } }
        public static ComponentResourceKey Comm_Key3378 { get { return LanguageDic["Comm_Key3378"]; } }
        public static ComponentResourceKey Comm_Key3379 { get { return LanguageDic["Comm_Key3379"]; } }
        public static ComponentResourceKey Comm_Key3380 { get { return LanguageDic["Comm_Key3380"]; } }
        public static ComponentResourceKey Comm_Key3381 { get { return LanguageDic["Comm_Key3381"]; } }
        /// <summary>
        /// Only a getter is declared, so no caller can assign Comm_Key3382. Its value can change
        /// only through whatever is stored in LanguageDic under the matching string.
        /// </summary>
        public static ComponentResourceKey Comm_Key3382 { get { return LanguageDic["Comm_Key3382"]; } }
        public static ComponentResourceKey Comm_Key3383 { get { return LanguageDic["Comm_Key3383"]; } }
        public static ComponentResourceKey Comm_Key3384 { get { return LanguageDic["Comm_Key3384"]; } }
        public static ComponentResourceKey Comm_Key3385 { get { return LanguageDic["Comm_Key3385"]; } }
        public static ComponentResourceKey Comm_Key3386 { get { return LanguageDic["Comm_Key3386"]; } }
        public static ComponentResourceKey Comm_Key3387 { get { return LanguageDic["Comm_Key3387"]; } }
        public static ComponentResourceKey Comm_Key3388 { get { return LanguageDic["Comm_Key3388"]; } }
        public static ComponentResourceKey Comm_Key3389 { get { return LanguageDic["Comm_Key3389"]; } }
        public static ComponentResourceKey Comm_Key3390 { get { return LanguageDic["Comm_Key3390"]; } }
        public static ComponentResourceKey Comm_Key3391 { get { return LanguageDic["Comm_Key3391"]; } }
        /// <summary>
        /// Because CommKey is static, this property is reached through the class name alone, as
        /// CommKey.Comm_Key3392. No instance exists, and nothing here depends on per-object state.
        /// </summary>
        public static ComponentResourceKey Comm_Key3392 { get { return LanguageDic["Comm_Key3392"]; } }
        public static ComponentResourceKey Comm_Key3393 { get { return LanguageDic["Comm_Key3393"]; } }
        public static ComponentResourceKey Comm_Key3394 { get { return LanguageDic["Comm_Key3394"]; } }
        public static ComponentResourceKey Comm_Key3395 { get { return LanguageDic["Comm_Key3395"]; } }
        public static ComponentResourceKey Comm_Key3396 { get { return LanguageDic["Comm_Key3396"]; } }
        public static ComponentResourceKey Comm_Key3397 { get { return LanguageDic["Comm_Key3397"]; } }
        public static ComponentResourceKey Comm_Key3398 { get { return LanguageDic["Comm_Key3398"]; } }
        public static ComponentResourceKey Comm_Key3399 { get { return LanguageDic["Comm_Key3399"]; } }
        /// <summary>
        /// Numbering invariant for this block: the digits after Comm_Key in the property name equal
        /// the digits in the literal. Here both are 3400. The block runs without gaps from 3371 to
        /// 3594, which is 3594 − 3371 + 1 = 224 properties.
        /// </summary>
        public static ComponentResourceKey Comm_Key3400 { get { return LanguageDic["Comm_Key3400"]; } }
        public static ComponentResourceKey Comm_Key3401 { get { return LanguageDic["Comm_Key3401"]; } }
        public static ComponentResourceKey Comm_Key3402 { get { return LanguageDic["Comm_Key3402"]; } }
        public static ComponentResourceKey Comm_Key3403 { get { return LanguageDic["Comm_Key3403"]; } }
        public static ComponentResourceKey Comm_Key3404 { get { return LanguageDic["Comm_Key3404"]; } }
        public static ComponentResourceKey Comm_Key3405 { get { return LanguageDic["Comm_Key3405"]; } }
        public static ComponentResourceKey Comm_Key3406 { get { return LanguageDic["Comm_Key3406"]; } }
        public static ComponentResourceKey Comm_Key3407 { get { return LanguageDic["Comm_Key3407"]; } }
        public static ComponentResourceKey Comm_Key3408 { get { return LanguageDic["Comm_Key3408"]; } }
        public static ComponentResourceKey Comm_Key3409 { get { return LanguageDic["Comm_Key3409"]; } }
        public static ComponentResourceKey Comm_Key3410 { get { return LanguageDic["Comm_Key3410"]; } }
        public static ComponentResourceKey Comm_Key3411 { get { return LanguageDic["Comm_Key3411"]; } }
        /// <summary>
        /// For an absent string, the outcome is whatever LanguageDic's indexer does, whether that
        /// is an exception or some default. The getter adds no handling of its own, so that
        /// behaviour reaches the caller of Comm_Key3412 unchanged.
        /// </summary>
        public static ComponentResourceKey Comm_Key3412 { get { return LanguageDic["Comm_Key3412"]; } }
        public static ComponentResourceKey Comm_Key3413 { get { return LanguageDic["Comm_Key3413"]; } }
        public static ComponentResourceKey Comm_Key3414 { get { return LanguageDic["Comm_Key3414"]; } }
        public static ComponentResourceKey Comm_Key3415 { get { return LanguageDic["Comm_Key3415"]; } }
        public static ComponentResourceKey Comm_Key3416 { get { return LanguageDic["Comm_Key3416"]; } }
        public static ComponentResourceKey Comm_Key3417 { get { return LanguageDic["Comm_Key3417"]; } }
        public static ComponentResourceKey Comm_Key3418 { get { return LanguageDic["Comm_Key3418"]; } }
        public static ComponentResourceKey Comm_Key3419 { get { return LanguageDic["Comm_Key3419"]; } }
        public static ComponentResourceKey Comm_Key3420 { get { return LanguageDic["Comm_Key3420"]; } }
        public static ComponentResourceKey Comm_Key3421 { get { return LanguageDic["Comm_Key3421"]; } }
        /// <summary>
        /// If the entry stored under "Comm_Key3422" is null, this property returns null. Anything
        /// that uses the result as a resource key then has to cope with that, since no guard exists
        /// here.
        /// </summary>
        public static ComponentResourceKey Comm_Key3422 { get { return LanguageDic["Comm_Key3422"]; } }
        public static ComponentResourceKey Comm_Key3423 { get { return LanguageDic["Comm_Key3423"]; } }
        public static ComponentResourceKey Comm_Key3424 { get { return LanguageDic["Comm_Key3424"]; } }
        public static ComponentResourceKey Comm_Key3425 { get { return LanguageDic["Comm_Key3425"]; } }
        public static ComponentResourceKey Comm_Key3426 { get { return LanguageDic["Comm_Key3426"]; } }
        public static ComponentResourceKey Comm_Key3427 { get { return LanguageDic["Comm_Key3427"]; } }
        public static ComponentResourceKey Comm_Key3428 { get { return LanguageDic["Comm_Key3428"]; } }
        public static ComponentResourceKey Comm_Key3429 { get { return LanguageDic["Comm_Key3429"]; } }
        public static ComponentResourceKey Comm_Key3430 { get { return LanguageDic["Comm_Key3430"]; } }
        public static ComponentResourceKey Comm_Key3431 { get { return LanguageDic["Comm_Key3431"]; } }
        public static ComponentResourceKey Comm_Key3432 { get { return LanguageDic["Comm_Key3432"]; } }
        public static ComponentResourceKey Comm_Key3433 { get { return LanguageDic["Comm_Key3433"]; } }
        public static ComponentResourceKey Comm_Key3434 { get { return LanguageDic["Comm_Key3434"]; } }
        public static ComponentResourceKey Comm_Key3435 { get { return LanguageDic["Comm_Key3435"]; } }
        public static ComponentResourceKey Comm_Key3436 { get { return LanguageDic["Comm_Key3436"]; } }
        /// <summary>
        /// The order of these declarations has no effect on behaviour, because static properties
        /// are looked up by name and not by position. Keeping them sorted by number only makes a
        /// given key easy to find, for example Comm_Key3437 sitting between 3436 and 3438.
        /// </summary>
        public static ComponentResourceKey Comm_Key3437 { get { return LanguageDic["Comm_Key3437"]; } }
        public static ComponentResourceKey Comm_Key3438 { get { return LanguageDic["Comm_Key3438"]; } }
        public static ComponentResourceKey Comm_Key3439 { get { return LanguageDic["Comm_Key3439"]; } }
        public static ComponentResourceKey Comm_Key3440 { get { return LanguageDic["Comm_Key3440"]; } }
        public static ComponentResourceKey Comm_Key3441 { get { return LanguageDic["Comm_Key3441"]; } }
        public static ComponentResourceKey Comm_Key3442 { get { return LanguageDic["Comm_Key3442"]; } }
        public static ComponentResourceKey Comm_Key3443 { get { return LanguageDic["Comm_Key3443"]; } }
        public static ComponentResourceKey Comm_Key3444 { get { return LanguageDic["Comm_Key3444"]; } }
        public static ComponentResourceKey Comm_Key3445 { get { return LanguageDic["Comm_Key3445"]; } }
        public static ComponentResourceKey Comm_Key3446 { get { return LanguageDic["Comm_Key3446"]; } }
        public static ComponentResourceKey Comm_Key3447 { get { return LanguageDic["Comm_Key3447"]; } }
        public static ComponentResourceKey Comm_Key3448 { get { return LanguageDic["Comm_Key3448"]; } }
        public static ComponentResourceKey Comm_Key3449 { get { return LanguageDic["Comm_Key3449"]; } }
        public static ComponentResourceKey Comm_Key3450 { get { return LanguageDic["Comm_Key3450"]; } }
        public static ComponentResourceKey Comm_Key3451 { get { return LanguageDic["Comm_Key3451"]; } }
        /// <summary>
        /// ComponentResourceKey is the WPF resource-key type from System.Windows. What this
        /// property supplies is a key, not the final text or resource. Resolving it to an actual
        /// value happens later, wherever the key is used in a resource lookup.
        /// </summary>
        public static ComponentResourceKey Comm_Key3452 { get { return LanguageDic["Comm_Key3452"]; } }
        public static ComponentResourceKey Comm_Key3453 { get { return LanguageDic["Comm_Key3453"]; } }
        public static ComponentResourceKey Comm_Key3454 { get { return LanguageDic["Comm_Key3454"]; } }
        public static ComponentResourceKey Comm_Key3455 { get { return LanguageDic["Comm_Key3455"]; } }
        public static ComponentResourceKey Comm_Key3456 { get { return LanguageDic["Comm_Key3456"]; } }
        public static ComponentResourceKey Comm_Key3457 { get { return LanguageDic["Comm_Key3457"]; } }
        public static ComponentResourceKey Comm_Key3458 { get { return LanguageDic["Comm_Key3458"]; } }
        public static ComponentResourceKey Comm_Key3459 { get { return LanguageDic["Comm_Key3459"]; } }
        public static ComponentResourceKey Comm_Key3460 { get { return LanguageDic["Comm_Key3460"]; } }
        public static ComponentResourceKey Comm_Key3461 { get { return LanguageDic["Comm_Key3461"]; } }
        /// <summary>
        /// Two properties can never share a name, because the compiler rejects that. Two literals
        /// could name the same dictionary entry, though. Every literal in this block is distinct,
        /// so Comm_Key3462 reads only the "Comm_Key3462" entry.
        /// </summary>
        public static ComponentResourceKey Comm_Key3462 { get { return LanguageDic["Comm_Key3462"]; } }
        public static ComponentResourceKey Comm_Key3463 { get { return LanguageDic["Comm_Key3463"]; } }
        public static ComponentResourceKey Comm_Key3464 { get { return LanguageDic["Comm_Key3464"]; } }
        public static ComponentResourceKey Comm_Key3465 { get { return LanguageDic["Comm_Key3465"]; } }
        public static ComponentResourceKey Comm_Key3466 { get { return LanguageDic["Comm_Key3466"]; } }
        public static ComponentResourceKey Comm_Key3467 { get { return LanguageDic["Comm_Key3467"]; } }
        public static ComponentResourceKey Comm_Key3468 { get { return LanguageDic["Comm_Key3468"]; } }
        public static ComponentResourceKey Comm_Key3469 { get { return LanguageDic["Comm_Key3469"]; } }
        public static ComponentResourceKey Comm_Key3470 { get { return LanguageDic["Comm_Key3470"]; } }
        public static ComponentResourceKey Comm_Key3471 { get { return LanguageDic["Comm_Key3471"]; } }
        public static ComponentResourceKey Comm_Key3472 { get { return LanguageDic["Comm_Key3472"]; } }
        public static ComponentResourceKey Comm_Key3473 { get { return LanguageDic["Comm_Key3473"]; } }
        public static ComponentResourceKey Comm_Key3474 { get { return LanguageDic["Comm_Key3474"]; } }
        public static ComponentResourceKey Comm_Key3475 { get { return LanguageDic["Comm_Key3475"]; } }
        public static ComponentResourceKey Comm_Key3476 { get { return LanguageDic["Comm_Key3476"]; } }
        /// <summary>
        /// Each read costs one indexer call on LanguageDic with a fresh argument, the constant
        /// string "Comm_Key3477". A caller that reads this property in a tight loop repeats that
        /// lookup every time, because no result is held between calls.
        /// </summary>
        public static ComponentResourceKey Comm_Key3477 { get { return LanguageDic["Comm_Key3477"]; } }
        public static ComponentResourceKey Comm_Key3478 { get { return LanguageDic["Comm_Key3478"]; } }
        public static ComponentResourceKey Comm_Key3479 { get { return LanguageDic["Comm_Key3479"]; } }
        public static ComponentResourceKey Comm_Key3480 { get { return LanguageDic["Comm_Key3480"]; } }
        public static ComponentResourceKey Comm_Key3481 { get { return LanguageDic["Comm_Key3481"]; } }
        public static ComponentResourceKey Comm_Key3482 { get { return LanguageDic["Comm_Key3482"]; } }
        public static ComponentResourceKey Comm_Key3483 { get { return LanguageDic["Comm_Key3483"]; } }
        public static ComponentResourceKey Comm_Key3484 { get { return LanguageDic["Comm_Key3484"]; } }
        public static ComponentResourceKey Comm_Key3485 { get { return LanguageDic["Comm_Key3485"]; } }
        public static ComponentResourceKey Comm_Key3486 { get { return LanguageDic["Comm_Key3486"]; } }
        public static ComponentResourceKey Comm_Key3487 { get { return LanguageDic["Comm_Key3487"]; } }
        public static ComponentResourceKey Comm_Key3488 { get { return LanguageDic["Comm_Key3488"]; } }
        public static ComponentResourceKey Comm_Key3489 { get { return LanguageDic["Comm_Key3489"]; } }
        public static ComponentResourceKey Comm_Key3490 { get { return LanguageDic["Comm_Key3490"]; } }
        public static ComponentResourceKey Comm_Key3491 { get { return LanguageDic["Comm_Key3491"]; } }
        /// <summary>
        /// Renaming this property without changing its literal keeps the old dictionary lookup
        /// under a new public name. Changing only the literal keeps the public name but points it
        /// at another entry. Either change breaks the rule that name and literal match, as in
        /// Comm_Key3492 paired with "Comm_Key3492".
        /// </summary>
        public static ComponentResourceKey Comm_Key3492 { get { return LanguageDic["Comm_Key3492"]; } }
        public static ComponentResourceKey Comm_Key3493 { get { return LanguageDic["Comm_Key3493"]; } }
        public static ComponentResourceKey Comm_Key3494 { get { return LanguageDic["Comm_Key3494"]; } }
        public static ComponentResourceKey Comm_Key3495 { get { return LanguageDic["Comm_Key3495"]; } }
        public static ComponentResourceKey Comm_Key3496 { get { return LanguageDic["Comm_Key3496"]; } }
        public static ComponentResourceKey Comm_Key3497 { get { return LanguageDic["Comm_Key3497"]; } }
        public static ComponentResourceKey Comm_Key3498 { get { return LanguageDic["Comm_Key3498"]; } }
        public static ComponentResourceKey Comm_Key3499 { get { return LanguageDic["Comm_Key3499"]; } }
        /// <summary>
        /// Comm_Key3500 follows the same pattern as every other member. The round number carries no
        /// special meaning in this code. Its getter is handled like every other getter.
        /// </summary>
        public static ComponentResourceKey Comm_Key3500 { get { return LanguageDic["Comm_Key3500"]; } }
        public static ComponentResourceKey Comm_Key3501 { get { return LanguageDic["Comm_Key3501"]; } }
        public static ComponentResourceKey Comm_Key3502 { get { return LanguageDic["Comm_Key3502"]; } }
        public static ComponentResourceKey Comm_Key3503 { get { return LanguageDic["Comm_Key3503"]; } }
        public static ComponentResourceKey Comm_Key3504 { get { return LanguageDic["Comm_Key3504"]; } }
        public static ComponentResourceKey Comm_Key3505 { get { return LanguageDic["Comm_Key3505"]; } }
        public static ComponentResourceKey Comm_Key3506 { get { return LanguageDic["Comm_Key3506"]; } }
        public static ComponentResourceKey Comm_Key3507 { get { return LanguageDic["Comm_Key3507"]; } }
        public static ComponentResourceKey Comm_Key3508 { get { return LanguageDic["Comm_Key3508"]; } }
        public static ComponentResourceKey Comm_Key3509 { get { return LanguageDic["Comm_Key3509"]; } }
        public static ComponentResourceKey Comm_Key3510 { get { return LanguageDic["Comm_Key3510"]; } }
        public static ComponentResourceKey Comm_Key3511 { get { return LanguageDic["Comm_Key3511"]; } }
        /// <summary>
        /// A call site that stores the returned ComponentResourceKey in its own field keeps that
        /// object even if LanguageDic later maps "Comm_Key3512" to something else. Only code that
        /// reads the property again will see the newer entry.
        /// </summary>
        public static ComponentResourceKey Comm_Key3512 { get { return LanguageDic["Comm_Key3512"]; } }
        public static ComponentResourceKey Comm_Key3513 { get { return LanguageDic["Comm_Key3513"]; } }
        public static ComponentResourceKey Comm_Key3514 { get { return LanguageDic["Comm_Key3514"]; } }
        public static ComponentResourceKey Comm_Key3515 { get { return LanguageDic["Comm_Key3515"]; } }
        public static ComponentResourceKey Comm_Key3516 { get { return LanguageDic["Comm_Key3516"]; } }
        public static ComponentResourceKey Comm_Key3517 { get { return LanguageDic["Comm_Key3517"]; } }
        public static ComponentResourceKey Comm_Key3518 { get { return LanguageDic["Comm_Key3518"]; } }
        public static ComponentResourceKey Comm_Key3519 { get { return LanguageDic["Comm_Key3519"]; } }
        public static ComponentResourceKey Comm_Key3520 { get { return LanguageDic["Comm_Key3520"]; } }
        public static ComponentResourceKey Comm_Key3521 { get { return LanguageDic["Comm_Key3521"]; } }
        public static ComponentResourceKey Comm_Key3522 { get { return LanguageDic["Comm_Key3522"]; } }
        public static ComponentResourceKey Comm_Key3523 { get { return LanguageDic["Comm_Key3523"]; } }
        public static ComponentResourceKey Comm_Key3524 { get { return LanguageDic["Comm_Key3524"]; } }
        public static ComponentResourceKey Comm_Key3525 { get { return LanguageDic["Comm_Key3525"]; } }
        public static ComponentResourceKey Comm_Key3526 { get { return LanguageDic["Comm_Key3526"]; } }
        /// <summary>
        /// Evaluation is lazy per property. Nothing touches "Comm_Key3527" until some code reads
        /// Comm_Key3527. A missing or faulty entry therefore stays hidden until the first read of
        /// this particular member, not when CommKey is first used.
        /// </summary>
        public static ComponentResourceKey Comm_Key3527 { get { return LanguageDic["Comm_Key3527"]; } }
        public static ComponentResourceKey Comm_Key3528 { get { return LanguageDic["Comm_Key3528"]; } }
        public static ComponentResourceKey Comm_Key3529 { get { return LanguageDic["Comm_Key3529"]; } }
        public static ComponentResourceKey Comm_Key3530 { get { return LanguageDic["Comm_Key3530"]; } }
        public static ComponentResourceKey Comm_Key3531 { get { return LanguageDic["Comm_Key3531"]; } }
        public static ComponentResourceKey Comm_Key3532 { get { return LanguageDic["Comm_Key3532"]; } }
        public static ComponentResourceKey Comm_Key3533 { get { return LanguageDic["Comm_Key3533"]; } }
        public static ComponentResourceKey Comm_Key3534 { get { return LanguageDic["Comm_Key3534"]; } }
        public static ComponentResourceKey Comm_Key3535 { get { return LanguageDic["Comm_Key3535"]; } }
        public static ComponentResourceKey Comm_Key3536 { get { return LanguageDic["Comm_Key3536"]; } }
        public static ComponentResourceKey Comm_Key3537 { get { return LanguageDic["Comm_Key3537"]; } }
        public static ComponentResourceKey Comm_Key3538 { get { return LanguageDic["Comm_Key3538"]; } }
        public static ComponentResourceKey Comm_Key3539 { get { return LanguageDic["Comm_Key3539"]; } }
        public static ComponentResourceKey Comm_Key3540 { get { return LanguageDic["Comm_Key3540"]; } }
        public static ComponentResourceKey Comm_Key3541 { get { return LanguageDic["Comm_Key3541"]; } }
        /// <summary>
        /// The braces-and-return getter body behaves the same as an expression-bodied getter
        /// returning LanguageDic["Comm_Key3542"]. Rewriting it in either form changes nothing, as
        /// long as the literal is kept.
        /// </summary>
        public static ComponentResourceKey Comm_Key3542 { get { return LanguageDic["Comm_Key3542"]; } }
        public static ComponentResourceKey Comm_Key3543 { get { return LanguageDic["Comm_Key3543"]; } }
        public static ComponentResourceKey Comm_Key3544 { get { return LanguageDic["Comm_Key3544"]; } }
        public static ComponentResourceKey Comm_Key3545 { get { return LanguageDic["Comm_Key3545"]; } }
        public static ComponentResourceKey Comm_Key3546 { get { return LanguageDic["Comm_Key3546"]; } }
        public static ComponentResourceKey Comm_Key3547 { get { return LanguageDic["Comm_Key3547"]; } }
        public static ComponentResourceKey Comm_Key3548 { get { return LanguageDic["Comm_Key3548"]; } }
        public static ComponentResourceKey Comm_Key3549 { get { return LanguageDic["Comm_Key3549"]; } }
        public static ComponentResourceKey Comm_Key3550 { get { return LanguageDic["Comm_Key3550"]; } }
        public static ComponentResourceKey Comm_Key3551 { get { return LanguageDic["Comm_Key3551"]; } }
        public static ComponentResourceKey Comm_Key3552 { get { return LanguageDic["Comm_Key3552"]; } }
        public static ComponentResourceKey Comm_Key3553 { get { return LanguageDic["Comm_Key3553"]; } }
        public static ComponentResourceKey Comm_Key3554 { get { return LanguageDic["Comm_Key3554"]; } }
        public static ComponentResourceKey Comm_Key3555 { get { return LanguageDic["Comm_Key3555"]; } }
        public static ComponentResourceKey Comm_Key3556 { get { return LanguageDic["Comm_Key3556"]; } }
        /// <summary>
        /// Reading Comm_Key3557 performs no write to LanguageDic or to any other state. It is a
        /// pure read, so its only effects are those of the indexer itself.
        /// </summary>
        public static ComponentResourceKey Comm_Key3557 { get { return LanguageDic["Comm_Key3557"]; } }
        public static ComponentResourceKey Comm_Key3558 { get { return LanguageDic["Comm_Key3558"]; } }
        public static ComponentResourceKey Comm_Key3559 { get { return LanguageDic["Comm_Key3559"]; } }
        public static ComponentResourceKey Comm_Key3560 { get { return LanguageDic["Comm_Key3560"]; } }
        public static ComponentResourceKey Comm_Key3561 { get { return LanguageDic["Comm_Key3561"]; } }
        public static ComponentResourceKey Comm_Key3562 { get { return LanguageDic["Comm_Key3562"]; } }
        public static ComponentResourceKey Comm_Key3563 { get { return LanguageDic["Comm_Key3563"]; } }
        public static ComponentResourceKey Comm_Key3564 { get { return LanguageDic["Comm_Key3564"]; } }
        public static ComponentResourceKey Comm_Key3565 { get { return LanguageDic["Comm_Key3565"]; } }
        public static ComponentResourceKey Comm_Key3566 { get { return LanguageDic["Comm_Key3566"]; } }
        public static ComponentResourceKey Comm_Key3567 { get { return LanguageDic["Comm_Key3567"]; } }
        public static ComponentResourceKey Comm_Key3568 { get { return LanguageDic["Comm_Key3568"]; } }
        public static ComponentResourceKey Comm_Key3569 { get { return LanguageDic["Comm_Key3569"]; } }
        public static ComponentResourceKey Comm_Key3570 { get { return LanguageDic["Comm_Key3570"]; } }
        public static ComponentResourceKey Comm_Key3571 { get { return LanguageDic["Comm_Key3571"]; } }
        /// <summary>
        /// Text that other code builds at run time, such as "Comm_Key" + 3572, would reach the same
        /// dictionary entry as this property. It would bypass this typed accessor, though, so a
        /// rename here would not be caught at those call sites.
        /// </summary>
        public static ComponentResourceKey Comm_Key3572 { get { return LanguageDic["Comm_Key3572"]; } }
        public static ComponentResourceKey Comm_Key3573 { get { return LanguageDic["Comm_Key3573"]; } }
        public static ComponentResourceKey Comm_Key3574 { get { return LanguageDic["Comm_Key3574"]; } }
        public static ComponentResourceKey Comm_Key3575 { get { return LanguageDic["Comm_Key3575"]; } }
        public static ComponentResourceKey Comm_Key3576 { get { return LanguageDic["Comm_Key3576"]; } }
        public static ComponentResourceKey Comm_Key3577 { get { return LanguageDic["Comm_Key3577"]; } }
        public static ComponentResourceKey Comm_Key3578 { get { return LanguageDic["Comm_Key3578"]; } }
        public static ComponentResourceKey Comm_Key3579 { get { return LanguageDic["Comm_Key3579"]; } }
        public static ComponentResourceKey Comm_Key3580 { get { return LanguageDic["Comm_Key3580"]; } }
        public static ComponentResourceKey Comm_Key3581 { get { return LanguageDic["Comm_Key3581"]; } }
        /// <summary>
        /// Removing this property makes every compiled reference to CommKey.Comm_Key3582 fail to
        /// build. Removing only the "Comm_Key3582" entry from LanguageDic leaves the build intact
        /// and moves the failure to run time.
        /// </summary>
        public static ComponentResourceKey Comm_Key3582 { get { return LanguageDic["Comm_Key3582"]; } }
        public static ComponentResourceKey Comm_Key3583 { get { return LanguageDic["Comm_Key3583"]; } }
        public static ComponentResourceKey Comm_Key3584 { get { return LanguageDic["Comm_Key3584"]; } }
        public static ComponentResourceKey Comm_Key3585 { get { return LanguageDic["Comm_Key3585"]; } }
        public static ComponentResourceKey Comm_Key3586 { get { return LanguageDic["Comm_Key3586"]; } }
        public static ComponentResourceKey Comm_Key3587 { get { return LanguageDic["Comm_Key3587"]; } }
        public static ComponentResourceKey Comm_Key3588 { get { return LanguageDic["Comm_Key3588"]; } }
        public static ComponentResourceKey Comm_Key3589 { get { return LanguageDic["Comm_Key3589"]; } }
        public static ComponentResourceKey Comm_Key3590 { get { return LanguageDic["Comm_Key3590"]; } }
        public static ComponentResourceKey Comm_Key3591 { get { return LanguageDic["Comm_Key3591"]; } }
        /// <summary>
        /// A new key added to this block follows the same shape: a public static
        /// ComponentResourceKey getter named Comm_KeyN that returns LanguageDic["Comm_KeyN"].
        /// LanguageDic must also receive a "Comm_KeyN" entry before the new property is read.
        /// </summary>
        public static ComponentResourceKey Comm_Key3592 { get { return LanguageDic["Comm_Key3592"]; } }
        public static ComponentResourceKey Comm_Key3593 { get { return LanguageDic["Comm_Key3593"]; } }
        /// <summary>
        /// Comm_Key3594 is the last member of the block, and it closes the contiguous range that
        /// began at 3371. Like the rest, it reads LanguageDic on every access and passes the stored
        /// ComponentResourceKey straight to the caller.
        /// </summary>
        public static ComponentResourceKey Comm_Key3594 { get { return LanguageDic["Comm_Key3594"]; } }
    }
}
