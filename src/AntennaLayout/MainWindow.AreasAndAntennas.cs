/*
 * Builds antenna markers inside area boxes on the design canvas, and runs the recommend and
 * validate flows and the result rows. CreateAreaBox makes a marker at a given point from the
 * checked radio button, while CreateAntennaBox makes one from a planner-supplied AntennaModel and
 * clamps its position; both attach the same context menu and the same right-click, key and load
 * handlers. OnRecommendClick clears existing markers through ResetAreaDisplay, asks
 * AntennaLayoutPlanner for per-area antenna lists, adds them and turns failing areas red;
 * OnValidateClick runs the planner's analysis and reports one error kind. BuildAntennaRows copies
 * values from DetailsPanel rows into a summary or editable panel. FitAreaLabels and
 * ResetAreaDisplay both rely on each area's inner Canvas holding its label TextBlock at child
 * index 0.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using EasyWxDesign;

namespace AntennaLayout
{
	public sealed partial class MainWindow : Window
	{
		/// <summary>
		/// Builds a movable marker at (locationX, locationY) for areaControl, whose inner canvas is
		/// areaCanvas, and returns it without adding it to any canvas. The radio buttons are tested
		/// in a fixed order, so the first checked one sets the antenna type; when none is checked,
		/// a standalone type is chosen from the area type.
		/// </summary>
		private ContentControl CreateAreaBox(double locationX, double locationY, ContentControl areaControl, Canvas areaCanvas)
		{
			// Creating any marker turns on ClearMicCountButton and ButtonFive, the same buttons
			// the context menu below receives as its move and delete buttons.
			ClearMicCountButton.IsEnabled = true;
			ButtonFive.IsEnabled = true;
			// FindResource throws when the key is missing, so a missing template stops marker
			// creation before any state is built.
			ContentControl contentControl = new ContentControl
			{
				Template = (base.FindResource(StringResolver.Resolve(1491302808)) as ControlTemplate)
			};
			// The marker row is an Ellipse followed by three red, 16-high text blocks; the text
			// blocks are added only after the type is chosen.
			StackPanel stackPanel = new StackPanel();
			stackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
			stackPanel.Children.Add(new Ellipse());
			TextBlock textBlock = new TextBlock();
			textBlock.Foreground = Brushes.Red;
			textBlock.Height = 16.0;
			textBlock.FontWeight = DesignState.HeavyFontWeight;
			textBlock.FontSize = DesignState.DefaultFontSize;
			TextBlock textBlock2 = new TextBlock();
			textBlock2.Text = DesignState.LookupResource(StringResolver.Resolve(1491302733));
			textBlock2.Foreground = Brushes.Red;
			textBlock2.Height = 16.0;
			textBlock2.FontWeight = DesignState.HeavyFontWeight;
			textBlock2.FontSize = DesignState.DefaultFontSize;
			// Under English, the first two text blocks end up with no text; other languages keep
			// the looked-up text in the second one.
			if (DesignState.GetLanguage() == DesignState.Language.English)
			{
				textBlock.Text = null;
				textBlock2.Text = null;
			}
			TextBlock textBlock3 = new TextBlock();
			textBlock3.Foreground = Brushes.Red;
			textBlock3.Height = 16.0;
			textBlock3.FontWeight = DesignState.HeavyFontWeight;
			textBlock3.FontSize = DesignState.DefaultFontSize;
			AntennaModel antennaModel = new AntennaModel();
			// The area control must carry an AreaModel in its Tag: the 152/100 branches and the
			// final fallback read its AreaType, and its Number and ID are copied below.
			AreaModel areaModel = areaControl.Tag as AreaModel;
			// Every 200-family type pairs with PowerSR200.Middle. The 152 variants also use
			// PowerSR200, while the 100 variants set PowerSR100.MinusOne and leave the other power
			// field unset.
			if (Antenna200RadioButton.IsChecked.GetValueOrDefault())
			{
				antennaModel.AntennaType = DesignState.AntennaType.Antenna200;
				antennaModel.PowerSR200 = DesignState.PowerSR200.Middle;
			}
			else if (RadioOptionSix.IsChecked.GetValueOrDefault())
			{
				antennaModel.AntennaType = DesignState.AntennaType.Sub200;
				antennaModel.PowerSR200 = DesignState.PowerSR200.Middle;
			}
			else if (Main200RadioButton.IsChecked.GetValueOrDefault())
			{
				antennaModel.AntennaType = DesignState.AntennaType.Main200;
				antennaModel.PowerSR200 = DesignState.PowerSR200.Middle;
			}
			else if (RadioOptionEight.IsChecked.GetValueOrDefault())
			{
				antennaModel.AntennaType = DesignState.AntennaType.Sync200;
				antennaModel.PowerSR200 = DesignState.PowerSR200.Middle;
			}
			else if (RadioOptionNine.IsChecked.GetValueOrDefault())
			{
				antennaModel.AntennaType = DesignState.AntennaType.StandAlone200;
				antennaModel.PowerSR200 = DesignState.PowerSR200.Middle;
			}
			else if (Antenna200ARadioButton.IsChecked.GetValueOrDefault())
			{
				antennaModel.AntennaType = DesignState.AntennaType.Antenna200A;
				antennaModel.PowerSR200 = DesignState.PowerSR200.Middle;
			}
			else if (RadioOptionEleven.IsChecked.GetValueOrDefault())
			{
				antennaModel.AntennaType = DesignState.AntennaType.Sub200A;
				antennaModel.PowerSR200 = DesignState.PowerSR200.Middle;
			}
			else if (Main200ARadioButton.IsChecked.GetValueOrDefault())
			{
				antennaModel.AntennaType = DesignState.AntennaType.Main200A;
				antennaModel.PowerSR200 = DesignState.PowerSR200.Middle;
			}
			else if (RadioOptionThirteen.IsChecked.GetValueOrDefault())
			{
				antennaModel.AntennaType = DesignState.AntennaType.StandAlone200A;
				antennaModel.PowerSR200 = DesignState.PowerSR200.Middle;
			}
			else if (RadioOptionFourteen.IsChecked.GetValueOrDefault())
			{
				// The same radio choice maps to a 152 or a 100 type depending on the area: SR152
				// areas get Sub152, and any other area type gets Sub100.
				if (areaModel.AreaType == DesignState.AreaType.SR152)
				{
					antennaModel.AntennaType = DesignState.AntennaType.Sub152;
					antennaModel.PowerSR200 = DesignState.PowerSR200.Middle;
				}
				else
				{
					antennaModel.AntennaType = DesignState.AntennaType.Sub100;
					antennaModel.PowerSR100 = DesignState.PowerSR100.MinusOne;
				}
			}
			else if (Main152RadioButton.IsChecked.GetValueOrDefault())
			{
				if (areaModel.AreaType == DesignState.AreaType.SR152)
				{
					antennaModel.AntennaType = DesignState.AntennaType.Main152;
					antennaModel.PowerSR200 = DesignState.PowerSR200.Middle;
				}
				else
				{
					antennaModel.AntennaType = DesignState.AntennaType.Main100;
					antennaModel.PowerSR100 = DesignState.PowerSR100.MinusOne;
				}
			}
			else if (areaModel.AreaType == DesignState.AreaType.SR152)
			{
				antennaModel.AntennaType = DesignState.AntennaType.StandAlone152;
				antennaModel.PowerSR200 = DesignState.PowerSR200.Middle;
			}
			else
			{
				antennaModel.AntennaType = DesignState.AntennaType.StandAlone100;
				antennaModel.PowerSR100 = DesignState.PowerSR100.MinusOne;
			}
			stackPanel.Children.Add(textBlock);
			stackPanel.Children.Add(textBlock2);
			stackPanel.Children.Add(textBlock3);
			Grid grid = new Grid();
			grid.Children.Add(stackPanel);
			grid.Height = 16.0;
			// The MoveThumb is added to the Grid after the row, so it is drawn over it; its
			// DataContext is the marker control itself.
			MoveThumb moveThumb = new MoveThumb();
			moveThumb.Cursor = Cursors.SizeAll;
			moveThumb.Template = (base.FindResource(StringResolver.Resolve(1491302820)) as ControlTemplate);
			moveThumb.DataContext = contentControl;
			grid.Children.Add(moveThumb);
			contentControl.Content = grid;
			antennaModel.LocationX = locationX;
			antennaModel.LocationY = locationY;
			antennaModel.AreaNumber = areaModel.Number;
			antennaModel.AreaID = areaModel.ID;
			// Number is the area canvas's child count before this marker joins it. With the label
			// at index 0 and two markers already present, the count is 3, so the new marker gets
			// 3.
			antennaModel.Number = areaCanvas.Children.Count;
			contentControl.Tag = antennaModel;
			AntennaContextMenu menu = new AntennaContextMenu();
			menu.AreaControl(areaControl);
			menu.SetContentControl(contentControl);
			menu.SetCanvas(areaCanvas);
			menu.EditButton(ButtonSix);
			menu.MoveButton(ClearMicCountButton);
			menu.DeleteButton(ButtonFive);
			menu.AreaCanvas(DesignCanvas);
			menu.AntennaMenuItem(EditMenuItem2);
			// Refresh is suppressed only while the context menu is built, then switched back on.
			menu.SuppressRefresh(true);
			contentControl.ContextMenu = menu.BuildContextMenu();
			menu.SuppressRefresh(false);
			// Right-click, key presses and loading all go to the shared handlers below, the same
			// wiring CreateAntennaBox uses.
			contentControl.MouseRightButtonDown += OnAreaMouseDown;
			contentControl.KeyDown += OnAreaKeyDown;
			contentControl.Loaded += OnAreaLoaded;
			return contentControl;
		}

		/// <summary>
		/// Draws the range circle when the marker finishes loading, and only while HasEllipseShape
		/// is set.
		/// </summary>
		private void OnAreaLoaded(object sender, RoutedEventArgs args)
		{
			ContentControl contentControl = sender as ContentControl;
			if (HasEllipseShape)
			{
				DesignState.DrawRangeCircle(contentControl);
			}
		}

		/// <summary>
		/// Refreshes selection state first, then either opens AntennaInfoWindow on a left
		/// double-click or selects the marker and rebuilds the EditMenuItem2 submenu for it. Any
		/// exception is shown in a message box instead of propagating.
		/// </summary>
		private void OnAreaMouseDown(object sender, MouseButtonEventArgs args)
		{
			try
			{
				HasFocusedChild();
				SelectItem(DesignCanvas);
				RefreshAreaPositions();
				ResetItemList();
				// The sender may instead be a Rectangle whose DataContext holds the marker.
				ContentControl contentControl = sender as ContentControl;
				if (contentControl == null)
				{
					contentControl = ((sender as Rectangle).DataContext as ContentControl);
				}
				if (args.ChangedButton == MouseButton.Left && args.ClickCount == 2)
				{
					// Centres the dialog on the working area of the screen under the cursor, using
					// integer halves of the width and height. For a 1921x1040 area and a 400x300
					// window, Left = 960 - 200 = 760 and Top = 520 - 150 = 370.
					System.Drawing.Rectangle workingArea = System.Windows.Forms.Screen.FromPoint(System.Windows.Forms.Control.MousePosition).WorkingArea;
					AntennaInfoWindow infoWindow = new AntennaInfoWindow();
					infoWindow.SetTarget(contentControl);
					infoWindow.Owner = this;
					infoWindow.Left = (double)(workingArea.Width / 2) - infoWindow.Width / 2;
					infoWindow.Top = (double)(workingArea.Height / 2) - infoWindow.Height / 2;
					// The dialog is modal, and returning afterwards skips the selection and menu
					// rebuild below.
					infoWindow.ShowDialog();
					return;
				}
				SelectItem(sender);
				AntennaContextMenu menu = new AntennaContextMenu();
				menu.SetContentControl(contentControl);
				// Context is found by walking up the tree: the marker's parent is the area's inner
				// Canvas, and that canvas's parent is the area ContentControl.
				menu.SetCanvas(menu.GetContentControl().Parent as Canvas);
				menu.AreaControl(menu.GetCanvas().Parent as ContentControl);
				menu.EditButton(ButtonSix);
				menu.MoveButton(ClearMicCountButton);
				menu.DeleteButton(ButtonFive);
				menu.AreaCanvas(DesignCanvas);
				menu.AntennaMenuItem(EditMenuItem2);
				// The submenu is populated only while the menu is locked, and EditMenuItem2 is
				// enabled before the lock is released.
				menu.IsLocked(true);
				menu.PopulateAreaSubmenu(EditMenuItem2);
				EditMenuItem2.IsEnabled = true;
				menu.IsLocked(false);
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Caps only the upper bounds: left stays at most 12 units short of the canvas width and
		/// top at most 15 short of its height. On a 300x200 canvas, left 295 becomes 288 and top
		/// 190 becomes 185; smaller values pass unchanged.
		/// </summary>
		private void ClampToCanvas(Canvas canvas, ref double left, ref double top, bool checkBorder)
		{
			if (left > canvas.ActualWidth - 10.0 - 2.0)
			{
				left = canvas.ActualWidth - 10.0 - 2.0;
			}
			if (top > canvas.ActualHeight - 10.0 - 5.0)
			{
				top = canvas.ActualHeight - 10.0 - 5.0;
			}
		}

		/// <summary>
		/// Arrow keys nudge the selected marker by one unit inside its area canvas, and Delete
		/// removes it through the context menu's delete path. Any other key only sets the modified
		/// flag.
		/// </summary>
		private void OnAreaKeyDown(object sender, KeyEventArgs args)
		{
			try
			{
				ContentControl contentControl = sender as ContentControl;
				Canvas canvas = contentControl.Parent as Canvas;
				if (contentControl != null && (args.Key == Key.Left || args.Key == Key.Right || args.Key == Key.Up || args.Key == Key.Down || args.Key == Key.Delete))
				{
					// UndoLastChange runs for all five keys, whether or not the marker is
					// selected.
					UndoLastChange(sender, args);
					if (Selector.GetIsSelected(contentControl))
					{
						if (args.Key == Key.Left)
						{
							// Each nudge pushes a revoke record before the position changes.
							PushRevokeRecord(contentControl);
							double num = Canvas.GetLeft(contentControl) - 1.0;
							// Left movement has a floor of 2: from 2.5 the next value 1.5 is
							// raised to 2.
							Canvas.SetLeft(contentControl, (num < 2.0) ? 2.0 : num);
						}
						else if (args.Key == Key.Right)
						{
							PushRevokeRecord(contentControl);
							double num2 = Canvas.GetLeft(contentControl) + 1.0;
							// Right movement uses the same width-minus-12 cap as ClampToCanvas.
							Canvas.SetLeft(contentControl, (num2 > canvas.ActualWidth - 10.0 - 2.0) ? (canvas.ActualWidth - 10.0 - 2.0) : num2);
						}
						else if (args.Key == Key.Up)
						{
							PushRevokeRecord(contentControl);
							double num3 = Canvas.GetTop(contentControl) - 1.0;
							// Upward movement has a floor of -1, the same top that
							// CreateAntennaBox uses for border areas.
							Canvas.SetTop(contentControl, (num3 < -1.0) ? (-1.0) : num3);
						}
						else if (args.Key == Key.Down)
						{
							PushRevokeRecord(contentControl);
							double num4 = Canvas.GetTop(contentControl) + 1.0;
							// When the next top passes canvas height minus marker height, top is
							// set to that difference plus one. With a canvas 200 high and a marker
							// 16 high, top 184 gives 185, which exceeds 184, so top becomes 184 +
							// 1 = 185.
							Canvas.SetTop(contentControl, (num4 > canvas.ActualHeight - contentControl.ActualHeight) ? (canvas.ActualHeight - contentControl.ActualHeight + 1.0) : num4);
						}
						else if (args.Key == Key.Delete)
						{
							AntennaContextMenu menu = new AntennaContextMenu();
							menu.SetContentControl(contentControl);
							menu.SetCanvas(menu.GetContentControl().Parent as Canvas);
							menu.AreaControl(menu.GetCanvas().Parent as ContentControl);
							menu.EditButton(ButtonSix);
							menu.MoveButton(ClearMicCountButton);
							menu.DeleteButton(ButtonFive);
							menu.AreaCanvas(DesignCanvas);
							menu.AntennaMenuItem(EditMenuItem2);
							// Delete reuses the context menu's handler with null arguments, after
							// wiring the menu exactly as the right-click path does.
							menu.OnDeleteAntennaClicked(null, null);
						}
						// When the area tab is enabled, any handled key switches to tab 2 and
						// disables the antenna and export tabs.
						if (AreaTab.IsEnabled)
						{
							SelectTab(2);
							AntennaTab.IsEnabled = false;
							ExportTab.IsEnabled = false;
						}
						DesignState.IsModified = true;
						args.Handled = true;
					}
				}
				// The design is marked modified for every key press, including keys that were not
				// handled.
				DesignState.IsModified = true;
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Calls SelectItem on each area's inner Canvas; areas whose Content is not a Canvas are
		/// skipped, and a null areaControls list means nothing to do.
		/// </summary>
		private void RefreshAreaPositions()
		{
			if (areaControls == null)
			{
				return;
			}
			foreach (ContentControl item in areaControls)
			{
				if (item.Content is Canvas)
				{
					SelectItem(item.Content as Canvas);
				}
			}
		}

		/// <summary>
		/// Cuts each area label to its first line, clears the area's Async value and centres the
		/// label along the bottom edge. For an area 200x100 with a label measured at 60x16, left is
		/// (200 - 60) / 2 = 70 and top is 100 - 16 = 84.
		/// </summary>
		private void FitAreaLabels()
		{
			foreach (ContentControl item in areaControls)
			{
				AreaModel areaModel = item.Tag as AreaModel;
				TextBlock textBlock = (item.Content as Canvas).Children[0] as TextBlock;
				areaModel.Async = null;
				textBlock.Text = textBlock.Text.Split('\n')[0];
				// Measuring with infinite space gives the label's natural size, so the centring
				// uses the trimmed text.
				textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				Size desiredSize = textBlock.DesiredSize;
				Canvas.SetLeft(textBlock, (item.Width - desiredSize.Width) / 2.0);
				Canvas.SetTop(textBlock, item.Height - desiredSize.Height);
			}
		}

		/// <summary>
		/// Replaces all markers with the planner's recommended layout. It resets borders and
		/// removes markers, clears undo and the edit submenu, adds markers per recommended area,
		/// then reports the error of the last failing area.
		/// </summary>
		private void OnRecommendClick(object sender, RoutedEventArgs args)
		{
			try
			{
				// ButtonSix stays disabled unless the outcome below re-enables it.
				ButtonSix.IsEnabled = false;
				ResetAreaDisplay(true);
				UncheckAreaTypes();
				// The revoke stack is cleared together with the removed markers.
				DesignState.RevokeStack.Clear();
				FitAreaLabels();
				EditMenuItem2.IsEnabled = false;
				EditMenuItem2.Items.Clear();
				DesignState.RecommendationErr recommendationErr = DesignState.RecommendationErr.OK;
				int num = 0;
				AntennaLayoutPlanner planner = new AntennaLayoutPlanner(DesignCanvas);
				planner.SetUseProjectSettings(gridVisible);
				foreach (RecAreaModel item in planner.BuildRecAreas())
				{
					// Areas are matched by Number; when no control matches, that area's antennas
					// are not added.
					ContentControl contentControl = FindAreaControl(item.Number);
					if (contentControl != null)
					{
						foreach (AntennaModel item2 in item.ListAntenna)
						{
							CreateAntennaBox(contentControl, item2);
							// num counts the added markers; it is later checked so that ButtonSix
							// stays off for an OK result with no markers.
							num++;
						}
					}
					// Each failing area turns red and overwrites recommendationErr, so with
					// several failures the message reflects the last one.
					if (item.RecErr == DesignState.RecommendationErr.AntennaNG || item.RecErr == DesignState.RecommendationErr.BorderNG)
					{
						contentControl.BorderBrush = Brushes.Red;
						recommendationErr = item.RecErr;
					}
				}
				// ButtonSix ends up disabled only for an OK result with zero markers, because both
				// error branches also enable it.
				if (recommendationErr == DesignState.RecommendationErr.OK && num > 0)
				{
					ButtonSix.IsEnabled = true;
				}
				if (recommendationErr == DesignState.RecommendationErr.AntennaNG)
				{
					StatusText.Text = DesignState.LookupResource(StringResolver.Resolve(1491298116));
					ErrorLabelOne.Visibility = Visibility.Visible;
					ErrorLabelTwo.Visibility = Visibility.Visible;
					StatusText.Visibility = Visibility.Visible;
					// Both error kinds show the same dialog text and differ only in the status
					// line.
					new TextViewerWindow(DesignState.LookupResource(StringResolver.Resolve(1491302722)))
					{
						Owner = this
					}.ShowDialog();
					ButtonSix.IsEnabled = true;
				}
				else if (recommendationErr == DesignState.RecommendationErr.BorderNG)
				{
					StatusText.Text = DesignState.LookupResource(StringResolver.Resolve(1491302556));
					ErrorLabelOne.Visibility = Visibility.Visible;
					ErrorLabelTwo.Visibility = Visibility.Visible;
					StatusText.Visibility = Visibility.Visible;
					new TextViewerWindow(DesignState.LookupResource(StringResolver.Resolve(1491302722)))
					{
						Owner = this
					}.ShowDialog();
					ButtonSix.IsEnabled = true;
				}
				DesignState.IsModified = true;
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Clears the error display and resets borders but keeps the existing markers.
		/// </summary>
		private void ResetValidationView()
		{
			ResetAreaDisplay(false);
		}

		/// <summary>
		/// Hides the error labels and resets every area border to LimeGreen. When clearAntennas is
		/// true, it also removes every canvas child after index 0, so the label stays: a canvas
		/// with a label and 3 markers runs RemoveRange(1, 3).
		/// </summary>
		private void ResetAreaDisplay(bool clearAntennas)
		{
			ErrorLabelOne.Visibility = Visibility.Collapsed;
			ErrorLabelTwo.Visibility = Visibility.Collapsed;
			StatusText.Visibility = Visibility.Collapsed;
			StatusText.Text = null;
			if (DesignCanvas.Children == null)
			{
				return;
			}
			for (int i = 0; i < DesignCanvas.Children.Count; i++)
			{
				ContentControl contentControl = DesignCanvas.Children[i] as ContentControl;
				if (contentControl != null && contentControl.Tag != null && contentControl.Tag is AreaModel)
				{
					contentControl.BorderBrush = Brushes.LimeGreen;
					if (clearAntennas)
					{
						Canvas canvas = contentControl.Content as Canvas;
						canvas.Children.RemoveRange(1, canvas.Children.Count - 1);
					}
				}
			}
		}

		/// <summary>
		/// Builds a marker like CreateAreaBox, but keeps the given AntennaModel's type and power,
		/// and clamps the recommended position before adding the marker to the area's inner canvas.
		/// Unlike CreateAreaBox, it leaves the Grid height unset.
		/// </summary>
		private ContentControl CreateAntennaBox(ContentControl areaControl, AntennaModel antenna)
		{
			ClearMicCountButton.IsEnabled = true;
			ButtonFive.IsEnabled = true;
			ContentControl contentControl = new ContentControl
			{
				Template = (base.FindResource(StringResolver.Resolve(1491302808)) as ControlTemplate)
			};
			StackPanel stackPanel = new StackPanel();
			stackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
			stackPanel.Children.Add(new Ellipse());
			TextBlock textBlock = new TextBlock();
			textBlock.Foreground = Brushes.Red;
			textBlock.Height = 16.0;
			textBlock.FontWeight = DesignState.HeavyFontWeight;
			textBlock.FontSize = DesignState.DefaultFontSize;
			TextBlock textBlock2 = new TextBlock();
			textBlock2.Text = DesignState.LookupResource(StringResolver.Resolve(1491302733));
			textBlock2.Foreground = Brushes.Red;
			textBlock2.Height = 16.0;
			textBlock2.FontWeight = DesignState.HeavyFontWeight;
			textBlock2.FontSize = DesignState.DefaultFontSize;
			if (DesignState.GetLanguage() == DesignState.Language.English)
			{
				textBlock.Text = null;
				textBlock2.Text = null;
			}
			TextBlock textBlock3 = new TextBlock();
			textBlock3.Foreground = Brushes.Red;
			textBlock3.Height = 16.0;
			textBlock3.FontWeight = DesignState.HeavyFontWeight;
			textBlock3.FontSize = DesignState.DefaultFontSize;
			stackPanel.Children.Add(textBlock);
			stackPanel.Children.Add(textBlock2);
			stackPanel.Children.Add(textBlock3);
			Grid grid = new Grid();
			grid.Children.Add(stackPanel);
			MoveThumb moveThumb = new MoveThumb();
			moveThumb.Cursor = Cursors.SizeAll;
			moveThumb.Template = (base.FindResource(StringResolver.Resolve(1491302820)) as ControlTemplate);
			moveThumb.DataContext = contentControl;
			grid.Children.Add(moveThumb);
			contentControl.Content = grid;
			// Number is taken before the add below, so it equals the marker's index in the canvas.
			antenna.Number = (areaControl.Content as Canvas).Children.Count;
			contentControl.Tag = antenna;
			AntennaContextMenu menu = new AntennaContextMenu();
			menu.AreaControl(areaControl);
			menu.SetContentControl(contentControl);
			menu.SetCanvas(areaControl.Content as Canvas);
			menu.EditButton(ButtonSix);
			menu.MoveButton(ClearMicCountButton);
			menu.DeleteButton(ButtonFive);
			menu.AreaCanvas(DesignCanvas);
			menu.AntennaMenuItem(EditMenuItem2);
			menu.SuppressRefresh(true);
			contentControl.ContextMenu = menu.BuildContextMenu();
			menu.SuppressRefresh(false);
			contentControl.MouseRightButtonDown += OnAreaMouseDown;
			contentControl.KeyDown += OnAreaKeyDown;
			contentControl.Loaded += OnAreaLoaded;
			// Position clamping for an area 200x100: X 195 exceeds 190 and becomes 188; Y 92
			// exceeds 90 and becomes 85. In border areas, a zero X becomes 2 and a zero Y becomes
			// -1, the same floors as the arrow-key nudges.
			double num = antenna.LocationXRec;
			double num2 = antenna.LocationYRec;
			if (antenna.LocationXRec > areaControl.Width - 10.0)
			{
				num = areaControl.Width - 10.0 - 2.0;
			}
			if ((areaControl.Tag as AreaModel).IsBorder)
			{
				if (antenna.LocationXRec == 0.0)
				{
					num = 2.0;
				}
				if (antenna.LocationYRec == 0.0)
				{
					num2 = -1.0;
				}
			}
			if (antenna.LocationYRec > areaControl.Height - 10.0)
			{
				num2 = areaControl.Height - 10.0 - 5.0;
			}
			Canvas.SetLeft(contentControl, num);
			Canvas.SetTop(contentControl, num2);
			(areaControl.Content as Canvas).Children.Add(contentControl);
			return contentControl;
		}

		/// <summary>
		/// Runs the planner's analysis while keeping the markers. Success switches to tab 1;
		/// failure shows the status labels and one dialog, chosen in the order count, antenna,
		/// border when several flags are set.
		/// </summary>
		private void OnValidateClick(object sender, RoutedEventArgs args)
		{
			try
			{
				ResetValidationView();
				bool countError = false;
				bool antennaError = false;
				bool borderError = false;
				AntennaLayoutPlanner planner = new AntennaLayoutPlanner(DesignCanvas);
				planner.SetUseProjectSettings(gridVisible);
				if (planner.RunAnalysis(ref countError, ref antennaError, ref borderError))
				{
					SelectTab(1);
				}
				else
				{
					StatusText.Text = DesignState.LookupResource(StringResolver.Resolve(1491298116));
					ErrorLabelOne.Visibility = Visibility.Visible;
					ErrorLabelTwo.Visibility = Visibility.Visible;
					StatusText.Visibility = Visibility.Visible;
					if (countError)
					{
						new TextViewerWindow(DesignState.LookupResource(StringResolver.Resolve(1491302771)))
						{
							Owner = this
						}.ShowDialog();
					}
					else if (antennaError)
					{
						new TextViewerWindow(DesignState.LookupResource(StringResolver.Resolve(1491302752)))
						{
							Owner = this
						}.ShowDialog();
					}
					else if (borderError)
					{
						new TextViewerWindow(DesignState.LookupResource(StringResolver.Resolve(1491303057)))
						{
							Owner = this
						}.ShowDialog();
					}
				}
				DesignState.IsModified = true;
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Fills PanelEleven with the summary rows before loading the given settings.
		/// </summary>
		private void ShowResults(Dictionary<string, string> settings)
		{
			BuildAntennaRows(PanelEleven, true);
			LoadSettings(settings);
		}

		/// <summary>
		/// For each DetailsPanel row Grid, builds a 50-high grid: child 0's text goes in row 1, and
		/// a label, the value from child 2's IntegerUpDown and a second label go in row 2. The
		/// summary shows the value as text and writes the total to LabelOne; otherwise the value is
		/// an editable TextBox.
		/// </summary>
		private void BuildAntennaRows(StackPanel panel, bool isSummary)
		{
			// Font size is 14 for the summary and 12 for the editable rows.
			double num = (!isSummary) ? 12 : 14;
			panel.Children.Clear();
			if (isSummary)
			{
				panel.Children.Add(new TextBlock
				{
					Text = DesignState.LookupResource(StringResolver.Resolve(1491302507)),
					FontSize = num,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
					VerticalAlignment = System.Windows.VerticalAlignment.Center
				});
			}
			int num2 = 0;
			// Starts at index 1, so DetailsPanel's first child is never copied.
			for (int i = 1; i < DetailsPanel.Children.Count; i++)
			{
				Grid grid2 = DetailsPanel.Children[i] as Grid;
				Grid grid = new Grid();
				grid.Height = 50.0;
				// Rows are 5, star, star and 5 high; columns are star, 40 and 31 wide.
				grid.RowDefinitions.Add(new RowDefinition
				{
					Height = new GridLength(5.0)
				});
				grid.RowDefinitions.Add(new RowDefinition());
				grid.RowDefinitions.Add(new RowDefinition());
				grid.RowDefinitions.Add(new RowDefinition
				{
					Height = new GridLength(5.0)
				});
				grid.ColumnDefinitions.Add(new ColumnDefinition());
				grid.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = new GridLength(40.0)
				});
				grid.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = new GridLength(31.0)
				});
				TextBlock textBlock = new TextBlock
				{
					Text = (grid2.Children[0] as TextBlock).Text,
					FontSize = num,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
					VerticalAlignment = System.Windows.VerticalAlignment.Center
				};
				grid.Children.Add(textBlock);
				Grid.SetRow(textBlock, 1);
				Grid.SetColumn(textBlock, 0);
				TextBlock textBlock2 = new TextBlock
				{
					Text = DesignState.LookupResource(StringResolver.Resolve(1491302790)),
					FontSize = num,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
					VerticalAlignment = System.Windows.VerticalAlignment.Center
				};
				grid.Children.Add(textBlock2);
				Grid.SetRow(textBlock2, 2);
				Grid.SetColumn(textBlock2, 0);
				if (isSummary)
				{
					// A value-less IntegerUpDown shows a resolved default string instead of a
					// number.
					TextBlock textBlock3 = new TextBlock
					{
						Text = ((grid2.Children[2] as Xceed.Wpf.Toolkit.IntegerUpDown).Value.HasValue ? (grid2.Children[2] as Xceed.Wpf.Toolkit.IntegerUpDown).Value.ToString() : StringResolver.Resolve(1491302862)),
						FontSize = num,
						Foreground = Brushes.Blue,
						HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
						VerticalAlignment = System.Windows.VerticalAlignment.Center
					};
					grid.Children.Add(textBlock3);
					Grid.SetRow(textBlock3, 2);
					Grid.SetColumn(textBlock3, 1);
					// Non-empty values are summed for LabelOne: rows showing 3 and 5 give 8.
					if (!string.IsNullOrEmpty(textBlock3.Text))
					{
						num2 += Convert.ToInt32(textBlock3.Text);
					}
				}
				else
				{
					TextBox textBox = new TextBox
					{
						Text = ((grid2.Children[2] as Xceed.Wpf.Toolkit.IntegerUpDown).Value.HasValue ? (grid2.Children[2] as Xceed.Wpf.Toolkit.IntegerUpDown).Value.ToString() : StringResolver.Resolve(1491302862)),
						FontSize = num,
						Foreground = Brushes.Blue,
						BorderBrush = Brushes.Black,
						HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
						VerticalAlignment = System.Windows.VerticalAlignment.Center
					};
					grid.Children.Add(textBox);
					Grid.SetRow(textBox, 2);
					Grid.SetColumn(textBox, 1);
				}
				TextBlock textBlock4 = new TextBlock
				{
					Text = DesignState.LookupResource(StringResolver.Resolve(1491302839)),
					FontSize = num,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
					VerticalAlignment = System.Windows.VerticalAlignment.Center
				};
				grid.Children.Add(textBlock4);
				Grid.SetRow(textBlock4, 2);
				Grid.SetColumn(textBlock4, 2);
				panel.Children.Add(grid);
			}
			if (isSummary)
			{
				LabelOne.Text = num2.ToString();
			}
		}
	}
}
