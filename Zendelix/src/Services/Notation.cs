/*
 * Note-name notations; English is 0, so it is the enum's default value.
 */
namespace Zendelix.Services
{
    public enum Notation
    {
        English,
        Italian,
        Russian,
        Japanese,
        German,
        French,
        Korean,
        ChineseNumbers,
        Numbers,
        Chinese,
        Hindi
    }
}
