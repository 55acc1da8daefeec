/*
 * Exposes the numbered localization keys Comm_Key4491 through Comm_Key4714 as 224 read-only static
 * properties of the partial CommKey class. Every getter indexes LanguageDic with a string literal
 * that spells out its own property name, and returns the ComponentResourceKey found there.
 * LanguageDic is therefore the single shared state that every property here depends on. Nothing is
 * computed, cached or validated in this code, so each read returns whatever entry LanguageDic
 * supplies for that literal at that moment. The XML summaries describe the intended wording, but
 * what the user sees comes only from the resource that the returned key identifies.
 */
using System.Collections.Generic;
using System.Windows;

namespace Selnetix.Language
{
    public static partial class CommKey
    {
        #region 4491
        /// <summary>
        /// 공통
        /// </summary>
        public static ComponentResourceKey Comm_Key4491
        {
            // The lookup uses the literal "Comm_Key4491", not the property itself. Renaming the
            // property without editing the literal leaves it still reading the 4491 entry, and
            // editing only the literal makes the name and the key disagree.
            get { return LanguageDic["Comm_Key4491"]; }
        }
        #endregion
        #region 4492
        /// <summary>
        /// 취소
        /// </summary>
        public static ComponentResourceKey Comm_Key4492
        {
            // LanguageDic is consulted again on every access. A caller that keeps the returned
            // ComponentResourceKey keeps that same instance, even if the entry under
            // "Comm_Key4492" is later replaced.
            get { return LanguageDic["Comm_Key4492"]; }
        }
        #endregion
        #region 4493
        /// <summary>
        /// 확인
        /// </summary>
        public static ComponentResourceKey Comm_Key4493
        {
            // The value returned is a WPF resource key, not display text. A caller passes it to
            // resource lookup, for example DynamicResource or FindResource, to obtain the resource
            // that carries the wording for this entry.
            get { return LanguageDic["Comm_Key4493"]; }
        }
        #endregion
        #region 4494
        /// <summary>
        /// 예
        /// </summary>
        public static ComponentResourceKey Comm_Key4494
        {
            // This is one indexer read with no guard. Whatever LanguageDic does for a key it lacks
            // is exactly what the caller of Comm_Key4494 experiences.
            get { return LanguageDic["Comm_Key4494"]; }
        }
        #endregion
        #region 4495
        /// <summary>
        /// 아니오
        /// </summary>
        public static ComponentResourceKey Comm_Key4495
        {
            // Comm_Key4495 and Comm_Key4496 have the same summary, yet they read the different
            // literals "Comm_Key4495" and "Comm_Key4496". They can resolve to different resources,
            // so choose between them by key number rather than by summary.
            get { return LanguageDic["Comm_Key4495"]; }
        }
        #endregion
        #region 4496
        /// <summary>
        /// 아니오
        /// </summary>
        public static ComponentResourceKey Comm_Key4496
        {
            // Worked case: reading CommKey.Comm_Key4496 evaluates LanguageDic["Comm_Key4496"] and
            // returns that entry as is. There is no fallback to the 4495 entry when the 4496 one
            // is absent.
            get { return LanguageDic["Comm_Key4496"]; }
        }
        #endregion
        #region 4497
        /// <summary>
        /// 실패관련
        /// </summary>
        public static ComponentResourceKey Comm_Key4497
        {
            // 4497, 4498 and 4499 share one shape. Each is a single lookup whose result goes
            // straight back to the caller, with no conversion or default.
            get { return LanguageDic["Comm_Key4497"]; }
        }
        #endregion
        #region 4498
        /// <summary>
        /// 성공관련
        /// </summary>
        public static ComponentResourceKey Comm_Key4498
        {
            get { return LanguageDic["Comm_Key4498"]; }
        }
        #endregion
        #region 4499
        /// <summary>
        /// 예외관련
        /// </summary>
        public static ComponentResourceKey Comm_Key4499
        {
            // Each property sits in a #region named by its number. Regions only control editor
            // folding and take no part in the lookup, so a mismatched region label would change
            // nothing at run time.
            get { return LanguageDic["Comm_Key4499"]; }
        }
        #endregion
        #region 4500
        /// <summary>
        /// 삭제
        /// </summary>
        public static ComponentResourceKey Comm_Key4500
        {
            // Key numbers run without gaps from 4491 to 4714 here. A new entry needs a number no
            // property in CommKey already uses, because two members named Comm_KeyNNNN would not
            // compile.
            get { return LanguageDic["Comm_Key4500"]; }
        }
        #endregion
        #region 4501
        /// <summary>
        /// 업로드
        /// </summary>
        public static ComponentResourceKey Comm_Key4501
        {
            // Comm_Key4501 and Comm_Key4502 differ only in their last digit. A one-digit slip in
            // either literal silently reads the neighbor's entry whenever that entry exists,
            // instead of failing.
            get { return LanguageDic["Comm_Key4501"]; }
        }
        #endregion
        #region 4502
        /// <summary>
        /// 다운로드
        /// </summary>
        public static ComponentResourceKey Comm_Key4502
        {
            get { return LanguageDic["Comm_Key4502"]; }
        }
        #endregion
        #region 4503
        /// <summary>
        /// 페이지리로드
        /// </summary>
        public static ComponentResourceKey Comm_Key4503
        {
            // The getter takes no arguments and changes no state in this code. Reading it
            // repeatedly, for instance once per bound control, costs one LanguageDic lookup per
            // read.
            get { return LanguageDic["Comm_Key4503"]; }
        }
        #endregion
        #region 4504
        /// <summary>
        /// 데이터로드
        /// </summary>
        public static ComponentResourceKey Comm_Key4504
        {
            get { return LanguageDic["Comm_Key4504"]; }
        }
        #endregion
        #region 4505
        /// <summary>
        /// 데이터가없습니다
        /// </summary>
        public static ComponentResourceKey Comm_Key4505
        {
            // The lookup result is returned unmodified. If LanguageDic holds null under
            // "Comm_Key4505", null is what the caller receives, since nothing here substitutes a
            // value.
            get { return LanguageDic["Comm_Key4505"]; }
        }
        #endregion
        #region 4506
        /// <summary>
        /// 로그인
        /// </summary>
        public static ComponentResourceKey Comm_Key4506
        {
            get { return LanguageDic["Comm_Key4506"]; }
        }
        #endregion
        #region 4507
        /// <summary>
        /// 아이디,패스워드
        /// </summary>
        public static ComponentResourceKey Comm_Key4507
        {
            // Comm_Key4507's summary names two items, while 4508 and 4509 each name one of them.
            // These are three separate lookups, and reading 4507 does not combine the 4508 and
            // 4509 entries.
            get { return LanguageDic["Comm_Key4507"]; }
        }
        #endregion
        #region 4508
        /// <summary>
        /// 아이디
        /// </summary>
        public static ComponentResourceKey Comm_Key4508
        {
            get { return LanguageDic["Comm_Key4508"]; }
        }
        #endregion
        #region 4509
        /// <summary>
        /// 패스워드
        /// </summary>
        public static ComponentResourceKey Comm_Key4509
        {
            // Like every property in this block, Comm_Key4509 is static. All callers share the
            // single LanguageDic entry it reads rather than holding per-instance copies.
            get { return LanguageDic["Comm_Key4509"]; }
        }
        #endregion
        #region 4510
        /// <summary>
        /// 홈
        /// </summary>
        public static ComponentResourceKey Comm_Key4510
        {
            get { return LanguageDic["Comm_Key4510"]; }
        }
        #endregion
        #region 4511
        /// <summary>
        /// 회원가입
        /// </summary>
        public static ComponentResourceKey Comm_Key4511
        {
            get { return LanguageDic["Comm_Key4511"]; }
        }
        #endregion
        #region 4512
        /// <summary>
        /// 계정찾기
        /// </summary>
        public static ComponentResourceKey Comm_Key4512
        {
            // The literal is built from the fixed prefix "Comm_Key" plus the four-digit number
            // 4512. Any key added here must keep that exact prefix and casing to line up with its
            // property name.
            get { return LanguageDic["Comm_Key4512"]; }
        }
        #endregion
        #region 4513
        /// <summary>
        /// 공지사항
        /// </summary>
        public static ComponentResourceKey Comm_Key4513
        {
            // Comm_Key4513's summary matches Comm_Key4587's, but the two getters use the different
            // strings "Comm_Key4513" and "Comm_Key4587". They can therefore return different
            // resource keys.
            get { return LanguageDic["Comm_Key4513"]; }
        }
        #endregion
        #region 4514
        /// <summary>
        /// 게시판
        /// </summary>
        public static ComponentResourceKey Comm_Key4514
        {
            // The same holds for Comm_Key4514 and Comm_Key4586. Their summaries match word for
            // word, yet each reads only its own literal.
            get { return LanguageDic["Comm_Key4514"]; }
        }
        #endregion
        #region 4515
        /// <summary>
        /// 고객업무
        /// </summary>
        public static ComponentResourceKey Comm_Key4515
        {
            // Comm_Key4515, 4589 and 4591 carry this wording, with or without a space in the
            // summary. Each of the three is an independent lookup.
            get { return LanguageDic["Comm_Key4515"]; }
        }
        #endregion
        #region 4516
        /// <summary>
        /// 마이페이지
        /// </summary>
        public static ComponentResourceKey Comm_Key4516
        {
            // Comm_Key4516 and Comm_Key4592 differ only by spacing in their summaries. They still
            // read two distinct entries.
            get { return LanguageDic["Comm_Key4516"]; }
        }
        #endregion
        #region 4517
        /// <summary>
        /// 고객정보관리
        /// </summary>
        public static ComponentResourceKey Comm_Key4517
        {
            // Comm_Key4517, 4593 and 4594 all carry this wording in their summaries, one of them
            // with spaces. Each getter reads only its own literal, so which one a screen uses
            // decides which resource it shows.
            get { return LanguageDic["Comm_Key4517"]; }
        }
        #endregion
        #region 4518
        /// <summary>
        /// 고객정보리스트
        /// </summary>
        public static ComponentResourceKey Comm_Key4518
        {
            // Comm_Key4518, 4595, 4596 and 4600 share this wording, and 4597 adds a trailing 2.
            // That makes five separate LanguageDic lookups with no link between them in this code.
            get { return LanguageDic["Comm_Key4518"]; }
        }
        #endregion
        #region 4519
        /// <summary>
        /// 생성일
        /// </summary>
        public static ComponentResourceKey Comm_Key4519
        {
            // Comm_Key4519 and Comm_Key4520 have adjacent numbers but independent getters. Neither
            // lookup depends on the other having been read first.
            get { return LanguageDic["Comm_Key4519"]; }
        }
        #endregion
        #region 4520
        /// <summary>
        /// 수정일
        /// </summary>
        public static ComponentResourceKey Comm_Key4520
        {
            get { return LanguageDic["Comm_Key4520"]; }
        }
        #endregion
        #region 4521
        /// <summary>
        /// ID
        /// </summary>
        public static ComponentResourceKey Comm_Key4521
        {
            // Comm_Key4521's summary is a Latin abbreviation rather than Korean, but the getter
            // treats it no differently. The literal "Comm_Key4521" alone decides the result.
            get { return LanguageDic["Comm_Key4521"]; }
        }
        #endregion
        #region 4522
        /// <summary>
        /// 고객번호
        /// </summary>
        public static ComponentResourceKey Comm_Key4522
        {
            // Comm_Key4522's summary matches Comm_Key4605's. The two differ only by key number,
            // and each getter reads only its own.
            get { return LanguageDic["Comm_Key4522"]; }
        }
        #endregion
        #region 4523
        /// <summary>
        /// 통장번호
        /// </summary>
        public static ComponentResourceKey Comm_Key4523
        {
            // Comm_Key4523 and Comm_Key4598 share a summary. Comm_Key4525's summary uses different
            // wording, and its getter is likewise separate.
            get { return LanguageDic["Comm_Key4523"]; }
        }
        #endregion
        #region 4524
        /// <summary>
        /// 이름
        /// </summary>
        public static ComponentResourceKey Comm_Key4524
        {
            get { return LanguageDic["Comm_Key4524"]; }
        }
        #endregion
        #region 4525
        /// <summary>
        /// 계좌번호
        /// </summary>
        public static ComponentResourceKey Comm_Key4525
        {
            // No value is formatted or combined here. A screen that shows a label and a value next
            // to each other gets only the label's resource key from Comm_Key4525.
            get { return LanguageDic["Comm_Key4525"]; }
        }
        #endregion
        #region 4526
        /// <summary>
        /// 나이
        /// </summary>
        public static ComponentResourceKey Comm_Key4526
        {
            get { return LanguageDic["Comm_Key4526"]; }
        }
        #endregion
        #region 4527
        /// <summary>
        /// S/O계좌
        /// </summary>
        public static ComponentResourceKey Comm_Key4527
        {
            // The slash in Comm_Key4527's summary has no bearing on the lookup. Every key string
            // in this block contains only the "Comm_Key" prefix and four digits.
            get { return LanguageDic["Comm_Key4527"]; }
        }
        #endregion
        #region 4528
        /// <summary>
        /// 고객평가
        /// </summary>
        public static ComponentResourceKey Comm_Key4528
        {
            // Comm_Key4528 and Comm_Key4606 carry the same summary. They remain two independent
            // entries keyed by number.
            get { return LanguageDic["Comm_Key4528"]; }
        }
        #endregion
        #region 4529
        /// <summary>
        /// 성격
        /// </summary>
        public static ComponentResourceKey Comm_Key4529
        {
            get { return LanguageDic["Comm_Key4529"]; }
        }
        #endregion
        #region 4530
        /// <summary>
        /// 불만유형
        /// </summary>
        public static ComponentResourceKey Comm_Key4530
        {
            // Comm_Key4530's summary reappears at Comm_Key4642 with a trailing 2. The two getters
            // read "Comm_Key4530" and "Comm_Key4642" and share nothing else.
            get { return LanguageDic["Comm_Key4530"]; }
        }
        #endregion
        #region 4531
        /// <summary>
        /// 문의유형
        /// </summary>
        public static ComponentResourceKey Comm_Key4531
        {
            get { return LanguageDic["Comm_Key4531"]; }
        }
        #endregion
        #region 4532
        /// <summary>
        /// 요청유형
        /// </summary>
        public static ComponentResourceKey Comm_Key4532
        {
            // Comm_Key4531 and Comm_Key4532 sit next to 4530 in numbering only. No getter here
            // groups them or returns more than one key.
            get { return LanguageDic["Comm_Key4532"]; }
        }
        #endregion
        #region 4533
        /// <summary>
        /// 비고
        /// </summary>
        public static ComponentResourceKey Comm_Key4533
        {
            get { return LanguageDic["Comm_Key4533"]; }
        }
        #endregion
        #region 4534
        /// <summary>
        /// 보고서
        /// </summary>
        public static ComponentResourceKey Comm_Key4534
        {
            get { return LanguageDic["Comm_Key4534"]; }
        }
        #endregion
        #region 4535
        /// <summary>
        /// 신규
        /// </summary>
        public static ComponentResourceKey Comm_Key4535
        {
            // The summaries of 4535 to 4538 reappear at 4630 to 4633, exactly 95 numbers later,
            // for example 4535 + 95 = 4630. The offset exists only in the numbering, and no code
            // here maps one run onto the other.
            get { return LanguageDic["Comm_Key4535"]; }
        }
        #endregion
        #region 4536
        /// <summary>
        /// 상급
        /// </summary>
        public static ComponentResourceKey Comm_Key4536
        {
            get { return LanguageDic["Comm_Key4536"]; }
        }
        #endregion
        #region 4537
        /// <summary>
        /// 표준
        /// </summary>
        public static ComponentResourceKey Comm_Key4537
        {
            get { return LanguageDic["Comm_Key4537"]; }
        }
        #endregion
        #region 4538
        /// <summary>
        /// 하급
        /// </summary>
        public static ComponentResourceKey Comm_Key4538
        {
            // As the last of its run, Comm_Key4538 is no different from the others. Its getter is
            // a plain lookup, and nothing checks which run a key belongs to.
            get { return LanguageDic["Comm_Key4538"]; }
        }
        #endregion
        #region 4539
        /// <summary>
        /// 주도적
        /// </summary>
        public static ComponentResourceKey Comm_Key4539
        {
            // The summaries of 4539 to 4546 reappear at 4634 to 4641, again 95 apart; for example
            // 4546 + 95 = 4641. Every number in both runs reads its own literal.
            get { return LanguageDic["Comm_Key4539"]; }
        }
        #endregion
        #region 4540
        /// <summary>
        /// 표현적
        /// </summary>
        public static ComponentResourceKey Comm_Key4540
        {
            get { return LanguageDic["Comm_Key4540"]; }
        }
        #endregion
        #region 4541
        /// <summary>
        /// 우호적
        /// </summary>
        public static ComponentResourceKey Comm_Key4541
        {
            get { return LanguageDic["Comm_Key4541"]; }
        }
        #endregion
        #region 4542
        /// <summary>
        /// 분석적
        /// </summary>
        public static ComponentResourceKey Comm_Key4542
        {
            get { return LanguageDic["Comm_Key4542"]; }
        }
        #endregion
        #region 4543
        /// <summary>
        /// 실행력
        /// </summary>
        public static ComponentResourceKey Comm_Key4543
        {
            // Comm_Key4543 to 4546 continue the same eight-entry run that starts at 4539. Each
            // getter is one independent dictionary read.
            get { return LanguageDic["Comm_Key4543"]; }
        }
        #endregion
        #region 4544
        /// <summary>
        /// 인화력
        /// </summary>
        public static ComponentResourceKey Comm_Key4544
        {
            get { return LanguageDic["Comm_Key4544"]; }
        }
        #endregion
        #region 4545
        /// <summary>
        /// 안정감
        /// </summary>
        public static ComponentResourceKey Comm_Key4545
        {
            get { return LanguageDic["Comm_Key4545"]; }
        }
        #endregion
        #region 4546
        /// <summary>
        /// 신중성
        /// </summary>
        public static ComponentResourceKey Comm_Key4546
        {
            get { return LanguageDic["Comm_Key4546"]; }
        }
        #endregion
        #region 4547
        /// <summary>
        /// 이해부족
        /// </summary>
        public static ComponentResourceKey Comm_Key4547
        {
            // The summaries of 4547 to 4552 reappear at 4643 to 4648, 96 apart rather than 95,
            // because 4642 sits between the two copies in the numbering; for example 4547 + 96 =
            // 4643.
            get { return LanguageDic["Comm_Key4547"]; }
        }
        #endregion
        #region 4548
        /// <summary>
        /// 상담사불신
        /// </summary>
        public static ComponentResourceKey Comm_Key4548
        {
            get { return LanguageDic["Comm_Key4548"]; }
        }
        #endregion
        #region 4549
        /// <summary>
        /// 상담사태도
        /// </summary>
        public static ComponentResourceKey Comm_Key4549
        {
            get { return LanguageDic["Comm_Key4549"]; }
        }
        #endregion
        #region 4550
        /// <summary>
        /// 소득감소
        /// </summary>
        public static ComponentResourceKey Comm_Key4550
        {
            get { return LanguageDic["Comm_Key4550"]; }
        }
        #endregion
        #region 4551
        /// <summary>
        /// 업무처리 지연
        /// </summary>
        public static ComponentResourceKey Comm_Key4551
        {
            get { return LanguageDic["Comm_Key4551"]; }
        }
        #endregion
        #region 4552
        /// <summary>
        /// 기타
        /// </summary>
        public static ComponentResourceKey Comm_Key4552
        {
            // Comm_Key4552's summary matches Comm_Key4648's. Both are single lookups, and neither
            // acts as a catch-all or fallback for other keys in this code.
            get { return LanguageDic["Comm_Key4552"]; }
        }
        #endregion
        #region 4553
        /// <summary>
        /// 주소변경
        /// </summary>
        public static ComponentResourceKey Comm_Key4553
        {
            // The summaries of 4553 to 4556 reappear at 4649 to 4652, 96 apart. 4553 and 4554 also
            // recur at 4614 and 4615, so one wording can be reachable through three different
            // keys.
            get { return LanguageDic["Comm_Key4553"]; }
        }
        #endregion
        #region 4554
        /// <summary>
        /// 상품변경
        /// </summary>
        public static ComponentResourceKey Comm_Key4554
        {
            get { return LanguageDic["Comm_Key4554"]; }
        }
        #endregion
        #region 4555
        /// <summary>
        /// 전화번호변경
        /// </summary>
        public static ComponentResourceKey Comm_Key4555
        {
            // Comm_Key4555's summary recurs at Comm_Key4616 and Comm_Key4651. The three getters do
            // not share a result.
            get { return LanguageDic["Comm_Key4555"]; }
        }
        #endregion
        #region 4556
        /// <summary>
        /// 인터넷뱅킹신청
        /// </summary>
        public static ComponentResourceKey Comm_Key4556
        {
            // Comm_Key4556's summary recurs at 4611, 4617 and 4652, giving four keys with
            // identical summaries. Each is still a separate lookup.
            get { return LanguageDic["Comm_Key4556"]; }
        }
        #endregion
        #region 4557
        /// <summary>
        /// 자동이체설정 변경
        /// </summary>
        public static ComponentResourceKey Comm_Key4557
        {
            // Comm_Key4557's summary recurs at Comm_Key4610 and Comm_Key4618. The run that repeats
            // 4553 to 4556 at +96 stops before this key, because 4557 + 96 = 4653 carries an
            // unrelated summary.
            get { return LanguageDic["Comm_Key4557"]; }
        }
        #endregion
        #region 4558
        /// <summary>
        /// 요약항목입력
        /// </summary>
        public static ComponentResourceKey Comm_Key4558
        {
            // Comm_Key4558's summary recurs at Comm_Key4612, and Comm_Key4613 adds a trailing 2.
            // Each of these keys is read independently.
            get { return LanguageDic["Comm_Key4558"]; }
        }
        #endregion
        #region 4559
        /// <summary>
        /// 상세항목입력
        /// </summary>
        public static ComponentResourceKey Comm_Key4559
        {
            // Comm_Key4559's summary recurs at Comm_Key4619, and the two getters return their own
            // entries.
            get { return LanguageDic["Comm_Key4559"]; }
        }
        #endregion
        #region 4560
        /// <summary>
        /// 시스템오류
        /// </summary>
        public static ComponentResourceKey Comm_Key4560
        {
            // Comm_Key4560 is looked up like every other key. Its getter neither inspects nor
            // reports any condition; it only returns the key stored under "Comm_Key4560".
            get { return LanguageDic["Comm_Key4560"]; }
        }
        #endregion
        #region 4561
        /// <summary>
        /// 전담사 체크리스트
        /// </summary>
        public static ComponentResourceKey Comm_Key4561
        {
            // Comm_Key4561's summary recurs at Comm_Key4590 and Comm_Key4620, giving three
            // separate lookups with the same description.
            get { return LanguageDic["Comm_Key4561"]; }
        }
        #endregion
        #region 4562
        /// <summary>
        /// 리더 체크리스트
        /// </summary>
        public static ComponentResourceKey Comm_Key4562
        {
            // Comm_Key4562's summary recurs at Comm_Key4623. Which of the two a caller reads
            // determines which LanguageDic entry it gets.
            get { return LanguageDic["Comm_Key4562"]; }
        }
        #endregion
        #region 4563
        /// <summary>
        /// 고객 성격 유형
        /// </summary>
        public static ComponentResourceKey Comm_Key4563
        {
            // Comm_Key4563's summary recurs at Comm_Key4626, and each key is resolved on its own.
            get { return LanguageDic["Comm_Key4563"]; }
        }
        #endregion
        #region 4564
        /// <summary>
        /// 요청 사항 일자
        /// </summary>
        public static ComponentResourceKey Comm_Key4564
        {
            // The getter returns a resource key, not a date or a formatted value. Any date shown
            // next to this label is supplied by the caller.
            get { return LanguageDic["Comm_Key4564"]; }
        }
        #endregion
        #region 4565
        /// <summary>
        /// 저장
        /// </summary>
        public static ComponentResourceKey Comm_Key4565
        {
            // Comm_Key4565's summary appears once in this block. Its getter follows the same
            // single-lookup shape as the rest.
            get { return LanguageDic["Comm_Key4565"]; }
        }
        #endregion
        #region 4566
        /// <summary>
        /// 기본연락처
        /// </summary>
        public static ComponentResourceKey Comm_Key4566
        {
            get { return LanguageDic["Comm_Key4566"]; }
        }
        #endregion
        #region 4567
        /// <summary>
        /// 전화번호2
        /// </summary>
        public static ComponentResourceKey Comm_Key4567
        {
            // The trailing 2 in Comm_Key4567's summary is part of the description only. The lookup
            // string is "Comm_Key4567" and contains no suffix.
            get { return LanguageDic["Comm_Key4567"]; }
        }
        #endregion
        #region 4568
        /// <summary>
        /// 비상연락처
        /// </summary>
        public static ComponentResourceKey Comm_Key4568
        {
            // Comm_Key4568's summary recurs at Comm_Key4607. Both are independent reads of
            // LanguageDic.
            get { return LanguageDic["Comm_Key4568"]; }
        }
        #endregion
        #region 4569
        /// <summary>
        /// 지연일수
        /// </summary>
        public static ComponentResourceKey Comm_Key4569
        {
            // Comm_Key4569 to 4572 have their summaries repeated at 4601 to 4604, 32 numbers
            // later; for example 4569 + 32 = 4601. Comm_Key4573 has no such partner in this block.
            get { return LanguageDic["Comm_Key4569"]; }
        }
        #endregion
        #region 4570
        /// <summary>
        /// 입력회차
        /// </summary>
        public static ComponentResourceKey Comm_Key4570
        {
            get { return LanguageDic["Comm_Key4570"]; }
        }
        #endregion
        #region 4571
        /// <summary>
        /// 최초입력회차
        /// </summary>
        public static ComponentResourceKey Comm_Key4571
        {
            // Comm_Key4571 pairs by summary with Comm_Key4603. The getter still reads only
            // "Comm_Key4571".
            get { return LanguageDic["Comm_Key4571"]; }
        }
        #endregion
        #region 4572
        /// <summary>
        /// 가입일
        /// </summary>
        public static ComponentResourceKey Comm_Key4572
        {
            get { return LanguageDic["Comm_Key4572"]; }
        }
        #endregion
        #region 4573
        /// <summary>
        /// 만기일
        /// </summary>
        public static ComponentResourceKey Comm_Key4573
        {
            // Comm_Key4573's summary is not repeated elsewhere in this block, but its getter is
            // otherwise identical to its neighbors'.
            get { return LanguageDic["Comm_Key4573"]; }
        }
        #endregion
        #region 4574
        /// <summary>
        /// 별명
        /// </summary>
        public static ComponentResourceKey Comm_Key4574
        {
            // Comm_Key4574's summary recurs at Comm_Key4599, and Comm_Key4575's at Comm_Key4608.
            // Each of the four keys is a separate lookup.
            get { return LanguageDic["Comm_Key4574"]; }
        }
        #endregion
        #region 4575
        /// <summary>
        /// 대표자
        /// </summary>
        public static ComponentResourceKey Comm_Key4575
        {
            get { return LanguageDic["Comm_Key4575"]; }
        }
        #endregion
        #region 4576
        /// <summary>
        /// 이벤트 행사내용
        /// </summary>
        public static ComponentResourceKey Comm_Key4576
        {
            // The summaries of 4576 to 4583 reappear at 4667 to 4674, 91 apart, for example 4576 +
            // 91 = 4667. The two runs are unrelated in code and are read through different
            // literals.
            get { return LanguageDic["Comm_Key4576"]; }
        }
        #endregion
        #region 4577
        /// <summary>
        /// ₩2000 선물 증정
        /// </summary>
        public static ComponentResourceKey Comm_Key4577
        {
            // The currency amounts in the summaries from 4577 to 4582 exist only in comments. The
            // getter passes no amount or parameter, so any figure a user sees comes from the
            // resource the returned key identifies.
            get { return LanguageDic["Comm_Key4577"]; }
        }
        #endregion
        #region 4578
        /// <summary>
        /// 적금 해약 고객인경우
        /// </summary>
        public static ComponentResourceKey Comm_Key4578
        {
            get { return LanguageDic["Comm_Key4578"]; }
        }
        #endregion
        #region 4579
        /// <summary>
        /// ₩10 FREE 1년 연장 가능
        /// </summary>
        public static ComponentResourceKey Comm_Key4579
        {
            // Comm_Key4579 to 4582 are four independent lookups. Their ordering by number carries
            // no meaning that this code enforces or checks.
            get { return LanguageDic["Comm_Key4579"]; }
        }
        #endregion
        #region 4580
        /// <summary>
        /// ₩20 FREE 혜택 기간 2개월 연장
        /// </summary>
        public static ComponentResourceKey Comm_Key4580
        {
            get { return LanguageDic["Comm_Key4580"]; }
        }
        #endregion
        #region 4581
        /// <summary>
        /// ₩50 FREE 혜택 기간 3개월 연장
        /// </summary>
        public static ComponentResourceKey Comm_Key4581
        {
            get { return LanguageDic["Comm_Key4581"]; }
        }
        #endregion
        #region 4582
        /// <summary>
        /// ₩100 FREE 혜택 기간 6개월 연장 (우수고객 대상)
        /// </summary>
        public static ComponentResourceKey Comm_Key4582
        {
            // The parenthesized qualifier in Comm_Key4582's summary is not reflected in the
            // lookup. The getter applies no condition and returns the entry for every caller.
            get { return LanguageDic["Comm_Key4582"]; }
        }
        #endregion
        #region 4583
        /// <summary>
        /// 행사내용입력
        /// </summary>
        public static ComponentResourceKey Comm_Key4583
        {
            // Comm_Key4583 closes the first eight-entry run, whose summaries reappear from 4667 to
            // 4674. It is read through its own literal like the rest.
            get { return LanguageDic["Comm_Key4583"]; }
        }
        #endregion
        #region 4584
        /// <summary>
        /// 로그아웃
        /// </summary>
        public static ComponentResourceKey Comm_Key4584
        {
            // Comm_Key4584 is a plain lookup. Reading the property triggers no action beyond
            // fetching the resource key stored under "Comm_Key4584".
            get { return LanguageDic["Comm_Key4584"]; }
        }
        #endregion
        #region 4585
        /// <summary>
        /// 메인 메뉴
        /// </summary>
        public static ComponentResourceKey Comm_Key4585
        {
            // Comm_Key4585 starts a run of keys whose summaries repeat many earlier ones.
            // Numbering here does not follow the earlier order, so look up each key by its number
            // rather than by position.
            get { return LanguageDic["Comm_Key4585"]; }
        }
        #endregion
        #region 4586
        /// <summary>
        /// 게시판
        /// </summary>
        public static ComponentResourceKey Comm_Key4586
        {
            get { return LanguageDic["Comm_Key4586"]; }
        }
        #endregion
        #region 4587
        /// <summary>
        /// 공지사항
        /// </summary>
        public static ComponentResourceKey Comm_Key4587
        {
            get { return LanguageDic["Comm_Key4587"]; }
        }
        #endregion
        #region 4588
        /// <summary>
        /// 아이디어
        /// </summary>
        public static ComponentResourceKey Comm_Key4588
        {
            // Comm_Key4588's summary does not appear elsewhere in this block. Its getter follows
            // the shared pattern.
            get { return LanguageDic["Comm_Key4588"]; }
        }
        #endregion
        #region 4589
        /// <summary>
        /// 고객 업무
        /// </summary>
        public static ComponentResourceKey Comm_Key4589
        {
            get { return LanguageDic["Comm_Key4589"]; }
        }
        #endregion
        #region 4590
        /// <summary>
        /// 전담사 체크리스트
        /// </summary>
        public static ComponentResourceKey Comm_Key4590
        {
            // Comm_Key4590 is one of three keys with this summary, alongside 4561 and 4620, and it
            // reads only "Comm_Key4590".
            get { return LanguageDic["Comm_Key4590"]; }
        }
        #endregion
        #region 4591
        /// <summary>
        /// 고객업무
        /// </summary>
        public static ComponentResourceKey Comm_Key4591
        {
            get { return LanguageDic["Comm_Key4591"]; }
        }
        #endregion
        #region 4592
        /// <summary>
        /// 마이 페이지
        /// </summary>
        public static ComponentResourceKey Comm_Key4592
        {
            get { return LanguageDic["Comm_Key4592"]; }
        }
        #endregion
        #region 4593
        /// <summary>
        /// 고객 정보 관리
        /// </summary>
        public static ComponentResourceKey Comm_Key4593
        {
            get { return LanguageDic["Comm_Key4593"]; }
        }
        #endregion
        #region 4594
        /// <summary>
        /// 고객정보관리
        /// </summary>
        public static ComponentResourceKey Comm_Key4594
        {
            // Comm_Key4594 and Comm_Key4593 differ in their summaries only by spacing. The getters
            // read "Comm_Key4594" and "Comm_Key4593" respectively.
            get { return LanguageDic["Comm_Key4594"]; }
        }
        #endregion
        #region 4595
        /// <summary>
        /// 고객 정보 리스트
        /// </summary>
        public static ComponentResourceKey Comm_Key4595
        {
            get { return LanguageDic["Comm_Key4595"]; }
        }
        #endregion
        #region 4596
        /// <summary>
        /// 고객정보리스트
        /// </summary>
        public static ComponentResourceKey Comm_Key4596
        {
            get { return LanguageDic["Comm_Key4596"]; }
        }
        #endregion
        #region 4597
        /// <summary>
        /// 고객정보리스트2
        /// </summary>
        public static ComponentResourceKey Comm_Key4597
        {
            // The trailing 2 in Comm_Key4597's summary is the only thing in this code that
            // separates it from 4596. The getters differ only in their literals.
            get { return LanguageDic["Comm_Key4597"]; }
        }
        #endregion
        #region 4598
        /// <summary>
        /// 통장번호
        /// </summary>
        public static ComponentResourceKey Comm_Key4598
        {
            get { return LanguageDic["Comm_Key4598"]; }
        }
        #endregion
        #region 4599
        /// <summary>
        /// 별명
        /// </summary>
        public static ComponentResourceKey Comm_Key4599
        {
            get { return LanguageDic["Comm_Key4599"]; }
        }
        #endregion
        #region 4600
        /// <summary>
        /// 고객정보리스트
        /// </summary>
        public static ComponentResourceKey Comm_Key4600
        {
            // Comm_Key4600's summary repeats an earlier one yet again. With 4518, 4595 and 4596,
            // this is the fourth key under that wording.
            get { return LanguageDic["Comm_Key4600"]; }
        }
        #endregion
        #region 4601
        /// <summary>
        /// 지연일수
        /// </summary>
        public static ComponentResourceKey Comm_Key4601
        {
            // Comm_Key4601 to 4604 mirror 4569 to 4572 by summary, 32 apart. Nothing here requires
            // the two runs to resolve to the same resource.
            get { return LanguageDic["Comm_Key4601"]; }
        }
        #endregion
        #region 4602
        /// <summary>
        /// 입력회차
        /// </summary>
        public static ComponentResourceKey Comm_Key4602
        {
            get { return LanguageDic["Comm_Key4602"]; }
        }
        #endregion
        #region 4603
        /// <summary>
        /// 최초입력회차
        /// </summary>
        public static ComponentResourceKey Comm_Key4603
        {
            get { return LanguageDic["Comm_Key4603"]; }
        }
        #endregion
        #region 4604
        /// <summary>
        /// 가입일
        /// </summary>
        public static ComponentResourceKey Comm_Key4604
        {
            get { return LanguageDic["Comm_Key4604"]; }
        }
        #endregion
        #region 4605
        /// <summary>
        /// 고객번호
        /// </summary>
        public static ComponentResourceKey Comm_Key4605
        {
            // Comm_Key4605 mirrors Comm_Key4522 by summary and Comm_Key4606 mirrors Comm_Key4528.
            // All four remain separate entries.
            get { return LanguageDic["Comm_Key4605"]; }
        }
        #endregion
        #region 4606
        /// <summary>
        /// 고객평가
        /// </summary>
        public static ComponentResourceKey Comm_Key4606
        {
            get { return LanguageDic["Comm_Key4606"]; }
        }
        #endregion
        #region 4607
        /// <summary>
        /// 비상연락처
        /// </summary>
        public static ComponentResourceKey Comm_Key4607
        {
            get { return LanguageDic["Comm_Key4607"]; }
        }
        #endregion
        #region 4608
        /// <summary>
        /// 대표자
        /// </summary>
        public static ComponentResourceKey Comm_Key4608
        {
            get { return LanguageDic["Comm_Key4608"]; }
        }
        #endregion
        #region 4609
        /// <summary>
        /// 상품변경
        /// </summary>
        public static ComponentResourceKey Comm_Key4609
        {
            // Comm_Key4609's summary matches 4554, 4615 and 4650, making four keys under one
            // wording, each read through its own string.
            get { return LanguageDic["Comm_Key4609"]; }
        }
        #endregion
        #region 4610
        /// <summary>
        /// 자동이체설정 변경
        /// </summary>
        public static ComponentResourceKey Comm_Key4610
        {
            get { return LanguageDic["Comm_Key4610"]; }
        }
        #endregion
        #region 4611
        /// <summary>
        /// 인터넷뱅킹신청
        /// </summary>
        public static ComponentResourceKey Comm_Key4611
        {
            get { return LanguageDic["Comm_Key4611"]; }
        }
        #endregion
        #region 4612
        /// <summary>
        /// 요약항목입력
        /// </summary>
        public static ComponentResourceKey Comm_Key4612
        {
            // Comm_Key4612 and Comm_Key4613 are adjacent, with summaries that differ only by a
            // trailing 2. A slip of one digit in either literal reads the other entry.
            get { return LanguageDic["Comm_Key4612"]; }
        }
        #endregion
        #region 4613
        /// <summary>
        /// 요약항목입력2
        /// </summary>
        public static ComponentResourceKey Comm_Key4613
        {
            get { return LanguageDic["Comm_Key4613"]; }
        }
        #endregion
        #region 4614
        /// <summary>
        /// 주소변경
        /// </summary>
        public static ComponentResourceKey Comm_Key4614
        {
            // Comm_Key4614 to 4618 repeat the summaries of 4553 to 4557 in the same order, 61
            // apart; for example 4553 + 61 = 4614. This is a third copy of that wording.
            get { return LanguageDic["Comm_Key4614"]; }
        }
        #endregion
        #region 4615
        /// <summary>
        /// 상품변경
        /// </summary>
        public static ComponentResourceKey Comm_Key4615
        {
            get { return LanguageDic["Comm_Key4615"]; }
        }
        #endregion
        #region 4616
        /// <summary>
        /// 전화번호변경
        /// </summary>
        public static ComponentResourceKey Comm_Key4616
        {
            get { return LanguageDic["Comm_Key4616"]; }
        }
        #endregion
        #region 4617
        /// <summary>
        /// 인터넷뱅킹신청
        /// </summary>
        public static ComponentResourceKey Comm_Key4617
        {
            get { return LanguageDic["Comm_Key4617"]; }
        }
        #endregion
        #region 4618
        /// <summary>
        /// 자동이체설정 변경
        /// </summary>
        public static ComponentResourceKey Comm_Key4618
        {
            get { return LanguageDic["Comm_Key4618"]; }
        }
        #endregion
        #region 4619
        /// <summary>
        /// 상세항목입력
        /// </summary>
        public static ComponentResourceKey Comm_Key4619
        {
            get { return LanguageDic["Comm_Key4619"]; }
        }
        #endregion
        #region 4620
        /// <summary>
        /// 전담사 체크리스트
        /// </summary>
        public static ComponentResourceKey Comm_Key4620
        {
            // Comm_Key4620 precedes the pair 4621 and 4622. The same list-then-input pattern
            // follows 4623 and 4626, but the getters themselves do not use that placement.
            get { return LanguageDic["Comm_Key4620"]; }
        }
        #endregion
        #region 4621
        /// <summary>
        /// 리스트
        /// </summary>
        public static ComponentResourceKey Comm_Key4621
        {
            // Comm_Key4621, 4624 and 4627 share this one-word summary. The three literals differ
            // only in their last two digits, so a typo there silently picks a sibling.
            get { return LanguageDic["Comm_Key4621"]; }
        }
        #endregion
        #region 4622
        /// <summary>
        /// 입력
        /// </summary>
        public static ComponentResourceKey Comm_Key4622
        {
            // Five keys in this block, 4622, 4625, 4628, 4658 and 4662, carry this one-word
            // summary. Each has its own entry in LanguageDic.
            get { return LanguageDic["Comm_Key4622"]; }
        }
        #endregion
        #region 4623
        /// <summary>
        /// 리더 체크리스트
        /// </summary>
        public static ComponentResourceKey Comm_Key4623
        {
            get { return LanguageDic["Comm_Key4623"]; }
        }
        #endregion
        #region 4624
        /// <summary>
        /// 리스트
        /// </summary>
        public static ComponentResourceKey Comm_Key4624
        {
            get { return LanguageDic["Comm_Key4624"]; }
        }
        #endregion
        #region 4625
        /// <summary>
        /// 입력
        /// </summary>
        public static ComponentResourceKey Comm_Key4625
        {
            get { return LanguageDic["Comm_Key4625"]; }
        }
        #endregion
        #region 4626
        /// <summary>
        /// 고객 성격 유형
        /// </summary>
        public static ComponentResourceKey Comm_Key4626
        {
            get { return LanguageDic["Comm_Key4626"]; }
        }
        #endregion
        #region 4627
        /// <summary>
        /// 리스트
        /// </summary>
        public static ComponentResourceKey Comm_Key4627
        {
            get { return LanguageDic["Comm_Key4627"]; }
        }
        #endregion
        #region 4628
        /// <summary>
        /// 입력
        /// </summary>
        public static ComponentResourceKey Comm_Key4628
        {
            get { return LanguageDic["Comm_Key4628"]; }
        }
        #endregion
        #region 4629
        /// <summary>
        /// 보고서
        /// </summary>
        public static ComponentResourceKey Comm_Key4629
        {
            get { return LanguageDic["Comm_Key4629"]; }
        }
        #endregion
        #region 4630
        /// <summary>
        /// 신규
        /// </summary>
        public static ComponentResourceKey Comm_Key4630
        {
            // Comm_Key4630 to 4633 mirror 4535 to 4538 by summary, 95 apart, and each is resolved
            // independently.
            get { return LanguageDic["Comm_Key4630"]; }
        }
        #endregion
        #region 4631
        /// <summary>
        /// 상급
        /// </summary>
        public static ComponentResourceKey Comm_Key4631
        {
            get { return LanguageDic["Comm_Key4631"]; }
        }
        #endregion
        #region 4632
        /// <summary>
        /// 표준
        /// </summary>
        public static ComponentResourceKey Comm_Key4632
        {
            get { return LanguageDic["Comm_Key4632"]; }
        }
        #endregion
        #region 4633
        /// <summary>
        /// 하급
        /// </summary>
        public static ComponentResourceKey Comm_Key4633
        {
            get { return LanguageDic["Comm_Key4633"]; }
        }
        #endregion
        #region 4634
        /// <summary>
        /// 주도적
        /// </summary>
        public static ComponentResourceKey Comm_Key4634
        {
            // Comm_Key4634 to 4641 mirror 4539 to 4546 by summary, with the same 95 offset.
            get { return LanguageDic["Comm_Key4634"]; }
        }
        #endregion
        #region 4635
        /// <summary>
        /// 표현적
        /// </summary>
        public static ComponentResourceKey Comm_Key4635
        {
            get { return LanguageDic["Comm_Key4635"]; }
        }
        #endregion
        #region 4636
        /// <summary>
        /// 우호적
        /// </summary>
        public static ComponentResourceKey Comm_Key4636
        {
            get { return LanguageDic["Comm_Key4636"]; }
        }
        #endregion
        #region 4637
        /// <summary>
        /// 분석적
        /// </summary>
        public static ComponentResourceKey Comm_Key4637
        {
            get { return LanguageDic["Comm_Key4637"]; }
        }
        #endregion
        #region 4638
        /// <summary>
        /// 실행력
        /// </summary>
        public static ComponentResourceKey Comm_Key4638
        {
            get { return LanguageDic["Comm_Key4638"]; }
        }
        #endregion
        #region 4639
        /// <summary>
        /// 인화력
        /// </summary>
        public static ComponentResourceKey Comm_Key4639
        {
            get { return LanguageDic["Comm_Key4639"]; }
        }
        #endregion
        #region 4640
        /// <summary>
        /// 안정감
        /// </summary>
        public static ComponentResourceKey Comm_Key4640
        {
            get { return LanguageDic["Comm_Key4640"]; }
        }
        #endregion
        #region 4641
        /// <summary>
        /// 신중성
        /// </summary>
        public static ComponentResourceKey Comm_Key4641
        {
            get { return LanguageDic["Comm_Key4641"]; }
        }
        #endregion
        #region 4642
        /// <summary>
        /// 불만유형 2
        /// </summary>
        public static ComponentResourceKey Comm_Key4642
        {
            // Comm_Key4642's summary is the earlier 4530 wording plus a trailing 2. It is the one
            // key that shifts the following repeated run from a 95 offset to 96.
            get { return LanguageDic["Comm_Key4642"]; }
        }
        #endregion
        #region 4643
        /// <summary>
        /// 이해부족
        /// </summary>
        public static ComponentResourceKey Comm_Key4643
        {
            // Comm_Key4643 to 4648 mirror 4547 to 4552 by summary, 96 apart, for example 4648 - 96
            // = 4552.
            get { return LanguageDic["Comm_Key4643"]; }
        }
        #endregion
        #region 4644
        /// <summary>
        /// 상담사불신
        /// </summary>
        public static ComponentResourceKey Comm_Key4644
        {
            get { return LanguageDic["Comm_Key4644"]; }
        }
        #endregion
        #region 4645
        /// <summary>
        /// 상담사태도
        /// </summary>
        public static ComponentResourceKey Comm_Key4645
        {
            get { return LanguageDic["Comm_Key4645"]; }
        }
        #endregion
        #region 4646
        /// <summary>
        /// 소득감소
        /// </summary>
        public static ComponentResourceKey Comm_Key4646
        {
            get { return LanguageDic["Comm_Key4646"]; }
        }
        #endregion
        #region 4647
        /// <summary>
        /// 업무처리 지연
        /// </summary>
        public static ComponentResourceKey Comm_Key4647
        {
            get { return LanguageDic["Comm_Key4647"]; }
        }
        #endregion
        #region 4648
        /// <summary>
        /// 기타
        /// </summary>
        public static ComponentResourceKey Comm_Key4648
        {
            get { return LanguageDic["Comm_Key4648"]; }
        }
        #endregion
        #region 4649
        /// <summary>
        /// 주소변경
        /// </summary>
        public static ComponentResourceKey Comm_Key4649
        {
            // Comm_Key4649 to 4652 mirror 4553 to 4556 by summary, also 96 apart. The repetition
            // ends at 4652.
            get { return LanguageDic["Comm_Key4649"]; }
        }
        #endregion
        #region 4650
        /// <summary>
        /// 상품변경
        /// </summary>
        public static ComponentResourceKey Comm_Key4650
        {
            get { return LanguageDic["Comm_Key4650"]; }
        }
        #endregion
        #region 4651
        /// <summary>
        /// 전화번호변경
        /// </summary>
        public static ComponentResourceKey Comm_Key4651
        {
            get { return LanguageDic["Comm_Key4651"]; }
        }
        #endregion
        #region 4652
        /// <summary>
        /// 인터넷뱅킹신청
        /// </summary>
        public static ComponentResourceKey Comm_Key4652
        {
            get { return LanguageDic["Comm_Key4652"]; }
        }
        #endregion
        #region 4653
        /// <summary>
        /// 가입현황
        /// </summary>
        public static ComponentResourceKey Comm_Key4653
        {
            // From Comm_Key4653 to 4666 the summaries are mostly new to this block. Each getter
            // still only indexes LanguageDic by its literal.
            get { return LanguageDic["Comm_Key4653"]; }
        }
        #endregion
        #region 4654
        /// <summary>
        /// 거래정보
        /// </summary>
        public static ComponentResourceKey Comm_Key4654
        {
            get { return LanguageDic["Comm_Key4654"]; }
        }
        #endregion
        #region 4655
        /// <summary>
        /// 통장소유 여부
        /// </summary>
        public static ComponentResourceKey Comm_Key4655
        {
            // Comm_Key4655 returns a label key only. No yes/no value is read or computed here.
            get { return LanguageDic["Comm_Key4655"]; }
        }
        #endregion
        #region 4656
        /// <summary>
        /// 전월 입금
        /// </summary>
        public static ComponentResourceKey Comm_Key4656
        {
            get { return LanguageDic["Comm_Key4656"]; }
        }
        #endregion
        #region 4657
        /// <summary>
        /// 연소득
        /// </summary>
        public static ComponentResourceKey Comm_Key4657
        {
            get { return LanguageDic["Comm_Key4657"]; }
        }
        #endregion
        #region 4658
        /// <summary>
        /// 입력
        /// </summary>
        public static ComponentResourceKey Comm_Key4658
        {
            // Comm_Key4658 is the fourth key with this one-word summary. It reads "Comm_Key4658"
            // and is unaffected by the others.
            get { return LanguageDic["Comm_Key4658"]; }
        }
        #endregion
        #region 4659
        /// <summary>
        /// 상담
        /// </summary>
        public static ComponentResourceKey Comm_Key4659
        {
            get { return LanguageDic["Comm_Key4659"]; }
        }
        #endregion
        #region 4660
        /// <summary>
        /// 입력결과
        /// </summary>
        public static ComponentResourceKey Comm_Key4660
        {
            get { return LanguageDic["Comm_Key4660"]; }
        }
        #endregion
        #region 4661
        /// <summary>
        /// 메모
        /// </summary>
        public static ComponentResourceKey Comm_Key4661
        {
            // Comm_Key4661 is a plain lookup of "Comm_Key4661", with no text stored or edited
            // through this class.
            get { return LanguageDic["Comm_Key4661"]; }
        }
        #endregion
        #region 4662
        /// <summary>
        /// 입력
        /// </summary>
        public static ComponentResourceKey Comm_Key4662
        {
            get { return LanguageDic["Comm_Key4662"]; }
        }
        #endregion
        #region 4663
        /// <summary>
        /// 상담결과
        /// </summary>
        public static ComponentResourceKey Comm_Key4663
        {
            get { return LanguageDic["Comm_Key4663"]; }
        }
        #endregion
        #region 4664
        /// <summary>
        /// 완료
        /// </summary>
        public static ComponentResourceKey Comm_Key4664
        {
            // Comm_Key4664 and Comm_Key4665 are adjacent keys with independent getters. Neither
            // performs any navigation or state change when read.
            get { return LanguageDic["Comm_Key4664"]; }
        }
        #endregion
        #region 4665
        /// <summary>
        /// 이전
        /// </summary>
        public static ComponentResourceKey Comm_Key4665
        {
            get { return LanguageDic["Comm_Key4665"]; }
        }
        #endregion
        #region 4666
        /// <summary>
        /// 파일다운로드
        /// </summary>
        public static ComponentResourceKey Comm_Key4666
        {
            // Comm_Key4666's summary differs from 4502 by a prefix. The two are unrelated lookups
            // keyed by different numbers.
            get { return LanguageDic["Comm_Key4666"]; }
        }
        #endregion
        #region 4667
        /// <summary>
        /// 이벤트 행사내용
        /// </summary>
        public static ComponentResourceKey Comm_Key4667
        {
            get { return LanguageDic["Comm_Key4667"]; }
        }
        #endregion
        #region 4668
        /// <summary>
        /// ₩2000 선물 증정
        /// </summary>
        public static ComponentResourceKey Comm_Key4668
        {
            // Comm_Key4668 to 4673 repeat the amount-bearing summaries of 4577 to 4582. As there,
            // no amount flows through the getter.
            get { return LanguageDic["Comm_Key4668"]; }
        }
        #endregion
        #region 4669
        /// <summary>
        /// 적금 해약 고객인경우
        /// </summary>
        public static ComponentResourceKey Comm_Key4669
        {
            get { return LanguageDic["Comm_Key4669"]; }
        }
        #endregion
        #region 4670
        /// <summary>
        /// ₩10 FREE 1년 연장 가능
        /// </summary>
        public static ComponentResourceKey Comm_Key4670
        {
            get { return LanguageDic["Comm_Key4670"]; }
        }
        #endregion
        #region 4671
        /// <summary>
        /// ₩20 FREE 혜택 기간 2개월 연장
        /// </summary>
        public static ComponentResourceKey Comm_Key4671
        {
            get { return LanguageDic["Comm_Key4671"]; }
        }
        #endregion
        #region 4672
        /// <summary>
        /// ₩50 FREE 혜택 기간 3개월 연장
        /// </summary>
        public static ComponentResourceKey Comm_Key4672
        {
            get { return LanguageDic["Comm_Key4672"]; }
        }
        #endregion
        #region 4673
        /// <summary>
        /// ₩100 FREE 혜택 기간 6개월 연장 (우수고객 대상)
        /// </summary>
        public static ComponentResourceKey Comm_Key4673
        {
            get { return LanguageDic["Comm_Key4673"]; }
        }
        #endregion
        #region 4674
        /// <summary>
        /// 행사내용입력
        /// </summary>
        public static ComponentResourceKey Comm_Key4674
        {
            // Comm_Key4674 ends the second copy of the 4576 to 4583 run and is the last property
            // here that has a summary.
            get { return LanguageDic["Comm_Key4674"]; }
        }
        #endregion
        #region 4675
        /// <summary>
        /// From Comm_Key4675 through Comm_Key4714 the properties have no summary, so the key number
        /// is the only description this code gives. The content is whatever resource the entry
        /// under the matching literal identifies.
        /// </summary>
        public static ComponentResourceKey Comm_Key4675
        {
            // Same single lookup as every other property: "Comm_Key4675" is read from LanguageDic
            // and its entry is returned unchanged.
            get { return LanguageDic["Comm_Key4675"]; }
        }
        #endregion
        #region 4676
        public static ComponentResourceKey Comm_Key4676
        {
            get { return LanguageDic["Comm_Key4676"]; }
        }
        #endregion
        #region 4677
        public static ComponentResourceKey Comm_Key4677
        {
            get { return LanguageDic["Comm_Key4677"]; }
        }
        #endregion
        #region 4678
        public static ComponentResourceKey Comm_Key4678
        {
            get { return LanguageDic["Comm_Key4678"]; }
        }
        #endregion
        #region 4679
        /// <summary>
        /// Without summaries, finding the right key among 4675 to 4714 means inspecting the
        /// resource each one identifies. The getters give no other hint.
        /// </summary>
        public static ComponentResourceKey Comm_Key4679
        {
            get { return LanguageDic["Comm_Key4679"]; }
        }
        #endregion
        #region 4680
        public static ComponentResourceKey Comm_Key4680
        {
            get { return LanguageDic["Comm_Key4680"]; }
        }
        #endregion
        #region 4681
        public static ComponentResourceKey Comm_Key4681
        {
            // As everywhere in this block, the literal must agree with the property name, here
            // "Comm_Key4681".
            get { return LanguageDic["Comm_Key4681"]; }
        }
        #endregion
        #region 4682
        public static ComponentResourceKey Comm_Key4682
        {
            get { return LanguageDic["Comm_Key4682"]; }
        }
        #endregion
        #region 4683
        public static ComponentResourceKey Comm_Key4683
        {
            get { return LanguageDic["Comm_Key4683"]; }
        }
        #endregion
        #region 4684
        public static ComponentResourceKey Comm_Key4684
        {
            // Comm_Key4684 follows the same rule: each access performs a fresh LanguageDic read,
            // and nothing is stored in a field.
            get { return LanguageDic["Comm_Key4684"]; }
        }
        #endregion
        #region 4685
        public static ComponentResourceKey Comm_Key4685
        {
            get { return LanguageDic["Comm_Key4685"]; }
        }
        #endregion
        #region 4686
        public static ComponentResourceKey Comm_Key4686
        {
            get { return LanguageDic["Comm_Key4686"]; }
        }
        #endregion
        #region 4687
        public static ComponentResourceKey Comm_Key4687
        {
            get { return LanguageDic["Comm_Key4687"]; }
        }
        #endregion
        #region 4688
        public static ComponentResourceKey Comm_Key4688
        {
            // The literal in this getter, "Comm_Key4688", contains only the prefix and the number.
            // A stray space or different case would make it a different key.
            get { return LanguageDic["Comm_Key4688"]; }
        }
        #endregion
        #region 4689
        public static ComponentResourceKey Comm_Key4689
        {
            get { return LanguageDic["Comm_Key4689"]; }
        }
        #endregion
        #region 4690
        public static ComponentResourceKey Comm_Key4690
        {
            get { return LanguageDic["Comm_Key4690"]; }
        }
        #endregion
        #region 4691
        public static ComponentResourceKey Comm_Key4691
        {
            get { return LanguageDic["Comm_Key4691"]; }
        }
        #endregion
        #region 4692
        public static ComponentResourceKey Comm_Key4692
        {
            // Comm_Key4692's getter is identical in form to its neighbors', so adjacent keys can
            // be swapped by a one-character edit without any compile error.
            get { return LanguageDic["Comm_Key4692"]; }
        }
        #endregion
        #region 4693
        public static ComponentResourceKey Comm_Key4693
        {
            get { return LanguageDic["Comm_Key4693"]; }
        }
        #endregion
        #region 4694
        public static ComponentResourceKey Comm_Key4694
        {
            get { return LanguageDic["Comm_Key4694"]; }
        }
        #endregion
        #region 4695
        public static ComponentResourceKey Comm_Key4695
        {
            get { return LanguageDic["Comm_Key4695"]; }
        }
        #endregion
        #region 4696
        public static ComponentResourceKey Comm_Key4696
        {
            // Comm_Key4696 returns the stored ComponentResourceKey as is, including null if that
            // is what LanguageDic holds under this key.
            get { return LanguageDic["Comm_Key4696"]; }
        }
        #endregion
        #region 4697
        public static ComponentResourceKey Comm_Key4697
        {
            get { return LanguageDic["Comm_Key4697"]; }
        }
        #endregion
        #region 4698
        public static ComponentResourceKey Comm_Key4698
        {
            get { return LanguageDic["Comm_Key4698"]; }
        }
        #endregion
        #region 4699
        public static ComponentResourceKey Comm_Key4699
        {
            get { return LanguageDic["Comm_Key4699"]; }
        }
        #endregion
        #region 4700
        public static ComponentResourceKey Comm_Key4700
        {
            // Comm_Key4700 is read independently of 4699 and 4701. The numbering implies no
            // grouping in this code.
            get { return LanguageDic["Comm_Key4700"]; }
        }
        #endregion
        #region 4701
        public static ComponentResourceKey Comm_Key4701
        {
            get { return LanguageDic["Comm_Key4701"]; }
        }
        #endregion
        #region 4702
        public static ComponentResourceKey Comm_Key4702
        {
            get { return LanguageDic["Comm_Key4702"]; }
        }
        #endregion
        #region 4703
        public static ComponentResourceKey Comm_Key4703
        {
            get { return LanguageDic["Comm_Key4703"]; }
        }
        #endregion
        #region 4704
        public static ComponentResourceKey Comm_Key4704
        {
            // Comm_Key4704 follows the same pattern. The result depends only on the LanguageDic
            // entry named by this literal.
            get { return LanguageDic["Comm_Key4704"]; }
        }
        #endregion
        #region 4705
        public static ComponentResourceKey Comm_Key4705
        {
            get { return LanguageDic["Comm_Key4705"]; }
        }
        #endregion
        #region 4706
        public static ComponentResourceKey Comm_Key4706
        {
            get { return LanguageDic["Comm_Key4706"]; }
        }
        #endregion
        #region 4707
        public static ComponentResourceKey Comm_Key4707
        {
            get { return LanguageDic["Comm_Key4707"]; }
        }
        #endregion
        #region 4708
        public static ComponentResourceKey Comm_Key4708
        {
            // Comm_Key4708 has no summary. The property name and the lookup string are its only
            // identification.
            get { return LanguageDic["Comm_Key4708"]; }
        }
        #endregion
        #region 4709
        public static ComponentResourceKey Comm_Key4709
        {
            get { return LanguageDic["Comm_Key4709"]; }
        }
        #endregion
        #region 4710
        public static ComponentResourceKey Comm_Key4710
        {
            get { return LanguageDic["Comm_Key4710"]; }
        }
        #endregion
        #region 4711
        public static ComponentResourceKey Comm_Key4711
        {
            get { return LanguageDic["Comm_Key4711"]; }
        }
        #endregion
        #region 4712
        public static ComponentResourceKey Comm_Key4712
        {
            // Comm_Key4712 performs the same unguarded lookup, so its behavior on a missing key is
            // whatever LanguageDic does.
            get { return LanguageDic["Comm_Key4712"]; }
        }
        #endregion
        #region 4713
        public static ComponentResourceKey Comm_Key4713
        {
            get { return LanguageDic["Comm_Key4713"]; }
        }
        #endregion
        #region 4714
        /// <summary>
        /// Comm_Key4714 is the highest number in this block. A property added after it must use a
        /// literal that exactly matches its new name, as every getter here does.
        /// </summary>
        public static ComponentResourceKey Comm_Key4714
        {
            // The final lookup reads "Comm_Key4714" and returns its entry directly, the same path
            // as all 223 properties before it.
            get { return LanguageDic["Comm_Key4714"]; }
        }
        #endregion
    }
}
