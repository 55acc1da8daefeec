/*
 * Exposes a contiguous block of read-only static properties, Comm_Key4715 through Comm_Key4938, on
 * the partial CommKey class, 224 in all. Each property returns a WPF ComponentResourceKey by
 * indexing the shared LanguageDic member with a string literal that equals its own name. Nothing
 * is computed or stored here. Every read goes straight to LanguageDic, so what a property returns
 * depends entirely on what LanguageDic holds at the moment of the call. No call order is required
 * within this block, and the properties do not depend on one another.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.Windows;
using System.Windows.Markup;

namespace Selnetix.Language
{
    public static partial class CommKey
    {
        /// <summary>
        /// First property of the block. Its name ends in 4715, and it looks up exactly one entry,
        /// "Comm_Key4715", in LanguageDic. There is no setter, so callers can read the key but
        /// cannot replace the entry through this property.
        /// </summary>
        public static ComponentResourceKey Comm_Key4715
        {
            // The string literal, not the property name, decides which entry is fetched. Renaming
            // the property leaves the lookup unchanged, while editing the literal silently
            // redirects it. The lookup runs on every access and nothing is cached, so changing
            // LanguageDic's contents is immediately visible here.
            get { return LanguageDic["Comm_Key4715"]; }
        }

        /// <summary>
        /// Same pattern as the one above, with the suffix advanced by one. Name and literal both
        /// end in 4716, which keeps the mapping one to one.
        /// </summary>
        public static ComponentResourceKey Comm_Key4716
        {
            // No presence check is made before indexing. Whether a missing "Comm_Key4716" entry
            // yields an exception, a default or anything else is decided solely by LanguageDic's
            // indexer.
            get { return LanguageDic["Comm_Key4716"]; }
        }

        public static ComponentResourceKey Comm_Key4717
        {
            get { return LanguageDic["Comm_Key4717"]; }
        }

        public static ComponentResourceKey Comm_Key4718
        {
            get { return LanguageDic["Comm_Key4718"]; }
        }

        public static ComponentResourceKey Comm_Key4719
        {
            get { return LanguageDic["Comm_Key4719"]; }
        }

        public static ComponentResourceKey Comm_Key4720
        {
            get { return LanguageDic["Comm_Key4720"]; }
        }

        public static ComponentResourceKey Comm_Key4721
        {
            get { return LanguageDic["Comm_Key4721"]; }
        }

        /// <summary>
        /// Each getter is an expression of the form LanguageDic["Comm_Key" + suffix], with the
        /// suffix written out literally. For this property the suffix is 4722, giving the string
        /// "Comm_Key4722".
        /// </summary>
        public static ComponentResourceKey Comm_Key4722
        {
            // The string concatenation is done by hand in the source, not at run time. A typo such
            // as "Comm_Key4772" here would compile cleanly yet return another property's key.
            get { return LanguageDic["Comm_Key4722"]; }
        }

        public static ComponentResourceKey Comm_Key4723
        {
            get { return LanguageDic["Comm_Key4723"]; }
        }

        public static ComponentResourceKey Comm_Key4724
        {
            get { return LanguageDic["Comm_Key4724"]; }
        }

        public static ComponentResourceKey Comm_Key4725
        {
            get { return LanguageDic["Comm_Key4725"]; }
        }

        public static ComponentResourceKey Comm_Key4726
        {
            get { return LanguageDic["Comm_Key4726"]; }
        }

        public static ComponentResourceKey Comm_Key4727
        {
            get { return LanguageDic["Comm_Key4727"]; }
        }

        public static ComponentResourceKey Comm_Key4728
        {
            get { return LanguageDic["Comm_Key4728"]; }
        }

        public static ComponentResourceKey Comm_Key4729
        {
            get { return LanguageDic["Comm_Key4729"]; }
        }

        public static ComponentResourceKey Comm_Key4730
        {
            get { return LanguageDic["Comm_Key4730"]; }
        }

        public static ComponentResourceKey Comm_Key4731
        {
            get { return LanguageDic["Comm_Key4731"]; }
        }

        public static ComponentResourceKey Comm_Key4732
        {
            get { return LanguageDic["Comm_Key4732"]; }
        }

        /// <summary>
        /// Midway through the first run, 4733 continues the unbroken sequence. There are no gaps
        /// from 4715 upward, so the numeric suffix of any property can be found by counting from
        /// the first.
        /// </summary>
        public static ComponentResourceKey Comm_Key4733
        {
            // No locking happens in this getter. If LanguageDic is written on one thread while
            // these properties are read on another, any coordination must come from LanguageDic
            // itself.
            get { return LanguageDic["Comm_Key4733"]; }
        }

        public static ComponentResourceKey Comm_Key4734
        {
            get { return LanguageDic["Comm_Key4734"]; }
        }

        public static ComponentResourceKey Comm_Key4735
        {
            get { return LanguageDic["Comm_Key4735"]; }
        }

        public static ComponentResourceKey Comm_Key4736
        {
            get { return LanguageDic["Comm_Key4736"]; }
        }

        public static ComponentResourceKey Comm_Key4737
        {
            get { return LanguageDic["Comm_Key4737"]; }
        }

        public static ComponentResourceKey Comm_Key4738
        {
            get { return LanguageDic["Comm_Key4738"]; }
        }

        public static ComponentResourceKey Comm_Key4739
        {
            get { return LanguageDic["Comm_Key4739"]; }
        }

        public static ComponentResourceKey Comm_Key4740
        {
            get { return LanguageDic["Comm_Key4740"]; }
        }

        public static ComponentResourceKey Comm_Key4741
        {
            get { return LanguageDic["Comm_Key4741"]; }
        }

        public static ComponentResourceKey Comm_Key4742
        {
            get { return LanguageDic["Comm_Key4742"]; }
        }

        public static ComponentResourceKey Comm_Key4743
        {
            get { return LanguageDic["Comm_Key4743"]; }
        }

        public static ComponentResourceKey Comm_Key4744
        {
            get { return LanguageDic["Comm_Key4744"]; }
        }

        public static ComponentResourceKey Comm_Key4745
        {
            get { return LanguageDic["Comm_Key4745"]; }
        }

        public static ComponentResourceKey Comm_Key4746
        {
            get { return LanguageDic["Comm_Key4746"]; }
        }

        public static ComponentResourceKey Comm_Key4747
        {
            get { return LanguageDic["Comm_Key4747"]; }
        }

        public static ComponentResourceKey Comm_Key4748
        {
            get { return LanguageDic["Comm_Key4748"]; }
        }

        public static ComponentResourceKey Comm_Key4749
        {
            get { return LanguageDic["Comm_Key4749"]; }
        }

        public static ComponentResourceKey Comm_Key4750
        {
            get { return LanguageDic["Comm_Key4750"]; }
        }

        public static ComponentResourceKey Comm_Key4751
        {
            get { return LanguageDic["Comm_Key4751"]; }
        }

        /// <summary>
        /// Property 4752 follows the same single-lookup rule. Because the return type is
        /// ComponentResourceKey, a consumer gets the WPF key object itself, not the text or value
        /// that a resource dictionary would later associate with it.
        /// </summary>
        public static ComponentResourceKey Comm_Key4752
        {
            // Reading this property twice performs two independent indexer calls. Whether both
            // calls yield the same object reference is a matter of what LanguageDic stores, not of
            // this code.
            get { return LanguageDic["Comm_Key4752"]; }
        }

        public static ComponentResourceKey Comm_Key4753
        {
            get { return LanguageDic["Comm_Key4753"]; }
        }

        public static ComponentResourceKey Comm_Key4754
        {
            get { return LanguageDic["Comm_Key4754"]; }
        }

        public static ComponentResourceKey Comm_Key4755
        {
            get { return LanguageDic["Comm_Key4755"]; }
        }

        public static ComponentResourceKey Comm_Key4756
        {
            get { return LanguageDic["Comm_Key4756"]; }
        }

        public static ComponentResourceKey Comm_Key4757
        {
            get { return LanguageDic["Comm_Key4757"]; }
        }

        public static ComponentResourceKey Comm_Key4758
        {
            get { return LanguageDic["Comm_Key4758"]; }
        }

        public static ComponentResourceKey Comm_Key4759
        {
            get { return LanguageDic["Comm_Key4759"]; }
        }

        public static ComponentResourceKey Comm_Key4760
        {
            get { return LanguageDic["Comm_Key4760"]; }
        }

        public static ComponentResourceKey Comm_Key4761
        {
            get { return LanguageDic["Comm_Key4761"]; }
        }

        public static ComponentResourceKey Comm_Key4762
        {
            get { return LanguageDic["Comm_Key4762"]; }
        }

        public static ComponentResourceKey Comm_Key4763
        {
            get { return LanguageDic["Comm_Key4763"]; }
        }

        public static ComponentResourceKey Comm_Key4764
        {
            get { return LanguageDic["Comm_Key4764"]; }
        }

        public static ComponentResourceKey Comm_Key4765
        {
            get { return LanguageDic["Comm_Key4765"]; }
        }

        public static ComponentResourceKey Comm_Key4766
        {
            get { return LanguageDic["Comm_Key4766"]; }
        }

        public static ComponentResourceKey Comm_Key4767
        {
            get { return LanguageDic["Comm_Key4767"]; }
        }

        public static ComponentResourceKey Comm_Key4768
        {
            get { return LanguageDic["Comm_Key4768"]; }
        }

        public static ComponentResourceKey Comm_Key4769
        {
            get { return LanguageDic["Comm_Key4769"]; }
        }

        public static ComponentResourceKey Comm_Key4770
        {
            get { return LanguageDic["Comm_Key4770"]; }
        }

        public static ComponentResourceKey Comm_Key4771
        {
            get { return LanguageDic["Comm_Key4771"]; }
        }

        public static ComponentResourceKey Comm_Key4772
        {
            get { return LanguageDic["Comm_Key4772"]; }
        }

        /// <summary>
        /// Property 4773 shows that adding an entry to the sequence means writing three matching
        /// things: the property name, the literal inside the getter, and the corresponding entry
        /// that LanguageDic must contain.
        /// </summary>
        public static ComponentResourceKey Comm_Key4773
        {
            // The literal "Comm_Key4773" must match the entry's key character for character. Any
            // difference in case or digits causes a different lookup.
            get { return LanguageDic["Comm_Key4773"]; }
        }

        public static ComponentResourceKey Comm_Key4774
        {
            get { return LanguageDic["Comm_Key4774"]; }
        }

        public static ComponentResourceKey Comm_Key4775
        {
            get { return LanguageDic["Comm_Key4775"]; }
        }

        public static ComponentResourceKey Comm_Key4776
        {
            get { return LanguageDic["Comm_Key4776"]; }
        }

        public static ComponentResourceKey Comm_Key4777
        {
            get { return LanguageDic["Comm_Key4777"]; }
        }

        public static ComponentResourceKey Comm_Key4778
        {
            get { return LanguageDic["Comm_Key4778"]; }
        }

        public static ComponentResourceKey Comm_Key4779
        {
            get { return LanguageDic["Comm_Key4779"]; }
        }

        public static ComponentResourceKey Comm_Key4780
        {
            get { return LanguageDic["Comm_Key4780"]; }
        }

        public static ComponentResourceKey Comm_Key4781
        {
            get { return LanguageDic["Comm_Key4781"]; }
        }

        public static ComponentResourceKey Comm_Key4782
        {
            get { return LanguageDic["Comm_Key4782"]; }
        }

        public static ComponentResourceKey Comm_Key4783
        {
            get { return LanguageDic["Comm_Key4783"]; }
        }

        public static ComponentResourceKey Comm_Key4784
        {
            get { return LanguageDic["Comm_Key4784"]; }
        }

        public static ComponentResourceKey Comm_Key4785
        {
            get { return LanguageDic["Comm_Key4785"]; }
        }

        public static ComponentResourceKey Comm_Key4786
        {
            get { return LanguageDic["Comm_Key4786"]; }
        }

        public static ComponentResourceKey Comm_Key4787
        {
            get { return LanguageDic["Comm_Key4787"]; }
        }

        public static ComponentResourceKey Comm_Key4788
        {
            get { return LanguageDic["Comm_Key4788"]; }
        }

        public static ComponentResourceKey Comm_Key4789
        {
            get { return LanguageDic["Comm_Key4789"]; }
        }

        public static ComponentResourceKey Comm_Key4790
        {
            get { return LanguageDic["Comm_Key4790"]; }
        }

        public static ComponentResourceKey Comm_Key4791
        {
            get { return LanguageDic["Comm_Key4791"]; }
        }

        public static ComponentResourceKey Comm_Key4792
        {
            get { return LanguageDic["Comm_Key4792"]; }
        }

        public static ComponentResourceKey Comm_Key4793
        {
            get { return LanguageDic["Comm_Key4793"]; }
        }

        public static ComponentResourceKey Comm_Key4794
        {
            get { return LanguageDic["Comm_Key4794"]; }
        }

        public static ComponentResourceKey Comm_Key4795
        {
            get { return LanguageDic["Comm_Key4795"]; }
        }

        public static ComponentResourceKey Comm_Key4796
        {
            get { return LanguageDic["Comm_Key4796"]; }
        }

        public static ComponentResourceKey Comm_Key4797
        {
            get { return LanguageDic["Comm_Key4797"]; }
        }

        public static ComponentResourceKey Comm_Key4798
        {
            get { return LanguageDic["Comm_Key4798"]; }
        }

        public static ComponentResourceKey Comm_Key4799
        {
            get { return LanguageDic["Comm_Key4799"]; }
        }

        /// <summary>
        /// Suffix 4800 begins the second hundred of this block. As with the rest, the name and
        /// literal carry the same four digits.
        /// </summary>
        public static ComponentResourceKey Comm_Key4800
        {
            // Worked example of the mapping: accessing CommKey.Comm_Key4800 evaluates
            // LanguageDic["Comm_Key4800"] and hands the result straight back. No transformation,
            // wrapping or fallback is applied.
            get { return LanguageDic["Comm_Key4800"]; }
        }

        public static ComponentResourceKey Comm_Key4801
        {
            get { return LanguageDic["Comm_Key4801"]; }
        }

        public static ComponentResourceKey Comm_Key4802
        {
            get { return LanguageDic["Comm_Key4802"]; }
        }

        public static ComponentResourceKey Comm_Key4803
        {
            get { return LanguageDic["Comm_Key4803"]; }
        }

        public static ComponentResourceKey Comm_Key4804
        {
            get { return LanguageDic["Comm_Key4804"]; }
        }

        public static ComponentResourceKey Comm_Key4805
        {
            get { return LanguageDic["Comm_Key4805"]; }
        }

        public static ComponentResourceKey Comm_Key4806
        {
            get { return LanguageDic["Comm_Key4806"]; }
        }

        public static ComponentResourceKey Comm_Key4807
        {
            get { return LanguageDic["Comm_Key4807"]; }
        }

        public static ComponentResourceKey Comm_Key4808
        {
            get { return LanguageDic["Comm_Key4808"]; }
        }

        public static ComponentResourceKey Comm_Key4809
        {
            get { return LanguageDic["Comm_Key4809"]; }
        }

        public static ComponentResourceKey Comm_Key4810
        {
            get { return LanguageDic["Comm_Key4810"]; }
        }

        public static ComponentResourceKey Comm_Key4811
        {
            get { return LanguageDic["Comm_Key4811"]; }
        }

        public static ComponentResourceKey Comm_Key4812
        {
            get { return LanguageDic["Comm_Key4812"]; }
        }

        public static ComponentResourceKey Comm_Key4813
        {
            get { return LanguageDic["Comm_Key4813"]; }
        }

        public static ComponentResourceKey Comm_Key4814
        {
            get { return LanguageDic["Comm_Key4814"]; }
        }

        public static ComponentResourceKey Comm_Key4815
        {
            get { return LanguageDic["Comm_Key4815"]; }
        }

        public static ComponentResourceKey Comm_Key4816
        {
            get { return LanguageDic["Comm_Key4816"]; }
        }

        public static ComponentResourceKey Comm_Key4817
        {
            get { return LanguageDic["Comm_Key4817"]; }
        }

        public static ComponentResourceKey Comm_Key4818
        {
            get { return LanguageDic["Comm_Key4818"]; }
        }

        public static ComponentResourceKey Comm_Key4819
        {
            get { return LanguageDic["Comm_Key4819"]; }
        }

        public static ComponentResourceKey Comm_Key4820
        {
            get { return LanguageDic["Comm_Key4820"]; }
        }

        public static ComponentResourceKey Comm_Key4821
        {
            get { return LanguageDic["Comm_Key4821"]; }
        }

        public static ComponentResourceKey Comm_Key4822
        {
            get { return LanguageDic["Comm_Key4822"]; }
        }

        /// <summary>
        /// Property 4823 is read-only and static. It can be reached without an instance, and, like
        /// any public static property, from XAML through the x:Static markup extension.
        /// </summary>
        public static ComponentResourceKey Comm_Key4823
        {
            // Because the getter returns whatever the indexer yields, a null stored under
            // "Comm_Key4823" would be passed through unchanged to the caller.
            get { return LanguageDic["Comm_Key4823"]; }
        }

        public static ComponentResourceKey Comm_Key4824
        {
            get { return LanguageDic["Comm_Key4824"]; }
        }

        public static ComponentResourceKey Comm_Key4825
        {
            get { return LanguageDic["Comm_Key4825"]; }
        }

        public static ComponentResourceKey Comm_Key4826
        {
            get { return LanguageDic["Comm_Key4826"]; }
        }

        public static ComponentResourceKey Comm_Key4827
        {
            get { return LanguageDic["Comm_Key4827"]; }
        }

        public static ComponentResourceKey Comm_Key4828
        {
            get { return LanguageDic["Comm_Key4828"]; }
        }

        public static ComponentResourceKey Comm_Key4829
        {
            get { return LanguageDic["Comm_Key4829"]; }
        }

        public static ComponentResourceKey Comm_Key4830
        {
            get { return LanguageDic["Comm_Key4830"]; }
        }

        public static ComponentResourceKey Comm_Key4831
        {
            get { return LanguageDic["Comm_Key4831"]; }
        }

        public static ComponentResourceKey Comm_Key4832
        {
            get { return LanguageDic["Comm_Key4832"]; }
        }

        public static ComponentResourceKey Comm_Key4833
        {
            get { return LanguageDic["Comm_Key4833"]; }
        }

        public static ComponentResourceKey Comm_Key4834
        {
            get { return LanguageDic["Comm_Key4834"]; }
        }

        public static ComponentResourceKey Comm_Key4835
        {
            get { return LanguageDic["Comm_Key4835"]; }
        }

        public static ComponentResourceKey Comm_Key4836
        {
            get { return LanguageDic["Comm_Key4836"]; }
        }

        public static ComponentResourceKey Comm_Key4837
        {
            get { return LanguageDic["Comm_Key4837"]; }
        }

        public static ComponentResourceKey Comm_Key4838
        {
            get { return LanguageDic["Comm_Key4838"]; }
        }

        public static ComponentResourceKey Comm_Key4839
        {
            get { return LanguageDic["Comm_Key4839"]; }
        }

        public static ComponentResourceKey Comm_Key4840
        {
            get { return LanguageDic["Comm_Key4840"]; }
        }

        public static ComponentResourceKey Comm_Key4841
        {
            get { return LanguageDic["Comm_Key4841"]; }
        }

        public static ComponentResourceKey Comm_Key4842
        {
            get { return LanguageDic["Comm_Key4842"]; }
        }

        public static ComponentResourceKey Comm_Key4843
        {
            get { return LanguageDic["Comm_Key4843"]; }
        }

        public static ComponentResourceKey Comm_Key4844
        {
            get { return LanguageDic["Comm_Key4844"]; }
        }

        public static ComponentResourceKey Comm_Key4845
        {
            get { return LanguageDic["Comm_Key4845"]; }
        }

        public static ComponentResourceKey Comm_Key4846
        {
            get { return LanguageDic["Comm_Key4846"]; }
        }

        public static ComponentResourceKey Comm_Key4847
        {
            get { return LanguageDic["Comm_Key4847"]; }
        }

        public static ComponentResourceKey Comm_Key4848
        {
            get { return LanguageDic["Comm_Key4848"]; }
        }

        public static ComponentResourceKey Comm_Key4849
        {
            get { return LanguageDic["Comm_Key4849"]; }
        }

        public static ComponentResourceKey Comm_Key4850
        {
            get { return LanguageDic["Comm_Key4850"]; }
        }

        public static ComponentResourceKey Comm_Key4851
        {
            get { return LanguageDic["Comm_Key4851"]; }
        }

        public static ComponentResourceKey Comm_Key4852
        {
            get { return LanguageDic["Comm_Key4852"]; }
        }

        public static ComponentResourceKey Comm_Key4853
        {
            get { return LanguageDic["Comm_Key4853"]; }
        }

        /// <summary>
        /// Property 4854 continues the run. Properties in this stretch have no region label, unlike
        /// those from 4900 on.
        /// </summary>
        public static ComponentResourceKey Comm_Key4854
        {
            // Lookup for 4854 follows the same pattern: one indexer call with one fixed literal
            // and no side effects in this code.
            get { return LanguageDic["Comm_Key4854"]; }
        }

        public static ComponentResourceKey Comm_Key4855
        {
            get { return LanguageDic["Comm_Key4855"]; }
        }

        public static ComponentResourceKey Comm_Key4856
        {
            get { return LanguageDic["Comm_Key4856"]; }
        }

        public static ComponentResourceKey Comm_Key4857
        {
            get { return LanguageDic["Comm_Key4857"]; }
        }

        public static ComponentResourceKey Comm_Key4858
        {
            get { return LanguageDic["Comm_Key4858"]; }
        }

        public static ComponentResourceKey Comm_Key4859
        {
            get { return LanguageDic["Comm_Key4859"]; }
        }

        public static ComponentResourceKey Comm_Key4860
        {
            get { return LanguageDic["Comm_Key4860"]; }
        }

        public static ComponentResourceKey Comm_Key4861
        {
            get { return LanguageDic["Comm_Key4861"]; }
        }

        public static ComponentResourceKey Comm_Key4862
        {
            get { return LanguageDic["Comm_Key4862"]; }
        }

        public static ComponentResourceKey Comm_Key4863
        {
            get { return LanguageDic["Comm_Key4863"]; }
        }

        public static ComponentResourceKey Comm_Key4864
        {
            get { return LanguageDic["Comm_Key4864"]; }
        }

        public static ComponentResourceKey Comm_Key4865
        {
            get { return LanguageDic["Comm_Key4865"]; }
        }

        public static ComponentResourceKey Comm_Key4866
        {
            get { return LanguageDic["Comm_Key4866"]; }
        }

        public static ComponentResourceKey Comm_Key4867
        {
            get { return LanguageDic["Comm_Key4867"]; }
        }

        public static ComponentResourceKey Comm_Key4868
        {
            get { return LanguageDic["Comm_Key4868"]; }
        }

        public static ComponentResourceKey Comm_Key4869
        {
            get { return LanguageDic["Comm_Key4869"]; }
        }

        public static ComponentResourceKey Comm_Key4870
        {
            get { return LanguageDic["Comm_Key4870"]; }
        }

        public static ComponentResourceKey Comm_Key4871
        {
            get { return LanguageDic["Comm_Key4871"]; }
        }

        public static ComponentResourceKey Comm_Key4872
        {
            get { return LanguageDic["Comm_Key4872"]; }
        }

        public static ComponentResourceKey Comm_Key4873
        {
            get { return LanguageDic["Comm_Key4873"]; }
        }

        public static ComponentResourceKey Comm_Key4874
        {
            get { return LanguageDic["Comm_Key4874"]; }
        }

        public static ComponentResourceKey Comm_Key4875
        {
            get { return LanguageDic["Comm_Key4875"]; }
        }

        public static ComponentResourceKey Comm_Key4876
        {
            get { return LanguageDic["Comm_Key4876"]; }
        }

        public static ComponentResourceKey Comm_Key4877
        {
            get { return LanguageDic["Comm_Key4877"]; }
        }

        public static ComponentResourceKey Comm_Key4878
        {
            get { return LanguageDic["Comm_Key4878"]; }
        }

        public static ComponentResourceKey Comm_Key4879
        {
            get { return LanguageDic["Comm_Key4879"]; }
        }

        public static ComponentResourceKey Comm_Key4880
        {
            get { return LanguageDic["Comm_Key4880"]; }
        }

        public static ComponentResourceKey Comm_Key4881
        {
            get { return LanguageDic["Comm_Key4881"]; }
        }

        public static ComponentResourceKey Comm_Key4882
        {
            get { return LanguageDic["Comm_Key4882"]; }
        }

        public static ComponentResourceKey Comm_Key4883
        {
            get { return LanguageDic["Comm_Key4883"]; }
        }

        public static ComponentResourceKey Comm_Key4884
        {
            get { return LanguageDic["Comm_Key4884"]; }
        }

        public static ComponentResourceKey Comm_Key4885
        {
            get { return LanguageDic["Comm_Key4885"]; }
        }

        public static ComponentResourceKey Comm_Key4886
        {
            get { return LanguageDic["Comm_Key4886"]; }
        }

        public static ComponentResourceKey Comm_Key4887
        {
            get { return LanguageDic["Comm_Key4887"]; }
        }

        public static ComponentResourceKey Comm_Key4888
        {
            get { return LanguageDic["Comm_Key4888"]; }
        }

        public static ComponentResourceKey Comm_Key4889
        {
            get { return LanguageDic["Comm_Key4889"]; }
        }

        public static ComponentResourceKey Comm_Key4890
        {
            get { return LanguageDic["Comm_Key4890"]; }
        }

        public static ComponentResourceKey Comm_Key4891
        {
            get { return LanguageDic["Comm_Key4891"]; }
        }

        public static ComponentResourceKey Comm_Key4892
        {
            get { return LanguageDic["Comm_Key4892"]; }
        }

        public static ComponentResourceKey Comm_Key4893
        {
            get { return LanguageDic["Comm_Key4893"]; }
        }

        public static ComponentResourceKey Comm_Key4894
        {
            get { return LanguageDic["Comm_Key4894"]; }
        }

        public static ComponentResourceKey Comm_Key4895
        {
            get { return LanguageDic["Comm_Key4895"]; }
        }

        public static ComponentResourceKey Comm_Key4896
        {
            get { return LanguageDic["Comm_Key4896"]; }
        }

        public static ComponentResourceKey Comm_Key4897
        {
            get { return LanguageDic["Comm_Key4897"]; }
        }

        public static ComponentResourceKey Comm_Key4898
        {
            get { return LanguageDic["Comm_Key4898"]; }
        }

        /// <summary>
        /// Last property before the labelled regions. 4899 closes the unlabelled run that started
        /// at 4715, which is 185 properties.
        /// </summary>
        public static ComponentResourceKey Comm_Key4899
        {
            // A duplicated literal here, for example "Comm_Key4898", would make two public
            // properties return the same key. Keeping each literal's digits equal to the
            // property's suffix avoids that.
            get { return LanguageDic["Comm_Key4899"]; }
        }

        #region 基本设置(4900-4938)

        #region ConfigMain.cs(4900,4909)

        /// <summary>
        /// First property under the outer region, whose heading gives 4900-4938. The heading's
        /// bounds match the suffixes actually declared beneath it: this property starts the range
        /// and Comm_Key4938 ends it.
        /// </summary>
        public static ComponentResourceKey Comm_Key4900
        {
            // The region labels only group the code. They do not affect lookup, which still goes
            // through LanguageDic with the literal "Comm_Key4900".
            get { return LanguageDic["Comm_Key4900"]; }
        }

        public static ComponentResourceKey Comm_Key4901
        {
            get { return LanguageDic["Comm_Key4901"]; }
        }

        public static ComponentResourceKey Comm_Key4902
        {
            get { return LanguageDic["Comm_Key4902"]; }
        }

        public static ComponentResourceKey Comm_Key4903
        {
            get { return LanguageDic["Comm_Key4903"]; }
        }

        public static ComponentResourceKey Comm_Key4904
        {
            get { return LanguageDic["Comm_Key4904"]; }
        }

        /// <summary>
        /// Sits in the first sub-region, whose heading range 4900 to 4909 covers ten properties.
        /// 4905 is the sixth of those ten.
        /// </summary>
        public static ComponentResourceKey Comm_Key4905
        {
            // Same single-lookup behaviour as every other property. Regions add no shared logic,
            // so moving a property between regions changes nothing at run time.
            get { return LanguageDic["Comm_Key4905"]; }
        }

        public static ComponentResourceKey Comm_Key4906
        {
            get { return LanguageDic["Comm_Key4906"]; }
        }

        public static ComponentResourceKey Comm_Key4907
        {
            get { return LanguageDic["Comm_Key4907"]; }
        }

        public static ComponentResourceKey Comm_Key4908
        {
            get { return LanguageDic["Comm_Key4908"]; }
        }

        /// <summary>
        /// Last entry of the first sub-region. 4909 matches the upper bound in that region's
        /// heading.
        /// </summary>
        public static ComponentResourceKey Comm_Key4909
        {
            // Any new key placed here would need both its heading range and its literal kept
            // consistent. The headings are written by hand and are not checked against the code.
            get { return LanguageDic["Comm_Key4909"]; }
        }

        #endregion

        #region CommonProcess.cs(4910,4919)

        /// <summary>
        /// First property of the second sub-region, headed 4910 to 4919, which again holds ten
        /// properties.
        /// </summary>
        public static ComponentResourceKey Comm_Key4910
        {
            // The literal "Comm_Key4910" is looked up on every read, exactly as in the first run.
            // Region placement does not alter the return value.
            get { return LanguageDic["Comm_Key4910"]; }
        }

        public static ComponentResourceKey Comm_Key4911
        {
            get { return LanguageDic["Comm_Key4911"]; }
        }

        public static ComponentResourceKey Comm_Key4912
        {
            get { return LanguageDic["Comm_Key4912"]; }
        }

        public static ComponentResourceKey Comm_Key4913
        {
            get { return LanguageDic["Comm_Key4913"]; }
        }

        public static ComponentResourceKey Comm_Key4914
        {
            get { return LanguageDic["Comm_Key4914"]; }
        }

        public static ComponentResourceKey Comm_Key4915
        {
            get { return LanguageDic["Comm_Key4915"]; }
        }

        public static ComponentResourceKey Comm_Key4916
        {
            get { return LanguageDic["Comm_Key4916"]; }
        }

        public static ComponentResourceKey Comm_Key4917
        {
            get { return LanguageDic["Comm_Key4917"]; }
        }

        public static ComponentResourceKey Comm_Key4918
        {
            get { return LanguageDic["Comm_Key4918"]; }
        }

        /// <summary>
        /// Closes the second sub-region. 4919 is its upper bound, and the next suffix, 4920, opens
        /// the following sub-region with no gap.
        /// </summary>
        public static ComponentResourceKey Comm_Key4919
        {
            get { return LanguageDic["Comm_Key4919"]; }
        }

        #endregion

        #region EventProcess.cs(4920,4929)

        /// <summary>
        /// First property of the third sub-region, headed 4920 to 4929, ten properties.
        /// </summary>
        public static ComponentResourceKey Comm_Key4920
        {
            // Returns LanguageDic's entry for "Comm_Key4920" without validation, so a missing or
            // mismatched entry surfaces only when this property is read.
            get { return LanguageDic["Comm_Key4920"]; }
        }

        public static ComponentResourceKey Comm_Key4921
        {
            get { return LanguageDic["Comm_Key4921"]; }
        }

        public static ComponentResourceKey Comm_Key4922
        {
            get { return LanguageDic["Comm_Key4922"]; }
        }

        public static ComponentResourceKey Comm_Key4923
        {
            get { return LanguageDic["Comm_Key4923"]; }
        }

        public static ComponentResourceKey Comm_Key4924
        {
            get { return LanguageDic["Comm_Key4924"]; }
        }

        public static ComponentResourceKey Comm_Key4925
        {
            get { return LanguageDic["Comm_Key4925"]; }
        }

        public static ComponentResourceKey Comm_Key4926
        {
            get { return LanguageDic["Comm_Key4926"]; }
        }

        public static ComponentResourceKey Comm_Key4927
        {
            get { return LanguageDic["Comm_Key4927"]; }
        }

        public static ComponentResourceKey Comm_Key4928
        {
            get { return LanguageDic["Comm_Key4928"]; }
        }

        /// <summary>
        /// Last of the third sub-region. 4929 matches its heading's upper bound.
        /// </summary>
        public static ComponentResourceKey Comm_Key4929
        {
            get { return LanguageDic["Comm_Key4929"]; }
        }

        #endregion

        #region NavigationPageFrameInfo.cs(4930,4938)

        /// <summary>
        /// First property of the fourth sub-region. Its heading gives 4930 and 4938, so it holds
        /// nine properties rather than ten.
        /// </summary>
        public static ComponentResourceKey Comm_Key4930
        {
            // Lookup of "Comm_Key4930" follows the identical pattern, with the value read fresh
            // from LanguageDic each time.
            get { return LanguageDic["Comm_Key4930"]; }
        }

        public static ComponentResourceKey Comm_Key4931
        {
            get { return LanguageDic["Comm_Key4931"]; }
        }

        public static ComponentResourceKey Comm_Key4932
        {
            get { return LanguageDic["Comm_Key4932"]; }
        }

        public static ComponentResourceKey Comm_Key4933
        {
            get { return LanguageDic["Comm_Key4933"]; }
        }

        public static ComponentResourceKey Comm_Key4934
        {
            get { return LanguageDic["Comm_Key4934"]; }
        }

        public static ComponentResourceKey Comm_Key4935
        {
            get { return LanguageDic["Comm_Key4935"]; }
        }

        public static ComponentResourceKey Comm_Key4936
        {
            get { return LanguageDic["Comm_Key4936"]; }
        }

        /// <summary>
        /// Second-to-last property, 4937. Like all the others it has only a getter, so the whole
        /// block is read-only from the outside.
        /// </summary>
        public static ComponentResourceKey Comm_Key4937
        {
            get { return LanguageDic["Comm_Key4937"]; }
        }

        /// <summary>
        /// Final property of the block. With 4938 the sequence from 4715 ends, giving 185
        /// unlabelled properties plus 10, 10, 10 and 9 in the four sub-regions, 224 in total.
        /// </summary>
        public static ComponentResourceKey Comm_Key4938
        {
            // Reads the entry "Comm_Key4938". Extending the sequence past this point means adding
            // a property whose name and literal both end in 4939 and widening the enclosing region
            // heading to match.
            get { return LanguageDic["Comm_Key4938"]; }
        }

        #endregion

        #endregion
    }
}
