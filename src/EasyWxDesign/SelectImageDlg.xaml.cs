/*
 * Lets the user pick one entry from a list of LVData items. The caller supplies the collection
 * through SourceImage or SetItems before showing the dialog, and OnLoaded binds it to ItemList. OK
 * stores ItemList's selected index, which the caller reads from SelectIndex after ShowDialog
 * returns true.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EasyWxDesign
{
	public sealed partial class SelectImageDlg : Window
	{
		private ObservableCollection<LVData> items;

		/// <summary>
		/// Stays 0 unless OK is clicked; a selector reports -1 when nothing is selected.
		/// </summary>
		private int selectedIndex;

		public SelectImageDlg()
		{
			this.InitializeComponent();
		}

		public void SetItems(ObservableCollection<LVData> value)
		{
			this.items = value;
		}

		public ObservableCollection<LVData> GetItems()
		{
			return this.items;
		}

		public void SetSelectedIndex(int value)
		{
			this.selectedIndex = value;
		}

		public int GetSelectedIndex()
		{
			return this.selectedIndex;
		}

		public ObservableCollection<LVData> SourceImage { get => this.GetItems(); set => this.SetItems(value); }

		public int SelectIndex => this.GetSelectedIndex();

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			try
			{
				// Binding an ObservableCollection as ItemsSource keeps the list in step with later
				// adds and removes.
				this.ItemList.ItemsSource = this.GetItems();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		private void OnOkClicked(object sender, RoutedEventArgs e)
		{
			this.SetSelectedIndex(this.ItemList.SelectedIndex);
			base.DialogResult = true;
		}

		private void OnCancelClicked(object sender, RoutedEventArgs e)
		{
			// Cancel leaves the stored index as it was.
			base.DialogResult = false;
		}

		private void OnDragWindow(object sender, MouseButtonEventArgs e)
		{
			base.DragMove();
		}
	}
}
