/*
 * Hands control to UIKit, then reacts to the app's lifecycle callbacks. On a move to the
 * background, the delegate parks the view pools and captures the song state. It also moves the
 * pending Pizzas into the song group and, in most cases, saves the library once a state request
 * and a background-task request both finish. On return to the foreground, it ends any held
 * background task, stashes the current Pizzas array and restarts audio, services and the view
 * controller on worker tasks. Memory warnings cycle a piano and a staff view through their pools
 * when no piano is available. The ourTask and previousPizzas fields carry state between the
 * background and foreground callbacks.
 */
using System;
using System.Diagnostics;
using System.Runtime;
using System.Threading.Tasks;
using Foundation;
using MonoTouch.Dialog;
using Zendelix;
using Zendelix.Songs;
using Zendelix.Engine.Sound;
using UIKit;
using System.Runtime.CompilerServices;
using CoreGraphics;
using ServiceStack;
using Crashlytics;

namespace PianoCompanion
{
	public sealed class Application
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Main (string[] args)
        {
            // The third argument names the delegate by its registered name, so it must match the
            // Register attribute on AppDelegate or UIKit cannot create the delegate.
            UIApplication.Main (args, null, "AppDelegate");
        }
    }

    [Register ("AppDelegate")]
    public sealed partial class AppDelegate : UIApplicationDelegate
    {
        UIWindow window;
        Screens.Main viewController;

        static AppDelegate instance;

        /// <summary>
        /// The property has only a setter, which stores into the static field above.
        /// </summary>
        public static AppDelegate Instance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                instance = value;
            }
        }

        /// <summary>
        /// Identifier of the held background task, where 0 means none is held. WillEnterForeground
        /// ends it and resets it to 0, and the expiration handlers in DidEnterBackground do the
        /// same.
        /// </summary>
        nint ourTask;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void ReceiveMemoryWarning (UIApplication application)
        {
            // The work is queued with zero delay and returns at once unless the app is still
            // active, so nothing is touched while it is in the background.
            ConsoleOnlyBackgroundWork.Enqueue (delegate
                {
                    if (UIApplication.SharedApplication.ApplicationState != UIApplicationState.Active)
                        return;

                    var pianoPool = BrowserObjectsPoolByType [typeof (Controls.VCPiano)];
                    var staffPool = BrowserObjectsPoolByType [typeof (Controls.VCStaff)];

                    // Only when the piano pool reports no available object does the postponed
                    // block take one piano and one staff, call Awake on each and return both to
                    // their pools.
                    if (pianoPool.AvailableCount == 0)
                    {
                        Postpone.Enqueue (delegate
                            {
                                var piano = (Controls.VCPiano)pianoPool.GetObject();
                                var staff = (Controls.VCStaff)staffPool.GetObject();

                                piano.Awake();
                                staff.Awake();

                                pianoPool.Return (piano);
                                staffPool.Return (staff);
                            });

                    }


                },
                TimeSpan.Zero);
        }

        bool HasBackgroundPlay
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The checks run left to right, so a missing wrapper or song yields false instead
                // of throwing.
                return PianoSongWrapper.SharedInstance != null && PianoSongWrapper.SharedInstance.Song != null && PianoSongWrapper.SharedInstance.Song.IsPlaying;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void WillEnterForeground (UIApplication application)
        {
            // The array is moved into previousPizzas and replaced by an empty one.
            // DidEnterBackground later writes previousPizzas, when it holds any, to the current
            // song group and clears it.
            previousPizzas = ConsoleOnlyBackgroundWork.Pizzas;
            ConsoleOnlyBackgroundWork.Pizzas = new int[0];

            // Ends the task begun when the app went to the background. It is reset to 0 so the
            // next check does not end it a second time.
            if (this.ourTask != 0)
                UIApplication.SharedApplication.EndBackgroundTask (this.ourTask);

            this.ourTask = 0;
            this.ReinitAudio();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ReinitAudio()
        {
            // Destroys the shared song wrapper first, then stops and restarts the audio engine
            // with default song settings and the notes table.
            if (PianoSongWrapper.SharedInstance != null)
                PianoSongWrapper.SharedInstance.Destroy();

            AudioEngine.ShutdownStop();
            AudioEngine.Init (AudioEngine.SongSettingsDefault, NotationHelper.Notes);

            window.BackgroundColor = ColorHelper.BackgroundBackForDark;

            // Both are queued on the main thread (InitServices asks for its synchronization
            // context, InitViewController builds views) and not awaited, so this method returns
            // before either runs.
            Action initServices = InitServices;
            Func<Task> initViewController = InitViewController;
            var ui = TaskScheduler.FromCurrentSynchronizationContext();

            Task.Factory.StartNew (initServices, default, TaskCreationOptions.None, ui);
            Task.Factory.StartNew (initViewController, default, TaskCreationOptions.None, ui);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void DidEnterBackground (UIApplication application)
        {
            // All four view pools are set to sitting before any song state is captured.
            BrowserObjectsPoolByType[typeof(Controls.VCPiano)].Sitting(true);
            BrowserObjectsPoolByType[typeof(Controls.VCPianoSmall)].Sitting(true);
            BrowserObjectsPoolByType[typeof(Controls.VCPianoLarge)].Sitting(true);
            BrowserObjectsPoolByType[typeof(Controls.VCStaff)].Sitting(true);

            // This synchronously captured state is what LastState receives in the two early-return
            // paths below.
            SongState state = (SongState)PianoSong.Design.Run (new CommandRequestActualState());

            SongGroup sgroup = SongLibrary.CurrentGroup;
            if (sgroup.Exists)
                sgroup.Pizzas = ConsoleOnlyBackgroundWork.Pizzas;

            // When previousPizzas holds any, it overwrites the value just assigned. For example, a
            // stashed [3] with a current [5] leaves the group with [3]; a stashed [] leaves [5].
            if (previousPizzas != null && previousPizzas.Length > 0)
                sgroup.Pizzas = previousPizzas;

            previousPizzas = null;
            ConsoleOnlyBackgroundWork.Pizzas = new int[0];

            // With an unsaved song, only the state is kept: the library is not saved and no
            // background task is requested.
            if (viewController.HasUnsavedSong)
            {
                LastState = state;
                return;
            } 
            else if (LastSong != null && LastSong.Exists)
                LastSong.Pizzas = sgroup.Pizzas;

            // If the last song has unfinished work and no state is recorded yet, its document is
            // deserialized into SavedSongState and the method returns without saving.
            if (LastSong != null && LastSong.UnfinishedWork != null && LastState == null)
            {
                SavedSongState = SongNotationIO.DeserializeSong (LastSong.UnfinishedWork.Document);
                Debug.WriteLine ("Hijacked last song state");
                LastState = state;
                return;
            }

            // Otherwise a second state request and a background-task request are queued on the
            // main thread. The locals below are captured first, so the continuation uses the
            // group, library, settings and delegate current at this moment.
            var ui = TaskScheduler.FromCurrentSynchronizationContext();
            Task<SongState> stateRequest = Task.Factory.StartNew<SongState> (() =>
            {
                return (SongState)PianoSong.Design.Run (new CommandRequestActualState());
            }, default, TaskCreationOptions.None, ui);
            Task backgroundTaskRequest = Task.Factory.StartNew (() =>
            {
                UIApplication app = UIApplication.SharedApplication;
                this.ourTask = app.BeginBackgroundTask (() => { app.EndBackgroundTask (this.ourTask); ourTask = 0; });
            }, default, TaskCreationOptions.None, ui);
            var capturedGroup = SongLibrary.CurrentGroup;
            var slibrary = SongLibrary.Instance;
            var domainsetings = DomainSettings.Current;
            var appDg = this;
            // Runs after both tasks complete. It records stateRequest's state, copies Pizzas
            // produced since to the group, saves the library with the captured settings, ends the
            // task backgroundTaskRequest began and begins another, held until WillEnterForeground
            // ends it, whose expiration handler ends it and resets ourTask.
            Task.Factory.ContinueWhenAll
                (
                    new Task[] {stateRequest, backgroundTaskRequest},
                    (tasks) =>
                    {
                        LastSong = null;
                        LastState = stateRequest.Result;
                        if (capturedGroup.Exists && ConsoleOnlyBackgroundWork.Pizzas.Length > 0)
                            capturedGroup.Pizzas = ConsoleOnlyBackgroundWork.Pizzas;

                        slibrary.Save (domainsetings.Settings);

                        UIApplication.SharedApplication.EndBackgroundTask (appDg.ourTask);
                        appDg.ourTask = UIApplication.SharedApplication.BeginBackgroundTask (() => { UIApplication.SharedApplication.EndBackgroundTask (this.ourTask); ourTask = 0; });

                    }, default, TaskContinuationOptions.None, ui
                );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitServices()
        {
            // Notifications are fetched only after the download init finishes, on the
            // synchronization context current when InitServices runs, and errors are logged as
            // non-fatal. ApiKeyList.Initialize runs immediately without waiting.
            string serviceUrl = AppSettings.Instance.MasterServerURL;

            Task downloadInit = SongDownload.Init (serviceUrl);

            downloadInit.ContinueWith (delegate {
                NotificationController.Instance.GetNotifications ((notifications, ex) => {
                    if (ex != null)
                        GAIController.LogError (ex, GAIErrorFatality.NonFatal, null);
                });
            }, TaskScheduler.FromCurrentSynchronizationContext());

            ApiKeyList.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void CleanView (UIView view)
        {
            // Walks the view tree depth first. Staff views and pianos leave the sitting state,
            // pianos also drop their references, and each child's own subviews are then visited.
            foreach (UIView subview in view.Subviews)
            {
                if (subview is Controls.VCStaff)
                    ((Controls.VCStaff)subview).Sitting (false);

                if (subview is Controls.VCPiano)
                    CleanPiano (subview as Controls.VCPiano);

                this.CleanView (subview);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CleanPiano (Controls.VCPiano piano)
        {
            // After leaving the sitting state, the piano drops every controller, control, label
            // and size-constraint reference it holds.
            piano.Sitting(false);

            piano.LowestKeyViewController = null;
            piano.HighestKeyViewController = null;
            piano.KeyboardSchemeViewController = null;
            piano.ForceAutolayoutLightController = null;
            piano.BendTouchArea = null;
            piano.OctaveUpControl = null;
            piano.OctaveDownControl = null;
            piano.SustainControl = null;
            piano.NotationFormatControl = null;
            piano.FunctionEnterControl = null;
            piano.OctaveUpLabel = null;
            piano.OctaveDownLabel = null;
            piano.SustainLabel = null;
            piano.ListenBackupLabel = null;
            piano.KeyboardHeightSizingConstraint = null;
            piano.KeyboardWidthSizingConstraint = null;
            piano.PerformanceNotationController = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitPools()
        {
            // Each pool is keyed by its control type with a size argument of 2.
            // ReceiveMemoryWarning and DidEnterBackground look these keys up, so they rely on
            // these entries existing.
            BrowserObjectsPoolByType.Add (typeof (Controls.VCPiano), new ObjectPool (typeof (Controls.VCPiano), 2));
            BrowserObjectsPoolByType.Add (typeof (Controls.VCPianoSmall), new ObjectPool (typeof (Controls.VCPianoSmall), 2));
            BrowserObjectsPoolByType.Add (typeof (Controls.VCPianoLarge), new ObjectPool (typeof (Controls.VCPianoLarge), 2));
            BrowserObjectsPoolByType.Add (typeof (Controls.VCStaff), new ObjectPool (typeof (Controls.VCStaff), 2));
        }
    }
}
