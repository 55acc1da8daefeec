/*
 * Exposes 232 read-only static properties, Comm_Key671 through Comm_Key902, each returning the
 * ComponentResourceKey that LanguageDic holds under a string identical to the property's own name.
 * All of them share one piece of state, LanguageDic, and none keeps its result: every read indexes
 * that collection again, so a caller gets whatever entry is present at that moment. No call order
 * among the properties matters. LanguageDic must hold a matching entry by the time a getter is
 * read, because the lookup happens at access time, not when the type is first loaded.
 */
using System.Collections.Generic;
using System.Windows;
using Selnetix.Comm;


namespace Selnetix.Language
{
    public static partial class CommKey
    {
        #region Page 671 - 730
        /// <summary>
        /// Each property is an expression-bodied getter, so its lookup runs on every access.
        /// Reading Comm_Key671 twice evaluates LanguageDic["Comm_Key671"] twice. Rewriting one as
        /// an auto-property with an initializer ({ get; } = ...) would run the lookup once during
        /// type initialization and pin that early value. It would also move any lookup failure to
        /// the first touch of the class, so it would no longer happen on the first read of that one
        /// property.
        /// </summary>
        public static ComponentResourceKey Comm_Key671 => LanguageDic["Comm_Key671"];
        /// <summary>
        /// The string literal and the property name are kept identical only by hand, and the
        /// compiler does not relate them. Renaming Comm_Key672 leaves "Comm_Key672" unchanged, and
        /// a mistyped literal still compiles. Such a mismatch shows up only when LanguageDic is
        /// indexed with the wrong text.
        /// </summary>
        public static ComponentResourceKey Comm_Key672 => LanguageDic["Comm_Key672"];
        /// <summary>
        /// The value is a WPF ComponentResourceKey, an object used as a key into resource
        /// dictionaries, not the resource itself. Code that needs the text or other resource behind
        /// it still has to resolve this key through a resource lookup.
        /// </summary>
        public static ComponentResourceKey Comm_Key673 => LanguageDic["Comm_Key673"];
        public static ComponentResourceKey Comm_Key674 => LanguageDic["Comm_Key674"];
        public static ComponentResourceKey Comm_Key675 => LanguageDic["Comm_Key675"];
        public static ComponentResourceKey Comm_Key676 => LanguageDic["Comm_Key676"];
        public static ComponentResourceKey Comm_Key677 => LanguageDic["Comm_Key677"];
        public static ComponentResourceKey Comm_Key678 => LanguageDic["Comm_Key678"];
        public static ComponentResourceKey Comm_Key679 => LanguageDic["Comm_Key679"];
        public static ComponentResourceKey Comm_Key680 => LanguageDic["Comm_Key680"];
        public static ComponentResourceKey Comm_Key681 => LanguageDic["Comm_Key681"];
        public static ComponentResourceKey Comm_Key682 => LanguageDic["Comm_Key682"];
        public static ComponentResourceKey Comm_Key683 => LanguageDic["Comm_Key683"];
        public static ComponentResourceKey Comm_Key684 => LanguageDic["Comm_Key684"];
        public static ComponentResourceKey Comm_Key685 => LanguageDic["Comm_Key685"];
        public static ComponentResourceKey Comm_Key686 => LanguageDic["Comm_Key686"];
        public static ComponentResourceKey Comm_Key687 => LanguageDic["Comm_Key687"];
        public static ComponentResourceKey Comm_Key688 => LanguageDic["Comm_Key688"];
        public static ComponentResourceKey Comm_Key689 => LanguageDic["Comm_Key689"];
        public static ComponentResourceKey Comm_Key690 => LanguageDic["Comm_Key690"];
        public static ComponentResourceKey Comm_Key691 => LanguageDic["Comm_Key691"];
        public static ComponentResourceKey Comm_Key692 => LanguageDic["Comm_Key692"];
        public static ComponentResourceKey Comm_Key693 => LanguageDic["Comm_Key693"];
        public static ComponentResourceKey Comm_Key694 => LanguageDic["Comm_Key694"];
        public static ComponentResourceKey Comm_Key695 => LanguageDic["Comm_Key695"];
        public static ComponentResourceKey Comm_Key696 => LanguageDic["Comm_Key696"];
        public static ComponentResourceKey Comm_Key697 => LanguageDic["Comm_Key697"];
        public static ComponentResourceKey Comm_Key698 => LanguageDic["Comm_Key698"];
        public static ComponentResourceKey Comm_Key699 => LanguageDic["Comm_Key699"];
        public static ComponentResourceKey Comm_Key700 => LanguageDic["Comm_Key700"];
        public static ComponentResourceKey Comm_Key701 => LanguageDic["Comm_Key701"];
        public static ComponentResourceKey Comm_Key702 => LanguageDic["Comm_Key702"];
        public static ComponentResourceKey Comm_Key703 => LanguageDic["Comm_Key703"];
        public static ComponentResourceKey Comm_Key704 => LanguageDic["Comm_Key704"];
        public static ComponentResourceKey Comm_Key705 => LanguageDic["Comm_Key705"];
        public static ComponentResourceKey Comm_Key706 => LanguageDic["Comm_Key706"];
        public static ComponentResourceKey Comm_Key707 => LanguageDic["Comm_Key707"];
        public static ComponentResourceKey Comm_Key708 => LanguageDic["Comm_Key708"];
        public static ComponentResourceKey Comm_Key709 => LanguageDic["Comm_Key709"];
        public static ComponentResourceKey Comm_Key710 => LanguageDic["Comm_Key710"];
        public static ComponentResourceKey Comm_Key711 => LanguageDic["Comm_Key711"];
        public static ComponentResourceKey Comm_Key712 => LanguageDic["Comm_Key712"];
        public static ComponentResourceKey Comm_Key713 => LanguageDic["Comm_Key713"];
        public static ComponentResourceKey Comm_Key714 => LanguageDic["Comm_Key714"];
        public static ComponentResourceKey Comm_Key715 => LanguageDic["Comm_Key715"];
        public static ComponentResourceKey Comm_Key716 => LanguageDic["Comm_Key716"];
        public static ComponentResourceKey Comm_Key717 => LanguageDic["Comm_Key717"];
        public static ComponentResourceKey Comm_Key718 => LanguageDic["Comm_Key718"];
        public static ComponentResourceKey Comm_Key719 => LanguageDic["Comm_Key719"];
        public static ComponentResourceKey Comm_Key720 => LanguageDic["Comm_Key720"];
        public static ComponentResourceKey Comm_Key721 => LanguageDic["Comm_Key721"];
        public static ComponentResourceKey Comm_Key722 => LanguageDic["Comm_Key722"];
        public static ComponentResourceKey Comm_Key723 => LanguageDic["Comm_Key723"];
        public static ComponentResourceKey Comm_Key724 => LanguageDic["Comm_Key724"];
        public static ComponentResourceKey Comm_Key725 => LanguageDic["Comm_Key725"];
        public static ComponentResourceKey Comm_Key726 => LanguageDic["Comm_Key726"];
        public static ComponentResourceKey Comm_Key727 => LanguageDic["Comm_Key727"];
        public static ComponentResourceKey Comm_Key728 => LanguageDic["Comm_Key728"];
        public static ComponentResourceKey Comm_Key729 => LanguageDic["Comm_Key729"];
        /// <summary>
        /// Comm_Key730 closes the first region. The four regions hold 60, 60, 60 and 52 properties,
        /// and together they cover every number from 671 to 902 with none skipped or repeated.
        /// </summary>
        public static ComponentResourceKey Comm_Key730 => LanguageDic["Comm_Key730"];
        #endregion
        
        #region Page 731 - 790
        /// <summary>
        /// This region repeats the same shape for 731 to 790. The number appears twice on each
        /// line, once in the property name and once inside the key string. A line copied to make a
        /// new key must have both changed together, or the new property will read another key's
        /// entry.
        /// </summary>
        public static ComponentResourceKey Comm_Key731 => LanguageDic["Comm_Key731"];
        public static ComponentResourceKey Comm_Key732 => LanguageDic["Comm_Key732"];
        public static ComponentResourceKey Comm_Key733 => LanguageDic["Comm_Key733"];
        public static ComponentResourceKey Comm_Key734 => LanguageDic["Comm_Key734"];
        public static ComponentResourceKey Comm_Key735 => LanguageDic["Comm_Key735"];
        public static ComponentResourceKey Comm_Key736 => LanguageDic["Comm_Key736"];
        public static ComponentResourceKey Comm_Key737 => LanguageDic["Comm_Key737"];
        public static ComponentResourceKey Comm_Key738 => LanguageDic["Comm_Key738"];
        public static ComponentResourceKey Comm_Key739 => LanguageDic["Comm_Key739"];
        public static ComponentResourceKey Comm_Key740 => LanguageDic["Comm_Key740"];
        public static ComponentResourceKey Comm_Key741 => LanguageDic["Comm_Key741"];
        public static ComponentResourceKey Comm_Key742 => LanguageDic["Comm_Key742"];
        public static ComponentResourceKey Comm_Key743 => LanguageDic["Comm_Key743"];
        public static ComponentResourceKey Comm_Key744 => LanguageDic["Comm_Key744"];
        public static ComponentResourceKey Comm_Key745 => LanguageDic["Comm_Key745"];
        public static ComponentResourceKey Comm_Key746 => LanguageDic["Comm_Key746"];
        public static ComponentResourceKey Comm_Key747 => LanguageDic["Comm_Key747"];
        public static ComponentResourceKey Comm_Key748 => LanguageDic["Comm_Key748"];
        public static ComponentResourceKey Comm_Key749 => LanguageDic["Comm_Key749"];
        public static ComponentResourceKey Comm_Key750 => LanguageDic["Comm_Key750"];
        public static ComponentResourceKey Comm_Key751 => LanguageDic["Comm_Key751"];
        public static ComponentResourceKey Comm_Key752 => LanguageDic["Comm_Key752"];
        public static ComponentResourceKey Comm_Key753 => LanguageDic["Comm_Key753"];
        public static ComponentResourceKey Comm_Key754 => LanguageDic["Comm_Key754"];
        public static ComponentResourceKey Comm_Key755 => LanguageDic["Comm_Key755"];
        public static ComponentResourceKey Comm_Key756 => LanguageDic["Comm_Key756"];
        public static ComponentResourceKey Comm_Key757 => LanguageDic["Comm_Key757"];
        public static ComponentResourceKey Comm_Key758 => LanguageDic["Comm_Key758"];
        public static ComponentResourceKey Comm_Key759 => LanguageDic["Comm_Key759"];
        /// <summary>
        /// For example, Comm_Key760 reads LanguageDic["Comm_Key760"]. If LanguageDic's entry for
        /// that string is replaced between two reads, the second read returns the replacement,
        /// since nothing here holds the earlier value.
        /// </summary>
        public static ComponentResourceKey Comm_Key760 => LanguageDic["Comm_Key760"];
        public static ComponentResourceKey Comm_Key761 => LanguageDic["Comm_Key761"];
        public static ComponentResourceKey Comm_Key762 => LanguageDic["Comm_Key762"];
        public static ComponentResourceKey Comm_Key763 => LanguageDic["Comm_Key763"];
        public static ComponentResourceKey Comm_Key764 => LanguageDic["Comm_Key764"];
        public static ComponentResourceKey Comm_Key765 => LanguageDic["Comm_Key765"];
        public static ComponentResourceKey Comm_Key766 => LanguageDic["Comm_Key766"];
        public static ComponentResourceKey Comm_Key767 => LanguageDic["Comm_Key767"];
        public static ComponentResourceKey Comm_Key768 => LanguageDic["Comm_Key768"];
        public static ComponentResourceKey Comm_Key769 => LanguageDic["Comm_Key769"];
        public static ComponentResourceKey Comm_Key770 => LanguageDic["Comm_Key770"];
        public static ComponentResourceKey Comm_Key771 => LanguageDic["Comm_Key771"];
        public static ComponentResourceKey Comm_Key772 => LanguageDic["Comm_Key772"];
        public static ComponentResourceKey Comm_Key773 => LanguageDic["Comm_Key773"];
        public static ComponentResourceKey Comm_Key774 => LanguageDic["Comm_Key774"];
        public static ComponentResourceKey Comm_Key775 => LanguageDic["Comm_Key775"];
        public static ComponentResourceKey Comm_Key776 => LanguageDic["Comm_Key776"];
        public static ComponentResourceKey Comm_Key777 => LanguageDic["Comm_Key777"];
        public static ComponentResourceKey Comm_Key778 => LanguageDic["Comm_Key778"];
        public static ComponentResourceKey Comm_Key779 => LanguageDic["Comm_Key779"];
        public static ComponentResourceKey Comm_Key780 => LanguageDic["Comm_Key780"];
        public static ComponentResourceKey Comm_Key781 => LanguageDic["Comm_Key781"];
        public static ComponentResourceKey Comm_Key782 => LanguageDic["Comm_Key782"];
        public static ComponentResourceKey Comm_Key783 => LanguageDic["Comm_Key783"];
        public static ComponentResourceKey Comm_Key784 => LanguageDic["Comm_Key784"];
        public static ComponentResourceKey Comm_Key785 => LanguageDic["Comm_Key785"];
        public static ComponentResourceKey Comm_Key786 => LanguageDic["Comm_Key786"];
        public static ComponentResourceKey Comm_Key787 => LanguageDic["Comm_Key787"];
        public static ComponentResourceKey Comm_Key788 => LanguageDic["Comm_Key788"];
        public static ComponentResourceKey Comm_Key789 => LanguageDic["Comm_Key789"];
        /// <summary>
        /// Comm_Key790 ends the second region of 60; the next property continues at 791.
        /// </summary>
        public static ComponentResourceKey Comm_Key790 => LanguageDic["Comm_Key790"];
        #endregion
        
        #region Page 791 - 850
        /// <summary>
        /// The third region covers 791 to 850 and follows the same rule. Each getter is a single
        /// lookup with no fallback, so the result, or the outcome of a missing key, is decided
        /// entirely by LanguageDic's indexer.
        /// </summary>
        public static ComponentResourceKey Comm_Key791 => LanguageDic["Comm_Key791"];
        public static ComponentResourceKey Comm_Key792 => LanguageDic["Comm_Key792"];
        public static ComponentResourceKey Comm_Key793 => LanguageDic["Comm_Key793"];
        public static ComponentResourceKey Comm_Key794 => LanguageDic["Comm_Key794"];
        public static ComponentResourceKey Comm_Key795 => LanguageDic["Comm_Key795"];
        public static ComponentResourceKey Comm_Key796 => LanguageDic["Comm_Key796"];
        public static ComponentResourceKey Comm_Key797 => LanguageDic["Comm_Key797"];
        public static ComponentResourceKey Comm_Key798 => LanguageDic["Comm_Key798"];
        public static ComponentResourceKey Comm_Key799 => LanguageDic["Comm_Key799"];
        public static ComponentResourceKey Comm_Key800 => LanguageDic["Comm_Key800"];
        public static ComponentResourceKey Comm_Key801 => LanguageDic["Comm_Key801"];
        public static ComponentResourceKey Comm_Key802 => LanguageDic["Comm_Key802"];
        public static ComponentResourceKey Comm_Key803 => LanguageDic["Comm_Key803"];
        public static ComponentResourceKey Comm_Key804 => LanguageDic["Comm_Key804"];
        public static ComponentResourceKey Comm_Key805 => LanguageDic["Comm_Key805"];
        public static ComponentResourceKey Comm_Key806 => LanguageDic["Comm_Key806"];
        public static ComponentResourceKey Comm_Key807 => LanguageDic["Comm_Key807"];
        public static ComponentResourceKey Comm_Key808 => LanguageDic["Comm_Key808"];
        public static ComponentResourceKey Comm_Key809 => LanguageDic["Comm_Key809"];
        public static ComponentResourceKey Comm_Key810 => LanguageDic["Comm_Key810"];
        public static ComponentResourceKey Comm_Key811 => LanguageDic["Comm_Key811"];
        public static ComponentResourceKey Comm_Key812 => LanguageDic["Comm_Key812"];
        public static ComponentResourceKey Comm_Key813 => LanguageDic["Comm_Key813"];
        public static ComponentResourceKey Comm_Key814 => LanguageDic["Comm_Key814"];
        public static ComponentResourceKey Comm_Key815 => LanguageDic["Comm_Key815"];
        public static ComponentResourceKey Comm_Key816 => LanguageDic["Comm_Key816"];
        public static ComponentResourceKey Comm_Key817 => LanguageDic["Comm_Key817"];
        public static ComponentResourceKey Comm_Key818 => LanguageDic["Comm_Key818"];
        public static ComponentResourceKey Comm_Key819 => LanguageDic["Comm_Key819"];
        /// <summary>
        /// Nothing in these getters checks the returned value. Whatever LanguageDic stores under
        /// "Comm_Key820", including an unexpected value, passes straight to the caller.
        /// </summary>
        public static ComponentResourceKey Comm_Key820 => LanguageDic["Comm_Key820"];
        public static ComponentResourceKey Comm_Key821 => LanguageDic["Comm_Key821"];
        public static ComponentResourceKey Comm_Key822 => LanguageDic["Comm_Key822"];
        public static ComponentResourceKey Comm_Key823 => LanguageDic["Comm_Key823"];
        public static ComponentResourceKey Comm_Key824 => LanguageDic["Comm_Key824"];
        public static ComponentResourceKey Comm_Key825 => LanguageDic["Comm_Key825"];
        public static ComponentResourceKey Comm_Key826 => LanguageDic["Comm_Key826"];
        public static ComponentResourceKey Comm_Key827 => LanguageDic["Comm_Key827"];
        public static ComponentResourceKey Comm_Key828 => LanguageDic["Comm_Key828"];
        public static ComponentResourceKey Comm_Key829 => LanguageDic["Comm_Key829"];
        public static ComponentResourceKey Comm_Key830 => LanguageDic["Comm_Key830"];
        public static ComponentResourceKey Comm_Key831 => LanguageDic["Comm_Key831"];
        public static ComponentResourceKey Comm_Key832 => LanguageDic["Comm_Key832"];
        public static ComponentResourceKey Comm_Key833 => LanguageDic["Comm_Key833"];
        public static ComponentResourceKey Comm_Key834 => LanguageDic["Comm_Key834"];
        public static ComponentResourceKey Comm_Key835 => LanguageDic["Comm_Key835"];
        public static ComponentResourceKey Comm_Key836 => LanguageDic["Comm_Key836"];
        public static ComponentResourceKey Comm_Key837 => LanguageDic["Comm_Key837"];
        public static ComponentResourceKey Comm_Key838 => LanguageDic["Comm_Key838"];
        public static ComponentResourceKey Comm_Key839 => LanguageDic["Comm_Key839"];
        public static ComponentResourceKey Comm_Key840 => LanguageDic["Comm_Key840"];
        public static ComponentResourceKey Comm_Key841 => LanguageDic["Comm_Key841"];
        public static ComponentResourceKey Comm_Key842 => LanguageDic["Comm_Key842"];
        public static ComponentResourceKey Comm_Key843 => LanguageDic["Comm_Key843"];
        public static ComponentResourceKey Comm_Key844 => LanguageDic["Comm_Key844"];
        public static ComponentResourceKey Comm_Key845 => LanguageDic["Comm_Key845"];
        public static ComponentResourceKey Comm_Key846 => LanguageDic["Comm_Key846"];
        public static ComponentResourceKey Comm_Key847 => LanguageDic["Comm_Key847"];
        public static ComponentResourceKey Comm_Key848 => LanguageDic["Comm_Key848"];
        public static ComponentResourceKey Comm_Key849 => LanguageDic["Comm_Key849"];
        /// <summary>
        /// Comm_Key850 ends the third region of 60 properties.
        /// </summary>
        public static ComponentResourceKey Comm_Key850 => LanguageDic["Comm_Key850"];
        #endregion

        #region Page 851 - 902
        /// <summary>
        /// The last region runs from 851 to 902, which makes 52 properties, not the 60 of the
        /// others. Its label and the file name both state 902 as the upper bound.
        /// </summary>
        public static ComponentResourceKey Comm_Key851 => LanguageDic["Comm_Key851"];
        public static ComponentResourceKey Comm_Key852 => LanguageDic["Comm_Key852"];
        public static ComponentResourceKey Comm_Key853 => LanguageDic["Comm_Key853"];
        public static ComponentResourceKey Comm_Key854 => LanguageDic["Comm_Key854"];
        public static ComponentResourceKey Comm_Key855 => LanguageDic["Comm_Key855"];
        public static ComponentResourceKey Comm_Key856 => LanguageDic["Comm_Key856"];
        public static ComponentResourceKey Comm_Key857 => LanguageDic["Comm_Key857"];
        public static ComponentResourceKey Comm_Key858 => LanguageDic["Comm_Key858"];
        public static ComponentResourceKey Comm_Key859 => LanguageDic["Comm_Key859"];
        public static ComponentResourceKey Comm_Key860 => LanguageDic["Comm_Key860"];
        public static ComponentResourceKey Comm_Key861 => LanguageDic["Comm_Key861"];
        public static ComponentResourceKey Comm_Key862 => LanguageDic["Comm_Key862"];
        public static ComponentResourceKey Comm_Key863 => LanguageDic["Comm_Key863"];
        public static ComponentResourceKey Comm_Key864 => LanguageDic["Comm_Key864"];
        public static ComponentResourceKey Comm_Key865 => LanguageDic["Comm_Key865"];
        public static ComponentResourceKey Comm_Key866 => LanguageDic["Comm_Key866"];
        public static ComponentResourceKey Comm_Key867 => LanguageDic["Comm_Key867"];
        public static ComponentResourceKey Comm_Key868 => LanguageDic["Comm_Key868"];
        public static ComponentResourceKey Comm_Key869 => LanguageDic["Comm_Key869"];
        public static ComponentResourceKey Comm_Key870 => LanguageDic["Comm_Key870"];
        public static ComponentResourceKey Comm_Key871 => LanguageDic["Comm_Key871"];
        public static ComponentResourceKey Comm_Key872 => LanguageDic["Comm_Key872"];
        public static ComponentResourceKey Comm_Key873 => LanguageDic["Comm_Key873"];
        public static ComponentResourceKey Comm_Key874 => LanguageDic["Comm_Key874"];
        public static ComponentResourceKey Comm_Key875 => LanguageDic["Comm_Key875"];
        /// <summary>
        /// Because the class is static and partial, these members belong to the same CommKey type
        /// as every other part declared with that name in this namespace. A property added here
        /// with a name that another part already declares will fail to compile as a duplicate
        /// member.
        /// </summary>
        public static ComponentResourceKey Comm_Key876 => LanguageDic["Comm_Key876"];
        public static ComponentResourceKey Comm_Key877 => LanguageDic["Comm_Key877"];
        public static ComponentResourceKey Comm_Key878 => LanguageDic["Comm_Key878"];
        public static ComponentResourceKey Comm_Key879 => LanguageDic["Comm_Key879"];
        public static ComponentResourceKey Comm_Key880 => LanguageDic["Comm_Key880"];
        public static ComponentResourceKey Comm_Key881 => LanguageDic["Comm_Key881"];
        public static ComponentResourceKey Comm_Key882 => LanguageDic["Comm_Key882"];
        public static ComponentResourceKey Comm_Key883 => LanguageDic["Comm_Key883"];
        public static ComponentResourceKey Comm_Key884 => LanguageDic["Comm_Key884"];
        public static ComponentResourceKey Comm_Key885 => LanguageDic["Comm_Key885"];
        public static ComponentResourceKey Comm_Key886 => LanguageDic["Comm_Key886"];
        public static ComponentResourceKey Comm_Key887 => LanguageDic["Comm_Key887"];
        public static ComponentResourceKey Comm_Key888 => LanguageDic["Comm_Key888"];
        public static ComponentResourceKey Comm_Key889 => LanguageDic["Comm_Key889"];
        public static ComponentResourceKey Comm_Key890 => LanguageDic["Comm_Key890"];
        public static ComponentResourceKey Comm_Key891 => LanguageDic["Comm_Key891"];
        public static ComponentResourceKey Comm_Key892 => LanguageDic["Comm_Key892"];
        public static ComponentResourceKey Comm_Key893 => LanguageDic["Comm_Key893"];
        public static ComponentResourceKey Comm_Key894 => LanguageDic["Comm_Key894"];
        public static ComponentResourceKey Comm_Key895 => LanguageDic["Comm_Key895"];
        public static ComponentResourceKey Comm_Key896 => LanguageDic["Comm_Key896"];
        public static ComponentResourceKey Comm_Key897 => LanguageDic["Comm_Key897"];
        public static ComponentResourceKey Comm_Key898 => LanguageDic["Comm_Key898"];
        public static ComponentResourceKey Comm_Key899 => LanguageDic["Comm_Key899"];
        public static ComponentResourceKey Comm_Key900 => LanguageDic["Comm_Key900"];
        public static ComponentResourceKey Comm_Key901 => LanguageDic["Comm_Key901"];
        /// <summary>
        /// Comm_Key902 is the highest key in this file. Extending the range past it means adding
        /// properties in the same two-place form and updating the region label and file name, which
        /// also carry the bound 902.
        /// </summary>
        public static ComponentResourceKey Comm_Key902 => LanguageDic["Comm_Key902"];

        #endregion
    }
}
