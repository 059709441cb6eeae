/*
 * Numbers the three selectable application styles, starting at 1.
 */
namespace BelvaRia.Styles
{
    public enum JcAppStyleEnum
    {
        Stil1 = 1,
        Stil2 = 2,
        Stil3 = 3
    }
}
