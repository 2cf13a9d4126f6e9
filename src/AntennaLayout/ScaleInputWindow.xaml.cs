/*
 * Shows a dialog for entering one scale value. On load it fills ScaleInput from the ScaleModel
 * held in the content host's Tag. OK and Cancel set DialogResult for the caller. SetContentHost
 * must be called before the window loads, or OnLoaded throws and shows the exception.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EasyWxDesign;
using Xceed.Wpf.Toolkit;

namespace AntennaLayout
{
	public sealed partial class ScaleInputWindow : Window
	{
		private ContentControl contentHost;

		public ScaleInputWindow()
		{
			this.InitializeComponent();
		}

		public ContentControl GetContentHost()
		{
			return this.contentHost;
		}

		public void SetContentHost(ContentControl e)
		{
			this.contentHost = e;
		}

		private void OnLoaded(object e, RoutedEventArgs by)
		{
			try
			{
				// as yields null when Tag is not a ScaleModel; the next line then throws, and the
				// catch shows the exception in a message box.
				ScaleModel scaleModel = this.GetContentHost().Tag as ScaleModel;
				// A length of zero or less is treated as unset. The settings default is then used:
				// language 0 picks DefaultScale, and any other language picks DefaultScaleEN.
				bool flag = scaleModel.StandardLength > 0.0;
				if (flag)
				{
					this.ScaleInput.Value = scaleModel.StandardLength;
				}
				else
				{
					this.ScaleInput.Value = new double?((DesignState.GetLanguage() == 0) ? EasyWxDesign.Properties.Settings.Default.DefaultScale : EasyWxDesign.Properties.Settings.Default.DefaultScaleEN);
				}
				this.ScaleInput.DefaultValue = this.ScaleInput.Value;
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.ToString());
			}
		}

		private void OnOkClicked(object e, RoutedEventArgs by)
		{
			// Setting DialogResult closes a window opened with ShowDialog and makes that call
			// return this value.
			base.DialogResult = new Boolean?(true);
		}

		private void OnCancelClicked(object e, RoutedEventArgs by)
		{
			base.DialogResult = new Boolean?(false);
		}

		private void OnDragWindow(object e, MouseButtonEventArgs by)
		{
			base.DragMove();
		}
	}
}
