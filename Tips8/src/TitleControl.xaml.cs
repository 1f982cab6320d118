/*
 * Code-behind for a title bar that shows a text title plus back and home buttons. Three dependency
 * properties drive the visual parts: their change callbacks write directly to the named XAML
 * elements pageTitle, backButton and homeButton. Button clicks go through GoBack or GoHome to the
 * public OnGo methods, which raise GoBackClicked or GoHomeClicked with the original event args.
 * The constructor calls InitializeComponent before assigning Title because TitleChanged writes to
 * pageTitle.
 */
using System;
using Tools.Model;
using Tools.Reflection;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace Tips8
{
	public sealed partial class TitleControl
	{
		public event RoutedEventHandler GoBackClicked;
		public event RoutedEventHandler GoHomeClicked;

		public static readonly DependencyProperty TitleProperty =
			DependencyProperty.Register("Title",
				typeof(object),
				typeof(TitleControl),
				new PropertyMetadata(null, TitleChanged));

		/// <summary>
		/// The callback runs only when the value actually changes, so assigning false while it is
		/// already false leaves backButton as the XAML declared it.
		/// </summary>
		public static readonly DependencyProperty IsGoBackEnabledProperty =
			DependencyProperty.Register("IsGoBackEnabled",
				typeof(bool),
				typeof(TitleControl),
				new PropertyMetadata(false, IsGoBackEnabledChanged));

		public static readonly DependencyProperty IsGoHomeEnabledProperty =
			DependencyProperty.Register("IsGoHomeEnabled",
				typeof(bool),
				typeof(TitleControl),
				new PropertyMetadata(false, IsGoHomeEnabledChanged));

		public object Title
		{
			get { return GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public bool IsGoBackEnabled
		{
			get { return (bool)GetValue(IsGoBackEnabledProperty); }
			set { SetValue(IsGoBackEnabledProperty, value); }
		}

		public bool IsGoHomeEnabled
		{
			get { return (bool)GetValue(IsGoHomeEnabledProperty); }
			set { SetValue(IsGoHomeEnabledProperty, value); }
		}

		static void IsGoBackEnabledChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			var titleBar = (TitleControl)dependencyObject;
			var value = (bool)dependencyPropertyChangedEventArgs.NewValue;
			// Enabled state and visibility follow the same flag, and Collapsed removes the button
			// from layout entirely.
			titleBar.backButton.IsEnabled = value;
			titleBar.backButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
		}

		static void IsGoHomeEnabledChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			var titleBar = (TitleControl)dependencyObject;
			var value = (bool)dependencyPropertyChangedEventArgs.NewValue;
			titleBar.homeButton.IsEnabled = value;
			titleBar.homeButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
		}

		static void TitleChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			var titleBar = (TitleControl)dependencyObject;
			// Title accepts any object, which is turned into text here, and a null title gives an
			// empty string.
			titleBar.pageTitle.Text = Convert.ToString(dependencyPropertyChangedEventArgs.NewValue);
		}

		public TitleControl()
		{
			InitializeComponent();

			// The designer shows a fixed placeholder, and at run time the title comes from
			// ManifestHelper.TryGetTitle.
			if (ModelHelper.IsDesignMode)
			{
				Title = "App Title";
			}
			else
				Title = ManifestHelper.TryGetTitle();
		}

		public void OnGoBackClicked(RoutedEventArgs e)
		{
			// The delegate is copied to a local first so the last subscriber cannot detach between
			// the null check and the call.
			var handler = GoBackClicked;
			if (handler != null) handler(this, e);
		}

		public void OnGoHomeClicked(RoutedEventArgs e)
		{
			var handler = GoHomeClicked;
			if (handler != null) handler(this, e);
		}

		void GoBack(object sender, RoutedEventArgs e)
		{
			// Forwards the click's own args, while subscribers receive this control as the sender.
			OnGoBackClicked(e);
		}

		void GoHome(object sender, RoutedEventArgs e)
		{
			OnGoHomeClicked(e);
		}
	}
}
