/*
 * Parallel notation options: None (0) or IndianHindustani (1).
 */
namespace Zendelix.Services
{
    public enum ParallelNotation
    {
        None,
        IndianHindustani
    }
}
