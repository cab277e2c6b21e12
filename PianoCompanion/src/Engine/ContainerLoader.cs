/*
 * Registers the local storage service in the given container through a factory that takes the
 * serializer from the container; in test-driven mode it first calls Note.SetSharpsOnly.
 */
using Zendelix.Services;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Engine
{
    public static class ContainerLoader
    {
        public static void Init(Container container, bool isTestDriven = false)
        {
            if (isTestDriven)
            {
                Note.SetSharpsOnly();
            }

			container.Register<ILocalStorage, LocalStorage>(c => new LocalStorage(c.Get<ISerializer>()));
        }
    }
}
