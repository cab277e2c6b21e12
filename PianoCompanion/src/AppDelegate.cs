/*
 * The start of the app delegate: FinishedLaunching creates each service once and registers it in
 * the project's registry (Zendelix's Container), which every locator reads, then shows the main menu in
 * a navigation controller. The fields below carry state between the lifecycle callbacks in
 * Application.cs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation;
using UIKit;
using Zendelix;
using Zendelix.Engine;
using Zendelix.Helper;
using Zendelix.Managers;
using Zendelix.Services;
using Zendelix.Songs;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;
using PianoCompanion.Helper;

namespace PianoCompanion
{
	public sealed partial class AppDelegate
	{
		/// <summary>
		/// Pools looked up by type. The field is readonly, so the dictionary is never replaced, but
		/// its contents can change.
		/// </summary>
		public readonly Dictionary<Type, ObjectPool> BrowserObjectsPoolByType = new Dictionary<Type, ObjectPool>();

		int[] previousPizzas;

		SongState LastState;

		SongState SavedSongState;

		SongGroup LastSong;

		public override bool FinishedLaunching(UIApplication application, NSDictionary launchOptions)
		{
			// Order matters here. The settings manager, localization and serializer go into the
			// container before ContainerLoader.Init runs. ILocalStorage is not registered in this
			// method and is read only after Init.
			var container = Container.Instance;
			var settingsManager = new SettingsManager();
			var localization = new Localization(new System.Resources.ResourceManager("PianoCompanion.Strings", typeof(AppDelegate).Assembly));
			var serializer = new ServiceStackSerializer();
			container.Register<ISettingsManager>(settingsManager);
			container.Register<ILocalization>(localization);
			container.Register<ISerializer>(serializer);
			ContainerLoader.Init(container, SettingsManager.IsTestDriven);

			// The profile takes its identity from ZendelixManager.User. The settings built below
			// hold this same profile as UserProfile.
			var profile = new Profile(null) { Identity = ZendelixManager.User };
			var workspace = new Workspace(profile);
			var localStorage = container.Get<ILocalStorage>();
			var settings = new PianoCompanion.Engine.Services.Settings(settingsManager, localization, SettingsManager.IsTestDriven) { UserProfile = profile };
			// The settings and the settings manager point at each other, so the back reference is
			// set once both exist.
			settingsManager.Settings = settings;
			var serviceClient = new ServiceClient(AppSettings.Instance.MasterServerURL, serializer, workspace);
			// The chord and scale services are put on the workspace before it is registered.
			// ScaleService needs the service client and the settings, so those are built first.
			workspace.ChordService = new ChordService(localization, localStorage);
			workspace.ScaleService = new PianoCompanion.Engine.Services.ScaleService(settingsManager, localStorage, serviceClient, settings);
			// With no type argument, the workspace, settings, client and services are registered
			// under their own compile-time types. Lookups must ask for those concrete types, as
			// ChordsFilter does with Get<ChordService>.
			container.Register(workspace);
			container.Register(settings);
			container.Register(serviceClient);
			container.Register(workspace.ChordService);
			container.Register(workspace.ScaleService);
			container.Register(new PianoCompanion.Engine.Sequencer.SongService(settingsManager, workspace.ChordService));
			container.Register(new StaffScripts(workspace.ChordService, workspace.ScaleService, serializer));
			container.Register(new ProgressionPatterns(workspace.ChordService));
			// The shared track starts on the major scale, so the scale service must already exist.
			PianoCompanion.Engine.Sequencer.Track.Instance = new PianoCompanion.Engine.Sequencer.Track { Scale = workspace.ScaleService.Major };
			var midiKeyboard = new MidiKeyboardService(localization, workspace);
			container.Register(midiKeyboard);
			var player = new IOS5PlusPlayer(midiKeyboard, settings);
			// Registered as Player rather than IOS5PlusPlayer, so lookups by the base type find
			// it. The same NoAdProvider object below serves both ad interfaces.
			container.Register<Player>(player);
			container.Register<IZendelixManager>(new ZendelixManager());
			var ads = new NoAdProvider();
			container.Register<IAdProvider>(ads);
			container.Register<IAdActivityProvider>(ads);
			var rater = new AppRater(settingsManager, localization, workspace);
			rater.Started();
			SE.Instance = new SE(new UserPreferences(rater));
			RateManager.Instance = new RateManager(settingsManager, settings);
			DomainSettings.Current = new DomainSettings(settingsManager);

			// The window must exist before ShowMainMenu sets its root view controller. Instance is
			// assigned only after the menu is shown.
			InitPools();
			window = new UIWindow(UIScreen.MainScreen.Bounds);
			ShowMainMenu();
			Instance = this;
			return true;
		}

		Task InitViewController()
		{
			// InvokeOnMainThread waits for ShowMainMenu to finish on the main thread, and then an
			// already completed task is returned.
			window.InvokeOnMainThread(ShowMainMenu);
			return Task.CompletedTask;
		}

		void ShowMainMenu()
		{
			// Each call makes a new main screen and navigation controller and replaces the
			// window's root. The navigation controller is stored in Workspace.Instance, where
			// AttachDialog pushes dialogs.
			viewController = new Screens.Main();
			var navigation = new BaseNavigationController(viewController);
			Workspace.Instance.InAppNavigationController = navigation;
			window.RootViewController = navigation;
			window.MakeKeyAndVisible();
		}
	}
}
