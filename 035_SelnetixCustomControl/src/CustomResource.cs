/*
 * Exposes ComponentResourceKey values, all scoped to the CustomResource type, as keys for shared
 * brushes and styles, plus an extension that looks such a key up in the application's resources.
 * ResourceDictionaryManager writes the BackgroundBrush1 to BackgroundBrush15 entries when the
 * theme color changes and reads them back by building the same keys from a string. Other code
 * reaches those same entries through these properties.
 */
using System;
using System.Linq;
using System.Windows;

namespace Selnetix.CustomControl
{
    public static class CustomResource
    {
        public static ComponentResourceKey ForegroundBrush
        {
            get
            {
                // Each getter builds a new key object. That still finds the stored entry because
                // ComponentResourceKey compares equal when both the type and the resource id
                // match, so typeof(CustomResource) and the id string must stay exactly as
                // ResourceDictionaryManager uses them.
                return new ComponentResourceKey(typeof(CustomResource), "ForegroundBrush");
            }
        }
        /// <summary>
        /// BackgroundBrush15 down to BackgroundBrush1 are the fifteen alpha steps of the theme
        /// color written by ResourceDictionaryManager.ChangedThemesBrush: step i has alpha i * 17,
        /// so 15 is opaque (255) and 1 is faint (17).
        /// </summary>
        public static ComponentResourceKey BackgroundBrush15
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush15");
            }
        }
        public static ComponentResourceKey BackgroundBrush14
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush14");
            }
        }
        public static ComponentResourceKey BackgroundBrush13
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush13");
            }
        }
        public static ComponentResourceKey BackgroundBrush12
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush12");
            }
        }
        public static ComponentResourceKey BackgroundBrush11
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush11");
            }
        }
        public static ComponentResourceKey BackgroundBrush10
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush10");
            }
        }
        public static ComponentResourceKey BackgroundBrush9
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush9");
            }
        }
        public static ComponentResourceKey BackgroundBrush8
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush8");
            }
        }
        public static ComponentResourceKey BackgroundBrush7
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush7");
            }
        }
        public static ComponentResourceKey BackgroundBrush6
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush6");
            }
        }
        public static ComponentResourceKey BackgroundBrush5
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush5");
            }
        }
        public static ComponentResourceKey BackgroundBrush4
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush4");
            }
        }
        public static ComponentResourceKey BackgroundBrush3
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush3");
            }
        }
        public static ComponentResourceKey BackgroundBrush2
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush2");
            }
        }
        public static ComponentResourceKey BackgroundBrush1
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BackgroundBrush1");
            }
        }
        /// <summary>
        /// SelectedBrush and the three style keys below are never replaced by
        /// ResourceDictionaryManager's theme methods, so they keep the values they were first
        /// loaded with.
        /// </summary>
        public static ComponentResourceKey SelectedBrush
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "SelectedBrush");
            }
        }
        public static ComponentResourceKey BaseColorStyle
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BaseColorStyle");
            }
        }

        public static ComponentResourceKey BaseForeColorStyle
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BaseForeColorStyle");
            }
        }

        public static ComponentResourceKey BaseLowColorStyle
        {
            get
            {
                return new ComponentResourceKey(typeof(CustomResource), "BaseLowColorStyle");
            }
        }

        /// <summary>
        /// Extension method that consults only Application.Current.Resources, so a key defined
        /// solely in a window's or control's own resources is not found. A missing key yields null
        /// rather than an exception. Application.Current must exist, because it is dereferenced
        /// directly.
        /// </summary>
        public static Object GetResource(this ComponentResourceKey resKey)
        {
            if (Application.Current.Resources != null && Application.Current.Resources.Contains(resKey))
            {
                return Application.Current.Resources[resKey];
            }
            return null;
        }
    }
}
