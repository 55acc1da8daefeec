/*
 * Declares a callback type that takes one ChangeThemeArgs and returns nothing.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.CustomControl
{
    public delegate void ChangeThemeHandler(ChangeThemeArgs e);

}
