/*
 * Holds a lazily created shared instance with a dictionary of adorners keyed by integer. A static
 * call places a new FireAdorner over an element.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

namespace Selnetix.CustomControl
{
    public class SpecialEfficiencyHelper
    {
        private static SpecialEfficiencyHelper m_Single;
        private Dictionary<int, Adorner> m_adornerDic;

        public static SpecialEfficiencyHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new SpecialEfficiencyHelper();
                    m_Single.AdornerDic = new Dictionary<int, Adorner>();
                }
                return m_Single;
            }
        }

        public Dictionary<int, Adorner> AdornerDic
        {
            get { return m_adornerDic; }
            set { m_adornerDic = value; }
        }

        /// <summary>
        /// Each call adds another FireAdorner to the element's adorner layer; a null element does
        /// nothing.
        /// </summary>
        public static void Excute(FrameworkElement element, EffectType type)
        {
            if (element != null)
            {
                FireAdorner fireAdorner = new FireAdorner(element);
                AdornerLayer.GetAdornerLayer(element).Add(fireAdorner);
            }

        }
    }
}
