/*
 * Async command contract: a write-only Context property plus an awaitable Execute.
 */
using System.Threading.Tasks;

using Zendelix.Services;

namespace Zendelix.Commands
{
    public interface ICommand
    {
        Context Context { set; }

        Task Execute();
    }
}
