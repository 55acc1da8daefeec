/*
 * Exposes static properties numbered 439 to 670 on the static partial class CommKey. Each property
 * returns the WPF ComponentResourceKey that LanguageDic holds under a string equal to the
 * property's own name. No getter stores anything or has side effects. Each read does a fresh
 * lookup, so callers always get whatever LanguageDic holds at that moment. The properties declare
 * no dependency on one another, so they can be read in any order. The only ordering need is that
 * LanguageDic already holds an entry for a name before that property is read.
 */
using System.Collections.Generic;
using System.Windows;

namespace Selnetix.Language
{
	/// <summary>정적 리소스 키를 모아 놓은 클래스</summary>
	public static partial class CommKey
	{
		/// <summary>이미 존재하는 검사 종목명입니다!</summary>
		public static ComponentResourceKey Comm_Key439 { get { return LanguageDic["Comm_Key439"]; } }
		/// <summary>이미 존재하는 검사 그룹명입니다!</summary>
		public static ComponentResourceKey Comm_Key440 { get { return LanguageDic["Comm_Key440"]; } }
		/// <summary>정상코드``가 입력되지 않았습니다!</summary>
		public static ComponentResourceKey Comm_Key441 { get { return LanguageDic["Comm_Key441"]; } }
		/// <summary>정상코드``가 잘못 입력되었습니다!</summary>
		public static ComponentResourceKey Comm_Key442 { get { return LanguageDic["Comm_Key442"]; } }
		/// <summary>범위를 확인하여 주십시요!</summary>
		public static ComponentResourceKey Comm_Key443 { get { return LanguageDic["Comm_Key443"]; } }
		/// <summary>델타체크를 계산할 수 없는 항목입니다.</summary>
		public static ComponentResourceKey Comm_Key444 { get { return LanguageDic["Comm_Key444"]; } }
		/// <summary>사용되는 델타체크 항목입니다!</summary>
		public static ComponentResourceKey Comm_Key445 { get { return LanguageDic["Comm_Key445"]; } }
		/// <summary>이미 존재하는 델타체크 조합입니다!</summary>
		public static ComponentResourceKey Comm_Key446 { get { return LanguageDic["Comm_Key446"]; } }
		/// <summary>사용되는 검사그룹입니다!</summary>
		public static ComponentResourceKey Comm_Key447 { get { return LanguageDic["Comm_Key447"]; } }
		/// <summary>사용중인 사용자 아이디입니다.</summary>
		public static ComponentResourceKey Comm_Key448 { get { return LanguageDic["Comm_Key448"]; } }
		/// <summary>로그인 암호 등록 여부와 OPT 암호 초기화 하시겠습니까?</summary>
		public static ComponentResourceKey Comm_Key449 { get { return LanguageDic["Comm_Key449"]; } }
		/// <summary>해당 항목에 허용되는 데이터형식을 벗어났습니다.</summary>
		public static ComponentResourceKey Comm_Key450 { get { return LanguageDic["Comm_Key450"]; } }
		/// <summary>자동 전송 OPTION</summary>
		public static ComponentResourceKey Comm_Key451 { get { return LanguageDic["Comm_Key451"]; } }
		/// <summary>TEST_GROUP_CODE가 존재하지 않습니다.</summary>
		public static ComponentResourceKey Comm_Key452 { get { return LanguageDic["Comm_Key452"]; } }
		/// <summary>UNIT_CODE가 존재하지 않습니다.</summary>
		public static ComponentResourceKey Comm_Key453 { get { return LanguageDic["Comm_Key453"]; } }

		/// <summary>현재 Level을 사용하는 관리자가 없습니다.</summary>
		public static ComponentResourceKey Comm_Key454 { get { return LanguageDic["Comm_Key454"]; } }
		/// <summary>현재 Level을 사용하는 사용자가 없습니다.</summary>
		public static ComponentResourceKey Comm_Key455 { get { return LanguageDic["Comm_Key455"]; } }
		/// <summary>현재 Level을 사용하는 보안 관리자가 없습니다.</summary>
		public static ComponentResourceKey Comm_Key456 { get { return LanguageDic["Comm_Key456"]; } }

		/// <summary>
		/// 입력한 SID가 LIST에서 중복이 발생했습니다.
		/// </summary>
		public static ComponentResourceKey Comm_Key457 { get { return LanguageDic["Comm_Key457"]; } }
		/// <summary>
		/// 화면템플릿에 이미 추가된 SID가 있는 경우
		/// </summary>
		public static ComponentResourceKey Comm_Key458 { get { return LanguageDic["Comm_Key458"]; } }


		/// <summary>동시에 유효할 수 없는 항목입니다. 장비 설정 정보를 확인하세요.</summary>
		public static ComponentResourceKey Comm_Key459 { get { return LanguageDic["Comm_Key459"]; } }


		/// <summary>
		///  선택하신 항목은 환자정보통일화 대상이 아닙니다.
		/// </summary>
		public static ComponentResourceKey Comm_Key460 { get { return LanguageDic["Comm_Key460"]; } }

		/// <summary>
		/// 보충 포인트가 개체 수 이내여야 합니다.
		/// </summary>
		public static ComponentResourceKey Comm_Key461 { get { return LanguageDic["Comm_Key461"]; } }

		/// <summary>
		/// Qc에 선택된 차트가 존재합니다.
		/// 선택된 차트를 제외 하시겠습니까?
		/// </summary>
		public static ComponentResourceKey Comm_Key462 { get { return LanguageDic["Comm_Key462"]; } }
		
		/// <summary>
		/// 자동으로 풀리지 않았습니다.
		/// </summary>
		public static ComponentResourceKey Comm_Key463 { get { return LanguageDic["Comm_Key463"]; } }
		

		/// <summary>
		/// 현재 측정횟수가 없습니다!
		/// </summary>
		public static ComponentResourceKey Comm_Key464 { get { return LanguageDic["Comm_Key464"]; } }

		/// <summary>
		/// Control Lot 있을 때 장비 연결, 검체 접수 ,Test 실시를 할 수 없습니다. Control Lot 등록을 삭제 후 사용 바랍니다.
		/// </summary>
		public static ComponentResourceKey Comm_Key465 { get { return LanguageDic["Comm_Key465"]; } }

		/// <summary>A WORK LIST ITEM</summary>
		public static ComponentResourceKey Comm_Key466 { get { return LanguageDic["Comm_Key466"]; } }
		/// <summary>FULL WORK LIST ITEM</summary>
		public static ComponentResourceKey Comm_Key467 { get { return LanguageDic["Comm_Key467"]; } }
		/// <summary>WORK LIST WITH A RESULT DATE</summary>
		public static ComponentResourceKey Comm_Key468 { get { return LanguageDic["Comm_Key468"]; } }
		/// <summary>WORK NO</summary>
		public static ComponentResourceKey Comm_Key469 { get { return LanguageDic["Comm_Key469"]; } }
		/// <summary>SAMPLE  TYPE</summary>
		public static ComponentResourceKey Comm_Key470 { get { return LanguageDic["Comm_Key470"]; } }
		/// <summary>ROOM</summary>
		public static ComponentResourceKey Comm_Key471 { get { return LanguageDic["Comm_Key471"]; } }

		/// <summary>STAT</summary>
		public static ComponentResourceKey Comm_Key472 { get { return LanguageDic["Comm_Key472"]; } }
		/// <summary>Infection</summary>
		public static ComponentResourceKey Comm_Key473 { get { return LanguageDic["Comm_Key473"]; } }
		/// <summary>TAT Item</summary>
		public static ComponentResourceKey Comm_Key474 { get { return LanguageDic["Comm_Key474"]; } }
		/// <summary>Critical</summary>
		public static ComponentResourceKey Comm_Key475 { get { return LanguageDic["Comm_Key475"]; } }
		/// <summary>Emergency</summary>
		public static ComponentResourceKey Comm_Key476 { get { return LanguageDic["Comm_Key476"]; } }
		/// <summary>PC</summary>
		public static ComponentResourceKey Comm_Key477 { get { return LanguageDic["Comm_Key477"]; } }
		/// <summary>RV</summary>
		public static ComponentResourceKey Comm_Key478 { get { return LanguageDic["Comm_Key478"]; } }
		/// <summary>DERIVED</summary>
		public static ComponentResourceKey Comm_Key479 { get { return LanguageDic["Comm_Key479"]; } }
		/// <summary>Control</summary>
		public static ComponentResourceKey Comm_Key480 { get { return LanguageDic["Comm_Key480"]; } }
		/// <summary>AT 이상</summary>
		public static ComponentResourceKey Comm_Key481 { get { return LanguageDic["Comm_Key481"]; } }
		/// <summary>AL 이상</summary>
		public static ComponentResourceKey Comm_Key482 { get { return LanguageDic["Comm_Key482"]; } }
		/// <summary>AT 미만</summary>
		public static ComponentResourceKey Comm_Key483 { get { return LanguageDic["Comm_Key483"]; } }
		/// <summary>AL 미만</summary>
		public static ComponentResourceKey Comm_Key484 { get { return LanguageDic["Comm_Key484"]; } }
		/// <summary>ORDER ALL</summary>
		public static ComponentResourceKey Comm_Key485 { get { return LanguageDic["Comm_Key485"]; } }
		/// <summary>READED ALL</summary>
		public static ComponentResourceKey Comm_Key486 { get { return LanguageDic["Comm_Key486"]; } }
		/// <summary>
		/// Comm_Key487 begins a contiguous run that goes on to Comm_Key670, with one property per
		/// line. Every entry in the run follows the same pattern as the documented ones above it:
		/// the indexer argument is the literal "Comm_Key" followed by the same three digits as the
		/// property name. The file path pads its bounds to four digits, 0439 and 0670, but the keys
		/// are not padded. Reading this property uses "Comm_Key487" as the index, not
		/// "Comm_Key0487".
		/// </summary>
		public static ComponentResourceKey Comm_Key487 { get { return LanguageDic["Comm_Key487"]; } }
		public static ComponentResourceKey Comm_Key488 { get { return LanguageDic["Comm_Key488"]; } }
		public static ComponentResourceKey Comm_Key489 { get { return LanguageDic["Comm_Key489"]; } }
		public static ComponentResourceKey Comm_Key490 { get { return LanguageDic["Comm_Key490"]; } }
		public static ComponentResourceKey Comm_Key491 { get { return LanguageDic["Comm_Key491"]; } }
		public static ComponentResourceKey Comm_Key492 { get { return LanguageDic["Comm_Key492"]; } }
		public static ComponentResourceKey Comm_Key493 { get { return LanguageDic["Comm_Key493"]; } }
		public static ComponentResourceKey Comm_Key494 { get { return LanguageDic["Comm_Key494"]; } }
		public static ComponentResourceKey Comm_Key495 { get { return LanguageDic["Comm_Key495"]; } }
		public static ComponentResourceKey Comm_Key496 { get { return LanguageDic["Comm_Key496"]; } }
		public static ComponentResourceKey Comm_Key497 { get { return LanguageDic["Comm_Key497"]; } }
		public static ComponentResourceKey Comm_Key498 { get { return LanguageDic["Comm_Key498"]; } }
		public static ComponentResourceKey Comm_Key499 { get { return LanguageDic["Comm_Key499"]; } }
		/// <summary>
		/// Tracing Comm_Key500 shows how the pairing works. The getter evaluates
		/// LanguageDic["Comm_Key500"] and returns that result directly. If the property is renamed
		/// or renumbered, the string literal must change with it, or the two will name different
		/// entries.
		/// </summary>
		public static ComponentResourceKey Comm_Key500 { get { return LanguageDic["Comm_Key500"]; } }
		public static ComponentResourceKey Comm_Key501 { get { return LanguageDic["Comm_Key501"]; } }
		public static ComponentResourceKey Comm_Key502 { get { return LanguageDic["Comm_Key502"]; } }
		public static ComponentResourceKey Comm_Key503 { get { return LanguageDic["Comm_Key503"]; } }
		public static ComponentResourceKey Comm_Key504 { get { return LanguageDic["Comm_Key504"]; } }
		public static ComponentResourceKey Comm_Key505 { get { return LanguageDic["Comm_Key505"]; } }
		public static ComponentResourceKey Comm_Key506 { get { return LanguageDic["Comm_Key506"]; } }
		public static ComponentResourceKey Comm_Key507 { get { return LanguageDic["Comm_Key507"]; } }
		public static ComponentResourceKey Comm_Key508 { get { return LanguageDic["Comm_Key508"]; } }
		public static ComponentResourceKey Comm_Key509 { get { return LanguageDic["Comm_Key509"]; } }
		public static ComponentResourceKey Comm_Key510 { get { return LanguageDic["Comm_Key510"]; } }
		public static ComponentResourceKey Comm_Key511 { get { return LanguageDic["Comm_Key511"]; } }
		public static ComponentResourceKey Comm_Key512 { get { return LanguageDic["Comm_Key512"]; } }
		public static ComponentResourceKey Comm_Key513 { get { return LanguageDic["Comm_Key513"]; } }
		public static ComponentResourceKey Comm_Key514 { get { return LanguageDic["Comm_Key514"]; } }
		public static ComponentResourceKey Comm_Key515 { get { return LanguageDic["Comm_Key515"]; } }
		public static ComponentResourceKey Comm_Key516 { get { return LanguageDic["Comm_Key516"]; } }
		public static ComponentResourceKey Comm_Key517 { get { return LanguageDic["Comm_Key517"]; } }
		public static ComponentResourceKey Comm_Key518 { get { return LanguageDic["Comm_Key518"]; } }
		public static ComponentResourceKey Comm_Key519 { get { return LanguageDic["Comm_Key519"]; } }
		/// <summary>
		/// The property name and the string literal are written separately on each line, and
		/// nothing checks that they agree. If Comm_Key520 carried "Comm_Key521" as its literal, it
		/// would quietly return the resource key for 521.
		/// </summary>
		public static ComponentResourceKey Comm_Key520 { get { return LanguageDic["Comm_Key520"]; } }
		public static ComponentResourceKey Comm_Key521 { get { return LanguageDic["Comm_Key521"]; } }
		public static ComponentResourceKey Comm_Key522 { get { return LanguageDic["Comm_Key522"]; } }
		public static ComponentResourceKey Comm_Key523 { get { return LanguageDic["Comm_Key523"]; } }
		public static ComponentResourceKey Comm_Key524 { get { return LanguageDic["Comm_Key524"]; } }
		public static ComponentResourceKey Comm_Key525 { get { return LanguageDic["Comm_Key525"]; } }
		public static ComponentResourceKey Comm_Key526 { get { return LanguageDic["Comm_Key526"]; } }
		public static ComponentResourceKey Comm_Key527 { get { return LanguageDic["Comm_Key527"]; } }
		public static ComponentResourceKey Comm_Key528 { get { return LanguageDic["Comm_Key528"]; } }
		public static ComponentResourceKey Comm_Key529 { get { return LanguageDic["Comm_Key529"]; } }
		public static ComponentResourceKey Comm_Key530 { get { return LanguageDic["Comm_Key530"]; } }
		public static ComponentResourceKey Comm_Key531 { get { return LanguageDic["Comm_Key531"]; } }
		public static ComponentResourceKey Comm_Key532 { get { return LanguageDic["Comm_Key532"]; } }
		public static ComponentResourceKey Comm_Key533 { get { return LanguageDic["Comm_Key533"]; } }
		public static ComponentResourceKey Comm_Key534 { get { return LanguageDic["Comm_Key534"]; } }
		public static ComponentResourceKey Comm_Key535 { get { return LanguageDic["Comm_Key535"]; } }
		public static ComponentResourceKey Comm_Key536 { get { return LanguageDic["Comm_Key536"]; } }
		public static ComponentResourceKey Comm_Key537 { get { return LanguageDic["Comm_Key537"]; } }
		public static ComponentResourceKey Comm_Key538 { get { return LanguageDic["Comm_Key538"]; } }
		public static ComponentResourceKey Comm_Key539 { get { return LanguageDic["Comm_Key539"]; } }
		public static ComponentResourceKey Comm_Key540 { get { return LanguageDic["Comm_Key540"]; } }
		public static ComponentResourceKey Comm_Key541 { get { return LanguageDic["Comm_Key541"]; } }
		public static ComponentResourceKey Comm_Key542 { get { return LanguageDic["Comm_Key542"]; } }
		public static ComponentResourceKey Comm_Key543 { get { return LanguageDic["Comm_Key543"]; } }
		public static ComponentResourceKey Comm_Key544 { get { return LanguageDic["Comm_Key544"]; } }
		public static ComponentResourceKey Comm_Key545 { get { return LanguageDic["Comm_Key545"]; } }
		public static ComponentResourceKey Comm_Key546 { get { return LanguageDic["Comm_Key546"]; } }
		public static ComponentResourceKey Comm_Key547 { get { return LanguageDic["Comm_Key547"]; } }
		public static ComponentResourceKey Comm_Key548 { get { return LanguageDic["Comm_Key548"]; } }
		public static ComponentResourceKey Comm_Key549 { get { return LanguageDic["Comm_Key549"]; } }
		/// <summary>
		/// This getter has no backing field, so Comm_Key550 is not cached. Reading it twice
		/// performs two lookups. If LanguageDic's entry for "Comm_Key550" is replaced between the
		/// reads, the second read returns the new key.
		/// </summary>
		public static ComponentResourceKey Comm_Key550 { get { return LanguageDic["Comm_Key550"]; } }
		public static ComponentResourceKey Comm_Key551 { get { return LanguageDic["Comm_Key551"]; } }
		public static ComponentResourceKey Comm_Key552 { get { return LanguageDic["Comm_Key552"]; } }
		public static ComponentResourceKey Comm_Key553 { get { return LanguageDic["Comm_Key553"]; } }
		public static ComponentResourceKey Comm_Key554 { get { return LanguageDic["Comm_Key554"]; } }
		public static ComponentResourceKey Comm_Key555 { get { return LanguageDic["Comm_Key555"]; } }
		public static ComponentResourceKey Comm_Key556 { get { return LanguageDic["Comm_Key556"]; } }
		public static ComponentResourceKey Comm_Key557 { get { return LanguageDic["Comm_Key557"]; } }
		public static ComponentResourceKey Comm_Key558 { get { return LanguageDic["Comm_Key558"]; } }
		public static ComponentResourceKey Comm_Key559 { get { return LanguageDic["Comm_Key559"]; } }
		public static ComponentResourceKey Comm_Key560 { get { return LanguageDic["Comm_Key560"]; } }
		public static ComponentResourceKey Comm_Key561 { get { return LanguageDic["Comm_Key561"]; } }
		public static ComponentResourceKey Comm_Key562 { get { return LanguageDic["Comm_Key562"]; } }
		public static ComponentResourceKey Comm_Key563 { get { return LanguageDic["Comm_Key563"]; } }
		public static ComponentResourceKey Comm_Key564 { get { return LanguageDic["Comm_Key564"]; } }
		public static ComponentResourceKey Comm_Key565 { get { return LanguageDic["Comm_Key565"]; } }
		public static ComponentResourceKey Comm_Key566 { get { return LanguageDic["Comm_Key566"]; } }
		public static ComponentResourceKey Comm_Key567 { get { return LanguageDic["Comm_Key567"]; } }
		public static ComponentResourceKey Comm_Key568 { get { return LanguageDic["Comm_Key568"]; } }
		public static ComponentResourceKey Comm_Key569 { get { return LanguageDic["Comm_Key569"]; } }
		public static ComponentResourceKey Comm_Key570 { get { return LanguageDic["Comm_Key570"]; } }
		public static ComponentResourceKey Comm_Key571 { get { return LanguageDic["Comm_Key571"]; } }
		public static ComponentResourceKey Comm_Key572 { get { return LanguageDic["Comm_Key572"]; } }
		public static ComponentResourceKey Comm_Key573 { get { return LanguageDic["Comm_Key573"]; } }
		public static ComponentResourceKey Comm_Key574 { get { return LanguageDic["Comm_Key574"]; } }
		public static ComponentResourceKey Comm_Key575 { get { return LanguageDic["Comm_Key575"]; } }
		public static ComponentResourceKey Comm_Key576 { get { return LanguageDic["Comm_Key576"]; } }
		public static ComponentResourceKey Comm_Key577 { get { return LanguageDic["Comm_Key577"]; } }
		public static ComponentResourceKey Comm_Key578 { get { return LanguageDic["Comm_Key578"]; } }
		public static ComponentResourceKey Comm_Key579 { get { return LanguageDic["Comm_Key579"]; } }
		/// <summary>
		/// The getters take no arguments and read nothing but LanguageDic. For the same dictionary
		/// state, Comm_Key580 therefore returns the same result no matter who calls it or how
		/// often.
		/// </summary>
		public static ComponentResourceKey Comm_Key580 { get { return LanguageDic["Comm_Key580"]; } }
		public static ComponentResourceKey Comm_Key581 { get { return LanguageDic["Comm_Key581"]; } }
		public static ComponentResourceKey Comm_Key582 { get { return LanguageDic["Comm_Key582"]; } }
		public static ComponentResourceKey Comm_Key583 { get { return LanguageDic["Comm_Key583"]; } }
		public static ComponentResourceKey Comm_Key584 { get { return LanguageDic["Comm_Key584"]; } }
		public static ComponentResourceKey Comm_Key585 { get { return LanguageDic["Comm_Key585"]; } }
		public static ComponentResourceKey Comm_Key586 { get { return LanguageDic["Comm_Key586"]; } }
		public static ComponentResourceKey Comm_Key587 { get { return LanguageDic["Comm_Key587"]; } }
		public static ComponentResourceKey Comm_Key588 { get { return LanguageDic["Comm_Key588"]; } }
		public static ComponentResourceKey Comm_Key589 { get { return LanguageDic["Comm_Key589"]; } }
		public static ComponentResourceKey Comm_Key590 { get { return LanguageDic["Comm_Key590"]; } }
		public static ComponentResourceKey Comm_Key591 { get { return LanguageDic["Comm_Key591"]; } }
		public static ComponentResourceKey Comm_Key592 { get { return LanguageDic["Comm_Key592"]; } }
		public static ComponentResourceKey Comm_Key593 { get { return LanguageDic["Comm_Key593"]; } }
		public static ComponentResourceKey Comm_Key594 { get { return LanguageDic["Comm_Key594"]; } }
		public static ComponentResourceKey Comm_Key595 { get { return LanguageDic["Comm_Key595"]; } }
		public static ComponentResourceKey Comm_Key596 { get { return LanguageDic["Comm_Key596"]; } }
		public static ComponentResourceKey Comm_Key597 { get { return LanguageDic["Comm_Key597"]; } }
		public static ComponentResourceKey Comm_Key598 { get { return LanguageDic["Comm_Key598"]; } }
		public static ComponentResourceKey Comm_Key599 { get { return LanguageDic["Comm_Key599"]; } }
		/// <summary>
		/// Each property is public, static and get-only, so XAML can reference it through x:Static,
		/// for example CommKey.Comm_Key600. Code can also read it directly as CommKey.Comm_Key600.
		/// Neither route can assign a value, because there is no setter.
		/// </summary>
		public static ComponentResourceKey Comm_Key600 { get { return LanguageDic["Comm_Key600"]; } }
		public static ComponentResourceKey Comm_Key601 { get { return LanguageDic["Comm_Key601"]; } }
		public static ComponentResourceKey Comm_Key602 { get { return LanguageDic["Comm_Key602"]; } }
		public static ComponentResourceKey Comm_Key603 { get { return LanguageDic["Comm_Key603"]; } }
		public static ComponentResourceKey Comm_Key604 { get { return LanguageDic["Comm_Key604"]; } }
		public static ComponentResourceKey Comm_Key605 { get { return LanguageDic["Comm_Key605"]; } }
		public static ComponentResourceKey Comm_Key606 { get { return LanguageDic["Comm_Key606"]; } }
		public static ComponentResourceKey Comm_Key607 { get { return LanguageDic["Comm_Key607"]; } }
		public static ComponentResourceKey Comm_Key608 { get { return LanguageDic["Comm_Key608"]; } }
		public static ComponentResourceKey Comm_Key609 { get { return LanguageDic["Comm_Key609"]; } }
		public static ComponentResourceKey Comm_Key610 { get { return LanguageDic["Comm_Key610"]; } }
		public static ComponentResourceKey Comm_Key611 { get { return LanguageDic["Comm_Key611"]; } }
		public static ComponentResourceKey Comm_Key612 { get { return LanguageDic["Comm_Key612"]; } }
		public static ComponentResourceKey Comm_Key613 { get { return LanguageDic["Comm_Key613"]; } }
		public static ComponentResourceKey Comm_Key614 { get { return LanguageDic["Comm_Key614"]; } }
		public static ComponentResourceKey Comm_Key615 { get { return LanguageDic["Comm_Key615"]; } }
		public static ComponentResourceKey Comm_Key616 { get { return LanguageDic["Comm_Key616"]; } }
		public static ComponentResourceKey Comm_Key617 { get { return LanguageDic["Comm_Key617"]; } }
		public static ComponentResourceKey Comm_Key618 { get { return LanguageDic["Comm_Key618"]; } }
		public static ComponentResourceKey Comm_Key619 { get { return LanguageDic["Comm_Key619"]; } }
		public static ComponentResourceKey Comm_Key620 { get { return LanguageDic["Comm_Key620"]; } }
		public static ComponentResourceKey Comm_Key621 { get { return LanguageDic["Comm_Key621"]; } }
		public static ComponentResourceKey Comm_Key622 { get { return LanguageDic["Comm_Key622"]; } }
		public static ComponentResourceKey Comm_Key623 { get { return LanguageDic["Comm_Key623"]; } }
		public static ComponentResourceKey Comm_Key624 { get { return LanguageDic["Comm_Key624"]; } }
		public static ComponentResourceKey Comm_Key625 { get { return LanguageDic["Comm_Key625"]; } }
		public static ComponentResourceKey Comm_Key626 { get { return LanguageDic["Comm_Key626"]; } }
		public static ComponentResourceKey Comm_Key627 { get { return LanguageDic["Comm_Key627"]; } }
		public static ComponentResourceKey Comm_Key628 { get { return LanguageDic["Comm_Key628"]; } }
		public static ComponentResourceKey Comm_Key629 { get { return LanguageDic["Comm_Key629"]; } }
		/// <summary>
		/// This file holds 232 consecutive properties, from 439 through 670 inclusive. Of those, 48
		/// carry a summary (439 to 486) and 184 do not (487 to 670). A property numbered 671 would
		/// continue the sequence after Comm_Key670 and would need a matching "Comm_Key671" entry in
		/// LanguageDic.
		/// </summary>
		public static ComponentResourceKey Comm_Key630 { get { return LanguageDic["Comm_Key630"]; } }
		public static ComponentResourceKey Comm_Key631 { get { return LanguageDic["Comm_Key631"]; } }
		public static ComponentResourceKey Comm_Key632 { get { return LanguageDic["Comm_Key632"]; } }
		public static ComponentResourceKey Comm_Key633 { get { return LanguageDic["Comm_Key633"]; } }
		public static ComponentResourceKey Comm_Key634 { get { return LanguageDic["Comm_Key634"]; } }
		public static ComponentResourceKey Comm_Key635 { get { return LanguageDic["Comm_Key635"]; } }
		public static ComponentResourceKey Comm_Key636 { get { return LanguageDic["Comm_Key636"]; } }
		public static ComponentResourceKey Comm_Key637 { get { return LanguageDic["Comm_Key637"]; } }
		public static ComponentResourceKey Comm_Key638 { get { return LanguageDic["Comm_Key638"]; } }
		public static ComponentResourceKey Comm_Key639 { get { return LanguageDic["Comm_Key639"]; } }
		public static ComponentResourceKey Comm_Key640 { get { return LanguageDic["Comm_Key640"]; } }
		public static ComponentResourceKey Comm_Key641 { get { return LanguageDic["Comm_Key641"]; } }
		public static ComponentResourceKey Comm_Key642 { get { return LanguageDic["Comm_Key642"]; } }
		public static ComponentResourceKey Comm_Key643 { get { return LanguageDic["Comm_Key643"]; } }
		public static ComponentResourceKey Comm_Key644 { get { return LanguageDic["Comm_Key644"]; } }
		public static ComponentResourceKey Comm_Key645 { get { return LanguageDic["Comm_Key645"]; } }
		public static ComponentResourceKey Comm_Key646 { get { return LanguageDic["Comm_Key646"]; } }
		public static ComponentResourceKey Comm_Key647 { get { return LanguageDic["Comm_Key647"]; } }
		public static ComponentResourceKey Comm_Key648 { get { return LanguageDic["Comm_Key648"]; } }
		public static ComponentResourceKey Comm_Key649 { get { return LanguageDic["Comm_Key649"]; } }
		/// <summary>
		/// LanguageDic must hold the entry "Comm_Key650" before this property is first read. The
		/// getter does no loading or initialisation of its own, so an early read cannot produce a
		/// key that has not yet been stored.
		/// </summary>
		public static ComponentResourceKey Comm_Key650 { get { return LanguageDic["Comm_Key650"]; } }
		public static ComponentResourceKey Comm_Key651 { get { return LanguageDic["Comm_Key651"]; } }
		public static ComponentResourceKey Comm_Key652 { get { return LanguageDic["Comm_Key652"]; } }
		public static ComponentResourceKey Comm_Key653 { get { return LanguageDic["Comm_Key653"]; } }
		public static ComponentResourceKey Comm_Key654 { get { return LanguageDic["Comm_Key654"]; } }
		public static ComponentResourceKey Comm_Key655 { get { return LanguageDic["Comm_Key655"]; } }
		public static ComponentResourceKey Comm_Key656 { get { return LanguageDic["Comm_Key656"]; } }
		public static ComponentResourceKey Comm_Key657 { get { return LanguageDic["Comm_Key657"]; } }
		public static ComponentResourceKey Comm_Key658 { get { return LanguageDic["Comm_Key658"]; } }
		public static ComponentResourceKey Comm_Key659 { get { return LanguageDic["Comm_Key659"]; } }
		public static ComponentResourceKey Comm_Key660 { get { return LanguageDic["Comm_Key660"]; } }
		public static ComponentResourceKey Comm_Key661 { get { return LanguageDic["Comm_Key661"]; } }
		public static ComponentResourceKey Comm_Key662 { get { return LanguageDic["Comm_Key662"]; } }
		public static ComponentResourceKey Comm_Key663 { get { return LanguageDic["Comm_Key663"]; } }
		public static ComponentResourceKey Comm_Key664 { get { return LanguageDic["Comm_Key664"]; } }
		public static ComponentResourceKey Comm_Key665 { get { return LanguageDic["Comm_Key665"]; } }
		public static ComponentResourceKey Comm_Key666 { get { return LanguageDic["Comm_Key666"]; } }
		public static ComponentResourceKey Comm_Key667 { get { return LanguageDic["Comm_Key667"]; } }
		public static ComponentResourceKey Comm_Key668 { get { return LanguageDic["Comm_Key668"]; } }
		public static ComponentResourceKey Comm_Key669 { get { return LanguageDic["Comm_Key669"]; } }
		/// <summary>
		/// Comm_Key670 is the last property here. Like every getter in this file, it returns
		/// whatever LanguageDic's indexer yields. There is no null check, default value or fallback
		/// key, so any result or exception from the lookup reaches the caller unchanged.
		/// </summary>
		public static ComponentResourceKey Comm_Key670 { get { return LanguageDic["Comm_Key670"]; } }
	}
}
