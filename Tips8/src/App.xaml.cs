using System;
using Tips8.Models;
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace Tips8
{
	/// <summary>
	/// The system creates the App and calls OnLaunched from the tile ("") and from a tip's toast
	/// ("TipId=N").
	/// </summary>
	sealed partial class App : Application
	{
		public static AppModel Model { get; private set; }

		public new static App Current
		{
			get { return (App)Application.Current; }
		}

		public App()
		{
			this.InitializeComponent();
		}

		protected override async void OnLaunched(LaunchActivatedEventArgs args)
		{
			// Made at the first launch; a later launch only hands on its arguments and reloads.
			if (Model == null)
			{
				Model = new AppModel();
			}
			Model.ProcessArguments(args.Arguments);
			await Model.Load();

			var rootFrame = Window.Current.Content as Frame;
			if (rootFrame == null)
			{
				rootFrame = new Frame();
				Window.Current.Content = rootFrame;
				rootFrame.Navigate(typeof(MainPage));
			}
			Window.Current.Activate();
		}

		public void Navigate(Type pageType)
		{
			((Frame)Window.Current.Content).Navigate(pageType);
		}
	}
}
