/*
 * Forwards note-on and note-off calls to at most one observer. Subscribe replaces any earlier
 * observer instead of adding to a list, and both notify methods do nothing until an observer has
 * been subscribed.
 */
namespace PianoView
{
    /// <summary>
    /// NotableState Observable. Implements Observer pattern.
    /// </summary>
    public sealed class NoteStateObservable
    {
        /// <summary>
        /// The single observer slot. It stays null until Subscribe is called, and a later Subscribe
        /// overwrites it.
        /// </summary>
        INoteObserver _observer;

        /// <summary>
        /// Subscribe the specified INoteObserver.
        /// </summary>
        /// <param name="observer">Subscribing Observer.</param>
        public void Subscribe(INoteObserver observer)
        {
            this._observer = observer;
        }
        
        /// <summary>
        /// Notifies the note on. Calls the observer.
        /// </summary>
        /// <param name="keyID">Note ID.</param>
        /// <param name="velocity">Velocity.</param>
        public void NotifyNoteOn(int keyID, int velocity)
        {
            if (_observer != null)
            {
                _observer.NoteOn(keyID, velocity);
            }
        }

        /// <summary>
        /// Notifies the note off. Calls the observer.
        /// </summary>
        /// <param name="keyID">Note ID.</param>
        public void NotifyNoteOff(int keyID)
        {
            if (_observer != null)
            {
                _observer.NoteOff(keyID);
            }
        }
    }
}
