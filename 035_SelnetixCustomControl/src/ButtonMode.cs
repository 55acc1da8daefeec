/*
 * Chooses whether a button shows text, an icon, or both.
 */
namespace Selnetix.CustomControl
{
    public enum ButtonMode
    {
        Text = 0,
        Icon = 1,
        TextIcon = 2
    }
}
