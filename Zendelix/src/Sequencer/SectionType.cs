/*
 * Section kinds: Default and A–J are 0–10, Intro and Outro are 50–51, and SectionStart and
 * SectionEnd are 501–502.
 */
namespace Zendelix.Sequencer
{
    public enum SectionType
    {
        Default,
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        I,
        J,
        Intro = 50,
        Outro,
        SectionStart = 501,
        SectionEnd
    }
}
